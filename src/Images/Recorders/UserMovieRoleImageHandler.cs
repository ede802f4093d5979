/*
 * Attaches an uploaded image to a user's movie role note and removes one from it, mirroring the
 * change in the matching note among the movie's Actors. Upload validates its input, resolves the
 * user and the movie, and stores the base64 image over FTP through a role-note recorder keyed by
 * the ids and a new photo id. It then sizes the image and adds the same Photo to the user note and
 * any movie-side note, persisting the user before the movie. Delete looks the photo up by URL,
 * removes its file, strips it from each note found and persists both entities again.
 */
using System;
using System.Linq;
using Common.Exceptions;
using Common.Providers.Movies;
using Common.Providers.Users;
using Common.SharedObject;
using Common.SharedObject.Cinemas;
using Common.SharedObject.Conversations;
using Common.Updaters._Series;
using Common.Updaters.Movies;
using Common.Updaters.Users;
using Emiko.Service.Utilities;
using Emiko.Service.Utilities.Exceptions;
using NLog;
using Unity;

namespace Common.Core.Images.Recorders
{
    public class UserMovieRoleImageHandler : ItemImageHandler, IUserMovieRoleImageHandler
    {
        public UserMovieRoleImageHandler(ILogger logger) : base(logger)
        {
        }

        /// <summary>
        /// The returned Photo carries the public URL and size, and the same instance is stored in
        /// both notes.
        /// </summary>
        public Photo Upload(string userId, string movieId, Guid roleNoteId, string imageUriData)
        {
            try
            {
                if (userId.IsNullOrEmpty())
                    throw new ArgumentNullException(nameof(userId));
                if (movieId.IsNullOrEmpty())
                    throw new ArgumentNullException(nameof(movieId));
                if (imageUriData.IsNullOrEmpty())
                    throw new ArgumentNullException(nameof(imageUriData));
                // An empty role note id is rejected as a missing argument.
                if (roleNoteId.Equals(Guid.Empty))
                    throw new ArgumentNullException(nameof(roleNoteId));
                var user = Container.Resolve<IUserProvider>().GetUserByIdentifier(userId);
                if (null == user)
                    throw new UserNotExistException(userId);
                var movie = Container.Resolve<IMoviesProvider>().GetMovieById(movieId);
                if (null == movie)
                    throw new MovieNotExistException(movieId);

                var localRecorder = Container.Resolve<IUserMovieRoleImageLocalRecorder>();
                var photo = Container.Resolve<IPhotoFactory>().CreatePhoto();

                Logger.Info($"Initialize recorder data...");
                // The recorder paths depend on these ids, so this call must come before the save
                // and before the public path is read.
                localRecorder.InitData(userId, movieId, roleNoteId.ToString(), photo.Id);
                Logger.Info($"Saving image by ftp");
                localRecorder.SaveFileByFtpFromBase64(imageUriData);
                photo.Image = localRecorder.GetPublicPathFile();
                // Item1 is stored as Height and Item2 as Width.
                var dimension = photo.Image.GetHeigthWidthImage();
                photo.Height = dimension.Item1;
                photo.Width = dimension.Item2;

                // The user-side role note is found from the user object persisted by UpdateUser
                // below.
                var actorNote = Container.Resolve<IMovieRoleItemFinder>().Find(user, movieId, roleNoteId);
                if (null == actorNote.Photos)
                    actorNote.Photos = new System.Collections.Generic.List<Photo>();
                // Skips the add when an entry already has this Image URL.
                if (actorNote.Photos.All(a => a.Image != photo.Image))
                    actorNote.Photos.Add(photo);
                Logger.Info($"adding image on user note");
                // The user is persisted first; an exception in the movie steps leaves this save in
                // place.
                Container.Resolve<IUserUpdater>().UpdateUser(user);

                // The movie-side note is searched in the movie's Actors by the same role note id; a
                // movie without that note keeps no copy.
                var actorNoteMovie = Container.Resolve<IEvaluatedItemFinder>().FindRoleNote(movie.Actors, roleNoteId);
                if (null != actorNoteMovie && null == actorNoteMovie.Photos)
                    actorNoteMovie.Photos = new System.Collections.Generic.List<Photo>();
                if (null != actorNoteMovie && actorNoteMovie.Photos.All(a => a.Image != photo.Image))
                    actorNoteMovie.Photos.Add(photo);
                Logger.Info($"adding image on movie data");
                // The movie is persisted whether or not a movie-side role note was found.
                Container.Resolve<IMovieUpdater>(EntityUpdaterType.Normal.ToString()).Update(movie);

                return photo;
            }
            catch (Exception exception)
            {
                Logger.Error(() => exception.ToString());
                throw;
            }
        }

        /// <summary>
        /// Deletes the photo stored under imageUrl. A URL matching no photo in either note is
        /// logged as an error and the method returns without touching storage or data.
        /// </summary>
        public void Delete(string userId, string movieId, Guid roleNoteId, string imageUrl)
        {
            try
            {
                if (userId.IsNullOrEmpty())
                    throw new ArgumentNullException(nameof(userId));
                if (movieId.IsNullOrEmpty())
                    throw new ArgumentNullException(nameof(movieId));
                if (roleNoteId.Equals(Guid.Empty))
                    throw new ArgumentNullException(nameof(roleNoteId));
                var user = Container.Resolve<IUserProvider>().GetUserByIdentifier(userId);
                if (null == user)
                    throw new UserNotExistException(userId);
                var movie = Container.Resolve<IMoviesProvider>().GetMovieById(movieId);
                if (null == movie)
                    throw new MovieNotExistException(movieId);

                var roleNote = Container.Resolve<IEvaluatedItemFinder>().FindRoleNote(movie.Actors, roleNoteId);

                Photo photo = null;
                if (null != roleNote)
                {
                    // The movie's Actors are searched first, and the user note is used only when
                    // no photo was found there.
                    photo = roleNote.Photos?.FirstOrDefault(a => a.Image == imageUrl);
                }

                var roleNoteUser = Container.Resolve<IMovieRoleItemFinder>().Find(user, movieId, roleNoteId);

                if(null == photo)
                    photo = roleNoteUser.Photos?.FirstOrDefault(a => a.Image == imageUrl);

                if (null == photo)
                {
                    Logger.Error($"Photo {imageUrl} doesn't exist");
                    return;
                }

                var localRecorder = Container.Resolve<IUserMovieRoleImageLocalRecorder>();

                Logger.Info($"Initialize recorder data...");
                // The recorder is pointed at the found photo's Id so that its paths address that
                // photo's file.
                localRecorder.InitData(userId, movieId, roleNoteId.ToString(), photo.Id);
                Logger.Info($"Delete photo {photo.Image}");
                localRecorder.DeleteFile(photo.Image);

                // Every entry with the same Image is filtered out into a new list; a null list
                // remains null.
                roleNoteUser.Photos = roleNoteUser.Photos?.Where(a => a.Image != photo.Image).ToList();
                Logger.Info($"commit user data");
                Container.Resolve<IUserUpdater>().UpdateUser(user);

                if (null != roleNote)
                    roleNote.Photos = roleNote.Photos?.Where(a => a.Image != photo.Image).ToList();
                Logger.Info($"commit series data");
                // The movie is persisted even when no movie-side role note existed.
                Container.Resolve<IMovieUpdater>(EntityUpdaterType.Normal.ToString()).Update(movie);

            }
            catch (Exception exception)
            {
                Logger.Error(() => exception.ToString());
                throw;
            }
        }
    }
}
