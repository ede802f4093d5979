/*
 * Attaches an uploaded image to a user's movie category note and removes one from it, keeping a
 * user-side copy and a movie-side copy of the same Photo in step. Upload checks its arguments and
 * loads the user and the movie. It has a resolved recorder save the base64 data over FTP under a
 * path built from the ids and a new photo id, then reads the saved image's dimensions. It appends
 * the photo to the user note and, when present, to the matching note in the movie's LocalCritics,
 * saving the user before the movie. Delete finds the photo by URL in either note, deletes the
 * file, filters it out of each note found and saves both entities.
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
    public class UserMovieCategoryImageHandler : ItemImageHandler, IUserMovieCategoryImageHandler
    {
        public UserMovieCategoryImageHandler(ILogger logger) : base(logger)
        {
        }

        /// <summary>
        /// Returns the Photo with Image set to the public URL. The same Photo instance goes into
        /// both notes, so both copies share Id, Image, Height and Width.
        /// </summary>
        public Photo Upload(string userId, string movieId, Guid categoryNoteId, string imageUriData)
        {
            try
            {
                if (userId.IsNullOrEmpty())
                    throw new ArgumentNullException(nameof(userId));
                if (movieId.IsNullOrEmpty())
                    throw new ArgumentNullException(nameof(movieId));
                if (imageUriData.IsNullOrEmpty())
                    throw new ArgumentNullException(nameof(imageUriData));
                // An empty Guid counts as missing and is reported with ArgumentNullException, like
                // the string arguments.
                if (categoryNoteId.Equals(Guid.Empty))
                    throw new ArgumentNullException(nameof(categoryNoteId));
                var user = Container.Resolve<IUserProvider>().GetUserByIdentifier(userId);
                if (null == user)
                    throw new UserNotExistException(userId);
                var movie = Container.Resolve<IMoviesProvider>().GetMovieById(movieId);
                if (null == movie)
                    throw new MovieNotExistException(movieId);

                var localRecorder = Container.Resolve<IUserMovieCategoryImageLocalRecorder>();
                var photo = Container.Resolve<IPhotoFactory>().CreatePhoto();

                Logger.Info($"Initialize recorder data...");
                // InitData must run before SaveFileByFtpFromBase64 and GetPublicPathFile, because
                // the recorder builds every path from these ids, with the photo's Id as the file
                // name.
                localRecorder.InitData(userId, movieId, categoryNoteId.ToString(), photo.Id);
                Logger.Info($"Saving image by ftp");
                localRecorder.SaveFileByFtpFromBase64(imageUriData);
                photo.Image = localRecorder.GetPublicPathFile();
                // Dimensions are read from the public URL just assigned; Item1 is taken as height
                // and Item2 as width.
                var dimension = photo.Image.GetHeigthWidthImage();
                photo.Height = dimension.Item1;
                photo.Width = dimension.Item2;

                // The user-side note is found from the user object that UpdateUser saves below.
                var categoryNote = Container.Resolve<IMovieCategoryItemFinder>().Find(user, movieId, categoryNoteId);

                if (null == categoryNote.Photos)
                    categoryNote.Photos = new System.Collections.Generic.List<Photo>();

                // A photo is added only when no entry has the same Image URL, which keeps the list
                // free of duplicate URLs.
                if(categoryNote.Photos.All(a => a.Image != photo.Image))
                    categoryNote.Photos.Add(photo);
                Logger.Info($"adding image on user note");
                // The user is saved before the movie steps run, so an exception after this point
                // leaves the user copy already stored.
                Container.Resolve<IUserUpdater>().UpdateUser(user);

                // The movie-side note is searched in the movie's LocalCritics by the same category
                // note id; a movie without that note keeps no copy.
                var categoryNoteMovie = Container.Resolve<IEvaluatedItemFinder>().FindCategoryNote(movie.LocalCritics, categoryNoteId);
                if (null != categoryNoteMovie && null == categoryNoteMovie.Photos)
                    categoryNoteMovie.Photos = new System.Collections.Generic.List<Photo>();
                if (null != categoryNoteMovie && categoryNoteMovie.Photos.All(a => a.Image != photo.Image))
                    categoryNoteMovie.Photos.Add(photo);
                Logger.Info($"adding image on movie data");
                // The movie is saved through the updater registered under the Normal name, even
                // when no movie-side note was found.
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
        /// Removes the photo whose Image equals imageUrl. Unlike Upload, imageUrl is not checked,
        /// and a URL that matches no photo in either note is only logged before the method returns
        /// without changes.
        /// </summary>
        public void Delete(string userId, string movieId, Guid categoryNoteId, string imageUrl)
        {
            try
            {
                if (userId.IsNullOrEmpty())
                    throw new ArgumentNullException(nameof(userId));
                if (movieId.IsNullOrEmpty())
                    throw new ArgumentNullException(nameof(movieId));
                if (categoryNoteId.Equals(Guid.Empty))
                    throw new ArgumentNullException(nameof(categoryNoteId));
                var user = Container.Resolve<IUserProvider>().GetUserByIdentifier(userId);
                if (null == user)
                    throw new UserNotExistException(userId);
                var movie = Container.Resolve<IMoviesProvider>().GetMovieById(movieId);
                if (null == movie)
                    throw new MovieNotExistException(movieId);

                var categoryNote = Container.Resolve<IEvaluatedItemFinder>().FindCategoryNote(movie.LocalCritics, categoryNoteId);

                Photo photo = null;
                if (null != categoryNote)
                {
                    // The movie-side note is searched first. The user-side note is used only when
                    // the movie note or its matching photo is missing, so the Photo whose Id
                    // drives the file path may come from either copy.
                    photo = categoryNote.Photos?.FirstOrDefault(a => a.Image == imageUrl);
                }

                var categoryNoteUser = Container.Resolve<IMovieCategoryItemFinder>().Find(user, movieId, categoryNoteId);

                if(null == photo)
                    photo = categoryNoteUser.Photos?.FirstOrDefault(a => a.Image == imageUrl);

                if (null == photo)
                {
                    Logger.Error($"Photo {imageUrl} doesn't exist");
                    return;
                }

                var localRecorder = Container.Resolve<IUserMovieCategoryImageLocalRecorder>();

                Logger.Info($"Initialize recorder data...");
                // The photo's Id points the recorder at that photo's folder and file name before
                // DeleteFile is given the stored public URL.
                localRecorder.InitData(userId, movieId, categoryNoteId.ToString(), photo.Id);
                Logger.Info($"Delete photo {photo.Image}");
                localRecorder.DeleteFile(photo.Image);

                // Filtering by Image drops every entry with that URL and replaces Photos with a
                // new list; a null list stays null.
                categoryNoteUser.Photos = categoryNoteUser.Photos?.Where(a => a.Image != photo.Image).ToList();
                Logger.Info($"commit user data");
                Container.Resolve<IUserUpdater>().UpdateUser(user);

                if (null != categoryNote)
                    categoryNote.Photos = categoryNote.Photos?.Where(a => a.Image != photo.Image).ToList();
                Logger.Info($"commit movie data");
                // The movie is saved even when no movie-side note existed, after the user has
                // already been saved.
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
