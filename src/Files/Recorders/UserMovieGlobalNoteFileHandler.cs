/*
 * Rebuilds the page showing a user's global note for one movie. After checking ids, Upload loads
 * the user and the movie, then finds the user's liked entry for the movie to compute the global
 * note. It chooses a description with fallbacks and fills the SEO template with the movie image
 * and the user movie link. It saves the page through a recorder keyed by user and movie id, then
 * requests the global note image. UserCategoryMovieNoteFileHandler calls it after each movie
 * category note page is saved.
 */
using System;
using System.Net;
using NLog;
using Common.Exceptions;
using Common.Core.Images.Recorders;
using System.Linq;
using Common.SharedObject;
using Emiko.Service.Utilities;
using Emiko.Service.Utilities.Exceptions;
using Common.Providers.Movies;
using Common.Providers.Users;
using Unity;

namespace Common.Core.Files.Recorders
{
    public class UserMovieGlobalNoteFileHandler : SeoFileLocalHandler, IUserMovieGlobalNoteFileHandler
    {
        public UserMovieGlobalNoteFileHandler(ILogger logger) : base(logger)
        {
        }


        public void Upload(string userId, string movieId)
        {
            // Only these checks reach the caller; exceptions inside the try block are logged and
            // swallowed.
            if (Utility.IsNullOrEmpty(userId))
            {
                throw new ArgumentNullException(nameof(userId));
            }
            if (Utility.IsNullOrEmpty(movieId))
            {
                throw new ArgumentNullException(nameof(movieId));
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

                var template = GetSeoTemplateContent();

                // The liked entry is matched against the loaded movie's id. If there is none,
                // MovieLikedNotExistException is thrown and logged by the catch below, and no page
                // is written.
                var movieLiked = user.Movies.Elements.FirstOrDefault(a => a.Movie.Id == movie.Id);
                if (movieLiked == null)
                {
                    throw new MovieLikedNotExistException(user.Id, movie.Id);
                }

                var globalNote = Container.Resolve<Common.SharedObject.Cinemas.IGlobalNoteProvider>().GetGlobalNote(movieLiked);

                var title = $"{globalNote}/5 pour le film {movie.GetName()}";

                // Unlike the episode page, only an empty synopsis falls back to the title.
                var description = Utility.IsNullOrEmpty(movie.Synopsis)
                    ? title
                    : movie.Synopsis;

                var critic = movie.Critics.FirstOrDefault(a => a.Noter == userId);
                var localCritic = Container.Resolve<Common.SharedObject.Conversations.IEvaluatedItemFinder>().GetResponse(movie.LocalCritics, userId, EvaluateElementType.Scenario);

                // A comment on the user's public critic wins. The local Scenario critic's comment
                // applies only when the user has no public critic at all.
                if (critic != null && !Utility.IsNullOrEmpty(critic.Comment))
                {
                    description = critic.Comment;
                }
                if (critic == null && localCritic != null && !Utility.IsNullOrEmpty(localCritic.Comment))
                {
                    description = localCritic.Comment;
                }

                var seoInfo = new TwitterSeoInfo
                {
                    Image = movie.GetImage(),
                    CardType = "summary"
                };
                template = template.Replace("{{card_type}}", seoInfo.CardType)
                       .Replace("{{title}}", Utility.ReplaceAccentsByIsoCode(WebUtility.HtmlEncode(title)))
                       .Replace("{{description}}", Utility.ReplaceAccentsByIsoCode(WebUtility.HtmlEncode(description)))
                       .Replace("{{image}}", seoInfo.Image)
                       .Replace("{{redirect_url}}", GetUserMovieRedirectUrl(userId, movieId));

                var recorder = Container.Resolve<IUserGlobalNoteFileRecorder>(GetLoggerParam());
                Logger.Info("Initialize recorder data...");
                // The page is keyed by the movieId argument as given, not by the loaded movie's
                // id.
                recorder.InitData(userId, movieId);

                Logger.Info("Saving file by ftp");
                recorder.SaveFileByFtp(template);
                // This is generated after the save, and the returned value is not used.
                Container.Resolve<Common.Core.Images.Recorders.IUserNoteImageGenerator>(GetLoggerParam()).GetMovieGlobalNoteImage(userId, movieId);
            }
            catch (Exception e)
            {
                Logger.Error(e.ToString());
            }
        }


    }

}
