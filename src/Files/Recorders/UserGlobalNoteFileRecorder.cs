/*
 * Builds the storage paths for a user's note pages from a user id and an entity id. InitData must
 * set both before any path method is called; unset fields interpolate as empty segments. For
 * example, user "u1" and entity "m7" give "{ftp-host}/Users/u1/Notes" as the directory and
 * ".../m7.html" as the file, with the public path under the public-files-seo-location setting.
 */
using System;
using System.Configuration;
using NLog;
using Emiko.Service.Utilities;

namespace Common.Core.Files.Recorders
{
    public class UserGlobalNoteFileRecorder : SeoFileLocalRecorder, IUserGlobalNoteFileRecorder, IUserNoteFileRecorder
    {
        private string _userId;
        private string _entityId;

        public UserGlobalNoteFileRecorder(ILogger logger) : base(logger)
        {

        }

        public void InitData(string userId, string entityId)
        {
            _userId = userId;
            _entityId = entityId;
        }

        /// <summary>
        /// A single note's page sits beside the global pages, named by the note id.
        /// </summary>
        public void InitData(string userId, Guid noteId)
        {
            InitData(userId, noteId.ToString());
        }

        public override string GetPublicPathFile()
        {
            return $"{ConfigurationManager.AppSettings["public-files-seo-location"]}/Users/{_userId}/Notes/{_entityId}.html";
        }

        public override string GetFtpDirectoryPath()
        {
            return $"{ConfigurationManager.AppSettings["ftp-host"]}/Users/{_userId}/Notes";
        }

        public override string GetFtpFilePath()
        {
            // The file path is built from GetFtpDirectoryPath, so the directory and file paths
            // stay consistent.
            return $"{GetFtpDirectoryPath()}/{_entityId}.html";
        }
    }
}
