/*
 * Rebuilds the page showing a user's global note for one episode. Upload checks its ids, resolves
 * the user, series, season and episode, then walks the user's own liked series, season and episode
 * to reach the entry that the global note is computed from. Title, description and image are
 * chosen with fallbacks and placed into the SEO template. The page is saved through a recorder
 * keyed by user and episode id, and only then is the global note image generated.
 * UserCategoryEpisodeNoteFileHandler calls Upload through IUserEpisodeGlobalNoteFileHandler after
 * saving each category note page.
 */
using System;
using System.Net;
using NLog;
using Common.Exceptions;
using Common.Core.Images.Recorders;
using System.Linq;
using Emiko.Service.Utilities;
using Emiko.Service.Utilities.Exceptions;
using Common.SharedObject;
using Common.SharedObject.Conversations;
using Common.Providers._Series;
using Common.Providers.Users;
using Unity;
using Common.SharedObject.Cinemas;

namespace Common.Core.Files.Recorders
{
    public class UserEpisodeGlobalNoteFileHandler : SeoFileLocalHandler, IUserEpisodeGlobalNoteFileHandler
    {
        public UserEpisodeGlobalNoteFileHandler(ILogger logger) : base(logger)
        {
        }


        public void Upload(string userId, string seriesId, string seasonId, string episodeId)
        {
            // These checks throw before the try block, so they reach the caller; everything later
            // is caught and logged.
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
                var template = GetSeoTemplateContent();

                // The liked entries come from the user's own lists and are matched by id at each
                // level. A missing level throws a plain Exception, which the catch below only
                // logs, so no page is written.
                var seriesLiked = user.Series?.Elements?.FirstOrDefault(a => a.Series?.Id == seriesId);
                if (seriesLiked == null)
                {
                    throw new Exception($"user {userId} has not series {seriesId}");
                }

                var seasonLiked = seriesLiked.SeasonLikeds?.FirstOrDefault(a => a.Season?.Id == seasonId);
                if (seasonLiked == null)
                {
                    throw new Exception($"user series  {seriesId} has not season {seasonId}");
                }

                var episodeLiked = seasonLiked.EpisodeLikeds?.FirstOrDefault(a => a.Episode?.Id == episodeId);
                if (episodeLiked == null)
                {
                    throw new Exception($"user series {seriesId} season {seasonId} has not episode {episodeId}");
                }
                // The global note is derived from the user's liked episode entry, not from the
                // episode record.
                var globalNote = Container.Resolve<IGlobalNoteProvider>().GetGlobalNote(episodeLiked);

                var title = $"{globalNote}/5 pour l'épisode {episode.Position} - saison {season.Position} de  {series.GetName()}";

                // The synopsis is replaced by the title when it is empty or equal to the text
                // "[vide]".
                var description = Utility.IsNullOrEmpty(episode.Synopsis) || episode.Synopsis == "[vide]" ? title : episode.Synopsis;
                var critic = episode.Critics.FirstOrDefault(a => a.Noter == userId);
                var localCritic = Container.Resolve<Common.SharedObject.Conversations.IEvaluatedItemFinder>().GetResponse(episode.LocalCritics, userId, EvaluateElementType.Scenario);

                // A comment on this user's public critic takes precedence. The local critic,
                // looked up by user id with the Scenario type, is used only when no public critic
                // by the user exists at all. A public critic with an empty comment therefore
                // leaves the synopsis or title in place.
                if (critic != null && !Utility.IsNullOrEmpty(critic.Comment))
                {
                    description = critic.Comment;
                }
                if (critic == null && localCritic != null && !Utility.IsNullOrEmpty(localCritic.Comment))
                {
                    description = localCritic.Comment;
                }

                // The season photo is preferred, with the series image as fallback.
                var image = Utility.IsNullOrEmpty(season.Photo) ? series.GetImage() : season.Photo;

                var seoInfo = new TwitterSeoInfo
                {
                    Image = image,
                    CardType = "summary"
                };
                template = template.Replace("{{card_type}}", seoInfo.CardType)
                       .Replace("{{title}}", Utility.ReplaceAccentsByIsoCode(WebUtility.HtmlEncode(title)))
                       .Replace("{{description}}", Utility.ReplaceAccentsByIsoCode(WebUtility.HtmlEncode(description)))
                       .Replace("{{image}}", seoInfo.Image)
                       .Replace("{{redirect_url}}", GetUserEpisodeRedirectUrl(userId, seriesId, seasonId, episodeId));

                var recorder = Container.Resolve<IUserGlobalNoteFileRecorder>(GetLoggerParam());
                Logger.Info("Initialize recorder data...");
                // The file is keyed by episode id, so every call for the same user and episode
                // targets the same file name.
                recorder.InitData(userId, episode.Id);

                Logger.Info("Saving file by ftp");
                recorder.SaveFileByFtp(template);
                // This runs after the page is saved, and its return value is not used.
                Container.Resolve<IUserNoteImageGenerator>(GetLoggerParam()).GetEpisodeGlobalNoteImage(userId, seriesId, seasonId, episodeId);
            }
            catch (Exception e)
            {
                Logger.Error(e.ToString());
            }
        }
    }
}
