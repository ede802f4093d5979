using System;
using Common.Core.Files;

namespace Common.Core.Images.Recorders
{
    /// <summary>
    /// Base for the recorders that place an image on the FTP server. Extension (without its dot)
    /// or FilePath gives the file's extension.
    /// </summary>
    public abstract class ImageLocalRecorder
    {
        public string Extension { get; set; }
        public string FilePath { get; set; }

        public abstract string GetLocalPathFile();

        public abstract string GetPublicPathFile();

        public abstract string GetFtpDirectoryPath();

        public abstract string GetFtpFilePath();

        protected abstract string GetExtension();

        /// <summary>
        /// Takes a data URI such as "data:image/png;base64,...": its type gives Extension and its
        /// decoded bytes are stored.
        /// </summary>
        public void SaveFileByFtpFromBase64(string imageUriData)
        {
            var comma = imageUriData.IndexOf(',');
            var mediaType = imageUriData.Substring(0, comma).Split(';')[0];
            Extension = mediaType.Substring(mediaType.IndexOf('/') + 1);
            SaveFileByFtp(Convert.FromBase64String(imageUriData.Substring(comma + 1)));
        }

        public void SaveFileByFtp(byte[] content)
        {
            FtpFileStorage.Save(GetFtpDirectoryPath(), GetFtpFilePath(), content);
        }

        /// <summary>
        /// The given path names the file, its extension included; the file at GetFtpFilePath goes.
        /// </summary>
        public void DeleteFile(string path)
        {
            FilePath = path;
            FtpFileStorage.Delete(GetFtpFilePath());
        }
    }
}
