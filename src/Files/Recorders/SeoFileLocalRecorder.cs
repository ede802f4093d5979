using System.Text;
using NLog;

namespace Common.Core.Files.Recorders
{
    /// <summary>
    /// Base for the recorders that place a social-card page on the FTP server.
    /// </summary>
    public abstract class SeoFileLocalRecorder : ISeoFileRecorder
    {
        protected readonly ILogger Logger;

        protected SeoFileLocalRecorder(ILogger logger)
        {
            Logger = logger;
        }

        public abstract string GetPublicPathFile();

        public abstract string GetFtpDirectoryPath();

        public abstract string GetFtpFilePath();

        /// <summary>
        /// Stores the page as UTF-8 at GetFtpFilePath, making its directories first.
        /// </summary>
        public void SaveFileByFtp(string content)
        {
            Logger.Info($"store {GetFtpFilePath()}");
            FtpFileStorage.Save(GetFtpDirectoryPath(), GetFtpFilePath(), Encoding.UTF8.GetBytes(content));
        }
    }
}
