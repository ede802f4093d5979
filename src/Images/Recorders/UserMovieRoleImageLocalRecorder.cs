/*
 * Builds the storage locations for one movie role note photo from user, movie, role note and photo
 * ids set by InitData. It produces a local path, a public URL and an FTP directory and file path,
 * each rooted at its own app setting and laid out under a RoleNotes folder. The ids must be set
 * before any path is asked for.
 */
using System;
using System.Configuration;
using System.IO;
using Emiko.Service.Utilities;

namespace Common.Core.Images.Recorders
{
    public class UserMovieRoleImageLocalRecorder : ImageLocalRecorder, IUserMovieRoleImageLocalRecorder
    {
        private string _userId;
        private string _movieId;
        private string _roleNoteId;
        private string _photoId;

        public void InitData(string userId, string movieId, string roleNoteId, string photoId)
        {
            _userId = userId;
            _movieId = movieId;
            _roleNoteId = roleNoteId;
            _photoId = photoId;
        }

        /// <summary>
        /// Returns ".ext" from Extension, otherwise FilePath's extension including its dot, and
        /// throws when both are empty.
        /// </summary>
        protected override string GetExtension()
        {
            if (!Extension.IsNullOrEmpty())
                return $".{Extension}";
            if (!this.FilePath.IsNullOrEmpty())
                return Path.GetExtension(FilePath);

            throw new Exception("missing file extension");
        }

        public override string GetLocalPathFile()
        {
            return $@"{ConfigurationManager.AppSettings["images-local-location"]}\Users\{_userId}\Movies\{_movieId}\RoleNotes\{_roleNoteId}\Images\{_photoId}{GetExtension()}";
        }

        public override string GetPublicPathFile()
        {
            return $"{ConfigurationManager.AppSettings["images-public-location"]}/Users/{_userId}/Movies/{_movieId}/RoleNotes/{_roleNoteId}/Images/{_photoId}{GetExtension()}";
        }

        public override string GetFtpDirectoryPath()
        {
            return $"{ConfigurationManager.AppSettings["ftp-host"]}/Users/{_userId}/Movies/{_movieId}/RoleNotes/{_roleNoteId}/Images";
        }

        public override string GetFtpFilePath()
        {
            // Combining the directory path with the photo id and extension keeps the file inside
            // that directory.
            return $"{GetFtpDirectoryPath()}/{_photoId}{GetExtension()}";
        }
    }
}
