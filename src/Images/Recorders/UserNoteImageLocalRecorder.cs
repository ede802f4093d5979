/*
 * Gives note screenshots fixed PNG locations under a user's Notes folder, named by the element id
 * set in InitData. The local path, public URL and FTP path share the same user and element
 * segments.
 */
using System.Configuration;

namespace Common.Core.Images.Recorders
{
    public class UserNoteImageLocalRecorder : ImageLocalRecorder, IUserNoteImageLocalRecorder
    {
        private string _userId;
        private string _elementId;

        /// <summary>
        /// The second argument is kept as the element id; the generator passes a note, movie or
        /// episode id here.
        /// </summary>
        public void InitData(string userId, string noteId)
        {
            _userId = userId;
            _elementId = noteId;
        }

        protected override string GetExtension()
        {
            return ".png";
        }

        public override string GetLocalPathFile()
        {
            return $@"{ConfigurationManager.AppSettings["images-local-location"]}\Users\{_userId}\Notes\{_elementId}{GetExtension()}";
        }

        public override string GetPublicPathFile()
        {
            return $"{ConfigurationManager.AppSettings["images-public-location"]}/Users/{_userId}/Notes/{_elementId}{GetExtension()}";
        }

        public override string GetFtpDirectoryPath()
        {
            return $"{ConfigurationManager.AppSettings["ftp-host"]}/Users/{_userId}/Notes";
        }

        public override string GetFtpFilePath()
        {
            // Example: user u1 and element n1 give the FTP file path ftp-host setting followed by
            // /Users/u1/Notes/n1.png.
            return $"{GetFtpDirectoryPath()}/{_elementId}{GetExtension()}";
        }
    }
}
