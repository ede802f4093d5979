/*
 * Builds and uploads a share page for a user's note on an actor's performance in one episode, then
 * refreshes that user's global note page for the episode. The ids are checked before the try, so
 * bad arguments reach the caller. Everything after that is logged and swallowed. The handler walks
 * from the series to the season to the episode, and finds the note among the episode's actors. It
 * then builds the title, description and image, and saves through a recorder keyed by the note id.
 */
#region

using System;
using System.Linq;
using System.Security;
using Common.Containers;
using Common.Core.Images.Recorders;
using Common.Exceptions;
using Common.Providers._Series;
using Common.Providers.Users;
using Common.SharedObject.Conversations;
using Common.SharedObject.PersonBases;
using Emiko.Service.Utilities;
using Emiko.Service.Utilities.Exceptions;
using NLog;
using Unity;

#endregion

namespace Common.Core.Files.Recorders
{
    public class UserRoleEpisodeNoteFileHandler: SeoFileLocalHandler, IUserRoleEpisodeNoteFileHandler
    {
        public UserRoleEpisodeNoteFileHandler(ILogger logger) : base(logger) { }

        public void Upload(string userId, string seriesId, string seasonId, string episodeId, Guid roleNoteId, string activityId)
        {
            if (userId.IsNullOrEmpty())
            {
                throw new ArgumentNullException(nameof(userId));
            }
            if (seriesId.IsNullOrEmpty())
            {
                throw new ArgumentNullException(nameof(seriesId));
            }
            if (seasonId.IsNullOrEmpty())
            {
                throw new ArgumentNullException(nameof(seasonId));
            }
            if (episodeId.IsNullOrEmpty())
            {
                throw new ArgumentNullException(nameof(episodeId));
            }
            if (activityId.IsNullOrEmpty())
            {
                throw new ArgumentNullException(nameof(activityId));
            }
            // An empty Guid is reported as ArgumentNullException, like the empty strings above.
            if (roleNoteId.Equals(Guid.Empty))
            {
                throw new ArgumentNullException(nameof(roleNoteId));
            }
            try
            {
                // A missing user ends the upload with UserNotExistException, which the catch below
                // only logs.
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

                // A null Seasons or Episodes list is treated the same as an id that is not found.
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
                
                // The note is looked up among the episode's actors. Its Person.Id then picks the
                // actor whose name and role are shown.
                var note = Container.Resolve<IEvaluatedItemFinder>().GetResponse(episode.Actors, roleNoteId);

                var content = GetSeoTemplateContent();

                // If no actor matches, actor is null and the next lines throw
                // NullReferenceException, which ends up in the catch.
                var actor = episode.Actors.FirstOrDefault(a => a.Id == note.Person.Id);

                // The episode comes before the season. Note 4, episode 3 and season 2 give "4/5
                // pour A B dans Ep3-S2 de X".
                var title = $"{note.Note}/5 pour {actor.FullName} dans Ep{episode.Position}-S{season.Position} de {series.GetName()}";
                // The role is shown in parentheses only when it is set. Otherwise it is an empty
                // string, which leaves a double space in the text.
                var performanceRole = !actor.Role.IsNullOrEmpty() ? $"({actor.Role})" : "";

                // A non-empty comment is used verbatim. Otherwise a generated sentence goes
                // through the base class's GetComputedDescription.
                var description = note.Comment.IsNullOrEmpty()
                    ? (
                        GetComputedDescription(
                            $"{note.Note}/5 pour la performance de {actor.FullName} {performanceRole} dans l'Ep{episode.Position}-S{season.Position}  de série {series.GetName()}"))
                    : note.Comment;

                var image =
                    Container.Resolve<IUserNoteImageGenerator>(GetLoggerParam())
                        .GetEpisodeNoteImage(userId,seriesId,seasonId,episodeId,note.Id.ToString());

                content = content.Replace("{{card_type}}", "summary_large_image").Replace("{{title}}", SecurityElement.Escape(title).ReplaceAccentsByIsoCode())
                    .Replace("{{description}}", SecurityElement.Escape(description).ReplaceAccentsByIsoCode())
                    .Replace("{{image}}", image)
                    .Replace("{{redirect_url}}", GetActivityRedirectUrl(userId, activityId));

                var recorder = Container.Resolve<IUserNoteFileRecorder>(GetLoggerParam());

                Logger.Info("Initialize recorder data...");
                // The page is keyed by roleNoteId, so uploading again for the same note writes to
                // the same file.
                recorder.InitData(userId, roleNoteId);
                Logger.Info("Saving file by ftp");
                recorder.SaveFileByFtp(content);

                Logger.Info("update global note seo file");
                // The global page is refreshed only after the individual page saves, and any
                // earlier failure skips it.
                Container.Resolve<IUserEpisodeGlobalNoteFileHandler>(GetLoggerParam()).Upload(userId, seriesId, seasonId, episodeId); 
            }
            catch (Exception e)
            {
                // Exceptions are not rethrown, so the caller cannot tell that the upload failed.
                Logger.Error(e.ToString());
            }
        }

    }
}
