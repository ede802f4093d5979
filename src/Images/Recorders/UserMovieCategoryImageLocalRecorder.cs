/*
 * Builds the storage locations for one movie category note photo from four ids set by InitData. It
 * gives three forms: a backslash-separated local path, a public URL and an FTP path, each rooted
 * at an app setting. InitData has to run first; until then the ids interpolate as empty segments.
 */
using System;
using System.Configuration;
using System.IO;
using Emiko.Service.Utilities;

namespace Common.Core.Images.Recorders
{
    public class UserMovieCategoryImageLocalRecorder : ImageLocalRecorder, IUserMovieCategoryImageLocalRecorder
    {
        private string _userId;
        private string _movieId;
        private string _categoryNoteId;
        private string _photoId;

        public void InitData(string userId, string movieId, string categoryNoteId, string photoId)
        {
            _userId = userId;
            _movieId = movieId;
            _categoryNoteId = categoryNoteId;
            _photoId = photoId;
        }

        /// <summary>
        /// Prefers the Extension property and adds the dot itself, then falls back to FilePath's
        /// extension, which Path.GetExtension returns with its dot. With neither set it throws.
        /// Example: Extension "jpg" gives ".jpg".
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
            return $@"{ConfigurationManager.AppSettings["images-local-location"]}\Users\{_userId}\Movies\{_movieId}\CategoryNotes\{_categoryNoteId}\Images\{_photoId}{GetExtension()}";
        }

        public override string GetPublicPathFile()
        {
            return $"{ConfigurationManager.AppSettings["images-public-location"]}/Users/{_userId}/Movies/{_movieId}/CategoryNotes/{_categoryNoteId}/Images/{_photoId}{GetExtension()}";
        }

        public override string GetFtpDirectoryPath()
        {
            return $"{ConfigurationManager.AppSettings["ftp-host"]}/Users/{_userId}/Movies/{_movieId}/CategoryNotes/{_categoryNoteId}/Images";
        }

        public override string GetFtpFilePath()
        {
            // The file path is the directory path plus photo id and extension, so the two always
            // agree.
            return $"{GetFtpDirectoryPath()}/{_photoId}{GetExtension()}";
        }
    }
}
