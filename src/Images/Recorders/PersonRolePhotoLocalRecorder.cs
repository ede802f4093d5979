/*
 * Builds the local, public and FTP locations of one role image, filed under the person id, then
 * the movie id, then named by the role id plus an extension. The roots come from the appSettings
 * keys images-local-location, images-public-location and ftp-host. The extension comes from the
 * Extension or FilePath members inherited from ImageLocalRecorder.
 */
using System;
using System.Configuration;
using Common.SharedObject.Cinemas;
using Common.SharedObject.Persons;
using Common.SharedObject.PersonBases;
using Emiko.Service.Utilities;

namespace Common.Core.Images.Recorders
{
    public class PersonRolePhotoLocalRecorder : ImageLocalRecorder
    {
        private readonly Cinema _movie;
        private readonly Person _person;
        private readonly RoleEntity _roleEntity;

        public PersonRolePhotoLocalRecorder(Person person, Cinema movie, RoleEntity roleEntity) {
            _person = person;
            _movie = movie;
            _roleEntity = roleEntity;
        }

        public override string GetLocalPathFile()
        {
            // The local path uses backslashes and the public path uses forward slashes; with
            // person 5, movie 7, role 9 and extension ".jpg" this gives
            // {root}\Persons\5\Movies\7\Roles\9.jpg.
            return string.Format("{0}\\Persons\\{1}\\Movies\\{2}\\Roles\\{3}{4}", ConfigurationManager.AppSettings["images-local-location"], _person.Id, _movie.Id, _roleEntity.Id, GetExtension());
        }

        public override string GetPublicPathFile()
        {
            return string.Format("{0}/Persons/{1}/Movies/{2}/Roles/{3}{4}", ConfigurationManager.AppSettings["images-public-location"], _person.Id, _movie.Id, _roleEntity.Id, GetExtension());
        }

        /// <summary>
        /// Extension is stored without a dot, so one is prepended; Path.GetExtension already
        /// includes the dot and returns an empty string when FilePath has none, so only a missing
        /// Extension together with a missing FilePath throws.
        /// </summary>
        protected override string GetExtension()
        {
            if(!Extension.IsNullOrEmpty())
                return string.Format(".{0}", Extension);
            if (!FilePath.IsNullOrEmpty())
	            return System.IO.Path.GetExtension(FilePath);
            throw new Exception("missing file extension");
        }

        /// <summary>
        /// The role id is left out here and added by GetFtpFilePath, so all roles of one person in
        /// one movie share this directory.
        /// </summary>
        public override string GetFtpDirectoryPath()
        {
            return string.Format("{0}/Persons/{1}/Movies/{2}/Roles", ConfigurationManager.AppSettings["ftp-host"], _person.Id, _movie.Id);
        }

        public override string GetFtpFilePath()
        {
            return string.Format("{0}/{1}{2}", GetFtpDirectoryPath(), _roleEntity.Id, GetExtension());
        }
    }
}
