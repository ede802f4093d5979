/*
 * Builds an HTML page with share-card metadata for one ranking of one user and publishes it over
 * FTP. The handler checks the three ids, loads the user and the matching ranking, and asks the
 * image generator for a Card screenshot URL. It then fills the placeholders of the base-class
 * template and passes the content to the recorder. The recorder must get InitData before it saves,
 * because its path methods read the ids that InitData stores. After the page is saved, a second
 * image of the Post type is generated.
 */
#region

using System;
using System.Configuration;
using System.Linq;
using System.Security;
using Common.Containers;
using Common.Core.Images.Recorders;
using Common.Exceptions;
using Common.Providers.Users;
using Emiko.Service.Utilities;
using Emiko.Service.Utilities.Exceptions;
using NLog;
using Unity;

#endregion

namespace Common.Core.Files.Recorders
{
    public class UserRankingFileHandler : SeoFileLocalHandler, IUserRankingFileHandler
    {
        public UserRankingFileHandler(ILogger logger) : base(logger) { }

        /// <summary>
        /// The argument checks sit inside the try, so even a missing id is logged before the
        /// exception reaches the caller.
        /// </summary>
        public void Upload(string userId, string userRankingId, string activityId)
        {
            try
            {
                if (userId.IsNullOrEmpty())
                {
                    throw new ArgumentNullException(nameof(userId));
                }

                if (userRankingId.IsNullOrEmpty())
                {
                    throw new ArgumentNullException(nameof(userRankingId));
                }

                if (activityId.IsNullOrEmpty())
                {
                    throw new ArgumentNullException(nameof(activityId));
                }

                var user = Container.Resolve<IUserProvider>().GetUserByIdentifier(userId);
                if (user == null)
                {
                    throw new UserNotExistException(userId);
                }

                // A user whose Rankings is null gets UserRankingNotExistException, the same as an
                // unknown ranking id, not a NullReferenceException.
                var userRanking = user.Rankings?.FirstOrDefault(a => a.Id == userRankingId);

                if (userRanking == null)
                {
                    throw new UserRankingNotExistException(userRankingId);
                }

                // The Card image URL returned here is placed in the {{image}} placeholder as-is.
                var image = Container
                    .Resolve<IUserRankingImageGenerator>(GetLoggerParam())
                    .GetImage(user.Id, userRanking.Id, SeoUserRankingImageGeneratorType.Card);

                var content = GetSeoTemplateContent();

                var title = userRanking.Title.IsNullOrEmpty()
                    ? Container.Resolve<IUserRankingTitleProvider>().GetTitle(userRanking)
                    : userRanking.Title;

                // Both the title and the description fall back to the same generated title, so a
                // ranking with neither gets identical text in both.
                var description = !userRanking.Description.IsNullOrEmpty()
                    ? userRanking.Description
                    : Container.Resolve<IUserRankingTitleProvider>().GetTitle(userRanking);

                // Only the title and description are XML-escaped, before accents are replaced; for
                // example "Top & best" becomes "Top &amp; best". The image and redirect URLs are
                // inserted raw.
                content = content.Replace("{{card_type}}", "summary_large_image")
                    .Replace("{{title}}", SecurityElement.Escape(title).ReplaceAccentsByIsoCode())
                    .Replace("{{description}}", SecurityElement.Escape(description).ReplaceAccentsByIsoCode())
                    .Replace("{{image}}", image)
                    .Replace("{{redirect_url}}", GetActivityRedirectUrl(userId, activityId));

                var recorder = Container.Resolve<IUserRankingFileRecorder>(GetLoggerParam());

                Logger.Info("Initialize recorder data...");
                // This must run before SaveFileByFtp, because the recorder's path methods build
                // the target from the ids stored here.
                recorder.InitData(userId, userRanking.Id);
                Logger.Info("Saving file by ftp");
                recorder.SaveFileByFtp(content);

                // This runs only after the page has been saved. The URL it returns is not kept.
                Container.Resolve<IUserRankingImageGenerator>(GetLoggerParam())
                    .GetImage(user.Id, userRanking.Id, SeoUserRankingImageGeneratorType.Post);
            }
            catch (Exception e)
            {
                Logger.Error(e.ToString);
                // The caught exception is logged and then rethrown, so callers still see the
                // failure.
                throw;
            }
        }
    }

    /// <summary>
    /// Maps a user id and a ranking id to a public URL and an FTP target for the ranking page. With
    /// "u1" and "r9", the FTP file is "{ftp-host}/Users/u1/Rankings/r9.html".
    /// </summary>
    public class UserRankingFileRecorder : SeoFileLocalRecorder, IUserRankingFileRecorder
    {
        /// <summary>
        /// These fields stay null until InitData runs, and the paths then contain empty segments.
        /// </summary>
        private string _userId;
        private string _rankingId;

        public void InitData(string userId, string rankingId)
        {
            _userId = userId;
            _rankingId = rankingId;
        }

        public UserRankingFileRecorder(ILogger logger) : base(logger) { }

        public override string GetPublicPathFile()
            =>
            $"{ConfigurationManager.AppSettings["public-files-seo-location"]}/Users/{_userId}/Rankings/{_rankingId}.html";


        public override string GetFtpDirectoryPath()
            => $"{ConfigurationManager.AppSettings["ftp-host"]}/Users/{_userId}/Rankings";

        /// <summary>
        /// The file path is built on GetFtpDirectoryPath, so both paths always share the same user
        /// and ranking folder.
        /// </summary>
        public override string GetFtpFilePath() => $"{GetFtpDirectoryPath()}/{_rankingId}.html";
    }
}
