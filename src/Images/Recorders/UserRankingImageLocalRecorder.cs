/*
 * Builds the local, public and FTP addresses of a ranking image. All three share the user id and
 * file name set by InitData, which must run first, and all end in ".png".
 */
using System.Configuration;

namespace Common.Core.Images.Recorders
{
    /// <summary>
    /// Places a ranking's image under Users/{user}/Rankings/{ranking}{type}.png, the type being
    /// empty for the card and "full" for the whole ranking.
    /// </summary>
    public class UserRankingImageLocalRecorder : ImageLocalRecorder, IUserRankingImageLocalRecorder
    {
        private string _userId;
        private string _fileName;

        public void InitData(string userId, string rankingId, string rankingType)
        {
            _userId = userId;
            // With an empty rankingType the file name is just the ranking id, such as "r1"; with
            // "full" it becomes "r1full".
            _fileName = $"{rankingId}{rankingType}";
        }

        protected override string GetExtension()
        {
            // Every path in this class ends in this fixed ".png"; none of them read the base
            // class's Extension or FilePath properties.
            return ".png";
        }

        public override string GetLocalPathFile()
        {
            // The local path is built with backslashes, while the public and FTP paths below use
            // slashes.
            return $@"{ConfigurationManager.AppSettings["images-local-location"]}\Users\{_userId}\Rankings\{_fileName}{GetExtension()}";
        }

        public override string GetPublicPathFile()
        {
            return $"{ConfigurationManager.AppSettings["images-public-location"]}/Users/{_userId}/Rankings/{_fileName}{GetExtension()}";
        }

        public override string GetFtpDirectoryPath()
        {
            return $"{ConfigurationManager.AppSettings["ftp-host"]}/Users/{_userId}/Rankings";
        }

        public override string GetFtpFilePath()
        {
            return $"{GetFtpDirectoryPath()}/{_fileName}{GetExtension()}";
        }
    }
}
