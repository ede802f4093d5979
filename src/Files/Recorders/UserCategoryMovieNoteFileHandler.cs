/*
 * Publishes a share page for one category note a user gave to a movie, then refreshes the user's
 * global note page for that movie. After checking its ids, Upload loads the user and the movie and
 * picks the note by its Guid from the movie's local critics. It fills the SEO template with a
 * title, a description, a generated image and an activity link, and saves the page through a
 * recorder keyed by user and note id.
 */
using System;
using System.Net;
using NLog;
using Common.Exceptions;
using Common.Core.Images.Recorders;
using Emiko.Service.Utilities;
using Emiko.Service.Utilities.Exceptions;
using Common.Providers.Movies;
using Common.Providers.Users;
using Unity;

namespace Common.Core.Files.Recorders
{
    public class UserCategoryMovieNoteFileHandler : SeoFileLocalHandler, IUserCategoryMovieNoteFileHandler
    {
        public UserCategoryMovieNoteFileHandler(ILogger logger) : base(logger)
        {
        }


        public void Upload(string userId, string movieId, Guid categoryNoteId, string activityId)
        {
            // These checks throw to the caller; from the try block on, failures such as a missing
            // user or movie are only written to the log.
            if (Utility.IsNullOrEmpty(userId))
            {
                throw new ArgumentNullException(nameof(userId));
            }
            if (Utility.IsNullOrEmpty(movieId))
            {
                throw new ArgumentNullException(nameof(movieId));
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
                var movie = Container.Resolve<IMoviesProvider>().GetMovieById(movieId);
                if (movie == null)
                {
                    throw new MovieNotExistException(movieId);
                }
                var critic = Container.Resolve<Common.SharedObject.Conversations.IEvaluatedItemFinder>().GetResponse(movie.LocalCritics, categoryNoteId);

                var template = GetSeoTemplateContent();
                var categoryLabel = Container.Resolve<ICategoryLabelProvider>().GetLongLabel(critic.Type);

                var title = $"{critic.Note}/5 pour {categoryLabel} du film {movie.GetName()}";
                // When there is no comment, the fallback text adds the release date as day, month
                // and year; the slashes in this custom format take the current culture's date
                // separator.
                var description = Utility.IsNullOrEmpty(critic.Comment) ? GetComputedDescription($"{critic.Note}/5 pour {categoryLabel} du film {movie.GetName()} sortis le {movie.ReleaseDate:dd/MM/yyyy}") : critic.Comment;
                var image = Container.Resolve<IUserNoteImageGenerator>(GetLoggerParam()).GetMovieNoteImage(userId, movieId, critic.Id.ToString());
                // The card type is fixed here rather than taken from an SEO info object. The image
                // is the one generated for this note.
                template = template.Replace("{{card_type}}", "summary_large_image")
                       .Replace("{{title}}", Utility.ReplaceAccentsByIsoCode(WebUtility.HtmlEncode(title)))
                       .Replace("{{description}}", Utility.ReplaceAccentsByIsoCode(WebUtility.HtmlEncode(description)))
                       .Replace("{{image}}", image)
                       .Replace("{{redirect_url}}", GetActivityRedirectUrl(userId, activityId));

                var recorder = Container.Resolve<IUserNoteFileRecorder>(GetLoggerParam());
                Logger.Info("Initialize recorder data...");
                recorder.InitData(userId, categoryNoteId);

                Logger.Info("Saving file by ftp");
                recorder.SaveFileByFtp(template);

                Logger.Info("update global note seo file");
                // The global page refresh follows the save inside the same try block, so it is
                // skipped if any earlier step fails.
                Container.Resolve<IUserMovieGlobalNoteFileHandler>(GetLoggerParam()).Upload(userId, movieId);
            }
            catch (Exception e)
            {
                Logger.Error(e.ToString());
            }
        }
    }
}
