/*
 * Publishes a share page for one category note a user gave to a series episode, then refreshes
 * that episode's global note page. Upload checks its ids and resolves the user, series, season and
 * episode in turn. It picks the note from the episode's local critics, fills the base class's SEO
 * template, and hands the text to a recorder that saves it over FTP. The recorder needs InitData
 * before SaveFileByFtp, since the file path is built from that data.
 */
using System;
using System.Net;
using NLog;
using Common.Exceptions;
using Common.Core.Images.Recorders;
using System.Linq;
using Emiko.Service.Utilities;
using Emiko.Service.Utilities.Exceptions;
using Common.Providers._Series;
using Common.Providers.Users;
using Unity;

namespace Common.Core.Files.Recorders
{
    public class UserCategoryEpisodeNoteFileHandler : SeoFileLocalHandler, IUserCategoryEpisodeNoteFileHandler
    {
        public UserCategoryEpisodeNoteFileHandler(ILogger logger) : base(logger)
        {
        }


        public void Upload(string userId, string seriesId, string seasonId, string episodeId, Guid categoryNoteId, string activityId)
        {
            // These argument checks sit outside the try block, so a missing id reaches the caller
            // as ArgumentNullException; every failure after this point is only logged.
            if (Utility.IsNullOrEmpty(userId))
            {
                throw new ArgumentNullException(nameof(userId));
            }
            if (Utility.IsNullOrEmpty(seriesId))
            {
                throw new ArgumentNullException(nameof(seriesId));
            }
            if (Utility.IsNullOrEmpty(seasonId))
            {
                throw new ArgumentNullException(nameof(seasonId));
            }
            if (Utility.IsNullOrEmpty(episodeId))
            {
                throw new ArgumentNullException(nameof(episodeId));
            }
            if (Utility.IsNullOrEmpty(activityId))
            {
                throw new ArgumentNullException(nameof(activityId));
            }
            if (categoryNoteId.Equals(Guid.Empty))
            {
                throw new ArgumentNullException(nameof(categoryNoteId));
            }
            try
            {
                var user = Container.Resolve<IUserProvider>().GetUserByIdentifier(userId);
                if (user == null)
                {
                    throw new UserNotExistException(userId);
                }
                var series = Container.Resolve<ISeriesProvider>().GetSeriesId(seriesId);
                if (series == null)
                {
                    throw new SeriesNotExistException(seriesId);
                }
                // A null Seasons or Episodes list yields null here, which raises the same
                // not-exist exception as an unknown id.
                var season = series.Seasons?.FirstOrDefault(a => a.Id == seasonId);
                if (season == null)
                {
                    throw new SeasonNotExistException(seriesId, seasonId);
                }
                var episode = season.Episodes?.FirstOrDefault(a => a.Id == episodeId);
                if (episode == null)
                {
                    throw new EpisodeNotExistException(seriesId, seasonId, episodeId);
                }

                // The note is picked by its Guid among the episode's local critics. Its Type
                // selects the category label, and its Note, Comment and Id feed the title,
                // description and image.
                var critic = Container.Resolve<Common.SharedObject.Conversations.IEvaluatedItemFinder>().GetResponse(episode.LocalCritics, categoryNoteId);

                var template = GetSeoTemplateContent();
                var categoryLabel = Container.Resolve<ICategoryLabelProvider>().GetLongLabel(critic.Type);

                // For a note of 4, label L, episode position 3, season position 2 and series name
                // N, the title reads "4/5 pour L d'Ep3-S2 de N".
                var title = $"{critic.Note}/5 pour {categoryLabel} d'Ep{episode.Position}-S{season.Position} de {series.GetName()}";
                // The user's comment wins when present; otherwise a sentence built like the title
                // goes through GetComputedDescription.
                var description = Utility.IsNullOrEmpty(critic.Comment) ? GetComputedDescription($"{critic.Note}/5 pour {categoryLabel} de l'Ep{episode.Position}-S{season.Position} de {series.GetName()}") : critic.Comment;
                var image = Container.Resolve<IUserNoteImageGenerator>(GetLoggerParam()).GetEpisodeNoteImage(userId, seriesId, seasonId, episodeId, critic.Id.ToString());
                // Title and description are HTML-encoded before accents are replaced, while the
                // generated image value goes in unchanged.
                template = template.Replace("{{card_type}}", "summary_large_image")
                       .Replace("{{title}}", Utility.ReplaceAccentsByIsoCode(WebUtility.HtmlEncode(title)))
                       .Replace("{{description}}", Utility.ReplaceAccentsByIsoCode(WebUtility.HtmlEncode(description)))
                       .Replace("{{image}}", image)
                       .Replace("{{redirect_url}}", GetActivityRedirectUrl(userId, activityId));

                var recorder = Container.Resolve<IUserNoteFileRecorder>(GetLoggerParam());
                Logger.Info("Initialize recorder data...");
                // The page is keyed by the category note id, so each note on the same episode gets
                // its own file.
                recorder.InitData(userId, categoryNoteId);

                Logger.Info("Saving file by ftp");
                recorder.SaveFileByFtp(template);

                Logger.Info("update global note seo file");
                // This refresh runs only after the note page is saved, because any earlier
                // exception skips the rest of the try block.
                Container.Resolve<IUserEpisodeGlobalNoteFileHandler>(GetLoggerParam()).Upload(userId, seriesId, seasonId, episodeId);
            }
            catch (Exception e)
            {
                Logger.Error(e.ToString());
            }
        }
    }
}
