/*
 * Builds and uploads a share page for a user's note on an actor's performance in a movie, then
 * refreshes that user's global note page for the movie. The arguments are checked outside the try
 * and throw to the caller. Later failures are logged and swallowed. The handler finds the note
 * among the movie's actors and builds the title, description and image. The page is saved through
 * the note recorder, keyed by the note id.
 */
#region

using System;
using System.Linq;
using System.Security;
using Common.Containers;
using Common.Core.Images.Recorders;
using Common.Exceptions;
using Common.Providers.Movies;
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
    public class UserRoleMovieNoteFileHandler : SeoFileLocalHandler, IUserRoleMovieNoteFileHandler
    {
        public UserRoleMovieNoteFileHandler(ILogger logger) : base(logger) { }

        public void Upload(string userId, string movieId,Guid roleNoteId, string activityId)
        {
            if (userId.IsNullOrEmpty())
            {
                throw new ArgumentNullException(nameof(userId));
            }
            if (movieId.IsNullOrEmpty())
            {
                throw new ArgumentNullException(nameof(movieId));
            }
            if (activityId.IsNullOrEmpty())
            {
                throw new ArgumentNullException(nameof(activityId));
            }
            // An empty Guid is rejected with ArgumentNullException, as for the string ids.
            if (roleNoteId.Equals(Guid.Empty))
            {
                throw new ArgumentNullException(nameof(roleNoteId));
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

                // The movie's actors are the list searched for the note, and the note's Person
                // then identifies the actor.
                var note = Container.Resolve<IEvaluatedItemFinder>().GetResponse(movie.Actors, roleNoteId);

                var content = GetSeoTemplateContent();

                // The title takes the name from note.Person, not from the actor entry. The actor
                // entry is read only for the role.
                var title = $"{note.Note}/5 pour {note.Person.GetName()} dans {movie.GetName()}";

                // No matching actor leaves actor null. The Role access on the next line then
                // throws, and the catch logs it.
                var actor = movie.Actors.FirstOrDefault(a => a.Id == note.Person.Id);
                var performanceRole = !actor.Role.IsNullOrEmpty() ? $"({actor.Role})" : "";

                // In the generated sentence, the release date uses dd/MM/yyyy, so 15 July 2001
                // gives "15/07/2001". A non-empty comment replaces the whole sentence.
                var description = note.Comment.IsNullOrEmpty()
                    ? (
                        GetComputedDescription(
                            $"{note.Note}/5 pour la performance de {note.Person.GetName()} {performanceRole} dans {movie.GetName()} sortis le {movie.ReleaseDate:dd/MM/yyyy}")
                    )
                    : note.Comment;

                var image = Container.Resolve<IUserNoteImageGenerator>(GetLoggerParam())
                    .GetMovieNoteImage(userId, movieId, note.Id.ToString());

                content = content.Replace("{{card_type}}", "summary_large_image")
                    .Replace("{{title}}", SecurityElement.Escape(title).ReplaceAccentsByIsoCode())
                    .Replace("{{description}}", SecurityElement.Escape(description).ReplaceAccentsByIsoCode())
                    .Replace("{{image}}", image)
                    .Replace("{{redirect_url}}", GetActivityRedirectUrl(userId, activityId));

                var recorder = Container.Resolve<IUserNoteFileRecorder>(GetLoggerParam());

                Logger.Info("Initialize recorder data...");
                // The recorder is keyed by the note id, so each note has its own page.
                recorder.InitData(userId, roleNoteId);
                Logger.Info("Saving file by ftp");
                recorder.SaveFileByFtp(content);

                Logger.Info("update global note seo file");
                // The movie's global note page is refreshed only after the individual page is
                // saved.
                Container.Resolve<IUserMovieGlobalNoteFileHandler>(GetLoggerParam()).Upload(userId, movieId);
            }
            catch (Exception e)
            {
                // Failures are logged here and not rethrown, so callers see a normal return.
                Logger.Error(e.ToString());
            }
        }
    }

}
