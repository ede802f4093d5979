/*
 * Adds and removes photos attached to a viewer's category note on a series episode, keeping the
 * stored file, the user's record and the episode's critique item in step. Both operations validate
 * their ids, load the user and series through providers resolved from the container, and walk
 * series, season and episode before touching anything. The resolved local recorder is initialised
 * with the same ids and the photo id, which fixes the file's location. Photos are matched by their
 * Image string, and any exception is logged and rethrown.
 */
using System;
using System.Linq;
using Common.Exceptions;
using Common.Providers._Series;
using Common.Providers.Users;
using Common.SharedObject;
using Common.SharedObject.Conversations;
using Common.Updaters._Series;
using Common.Updaters.Users;
using Emiko.Service.Utilities;
using Emiko.Service.Utilities.Exceptions;
using NLog;
using Unity;

namespace Common.Core.Images.Recorders
{
    public class UserEpisodeCategoryImageHandler : ItemImageHandler , IUserEpisodeCategoryImageHandler
    {
        public UserEpisodeCategoryImageHandler(ILogger logger) : base(logger)
        {
        }

        /// <summary>
        /// Stores the image on the FTP server, then records the same Photo object on the viewer's
        /// category note and, when there is one, on the episode's critique item. The user record is
        /// committed before the series. If the series update throws, the user change is already
        /// stored.
        /// </summary>
        public Photo Upload(string userId, string seriesId, string seasonId, string episodeId, Guid categoryNoteId, string imageUriData)
        {
            try
            {
                // The checks run before any lookup, so bad input reads and writes nothing; an
                // empty Guid is reported with the same ArgumentNullException as a missing string.
                if (userId.IsNullOrEmpty())
                    throw new ArgumentNullException("userId");
                if (seriesId.IsNullOrEmpty())
                    throw new ArgumentNullException("seriesId");
                if (seasonId.IsNullOrEmpty())
                    throw new ArgumentNullException("seasonId");
                if (episodeId.IsNullOrEmpty())
                    throw new ArgumentNullException("episodeId");
                if (imageUriData.IsNullOrEmpty())
                    throw new ArgumentNullException("imageUriData");
                if (categoryNoteId.Equals(Guid.Empty))
                    throw new ArgumentNullException("categoryNoteId");

                var user = Container.Resolve<IUserProvider>().GetUserByIdentifier(userId);
                if(user == null)
                    throw new UserNotExistException(userId);

                var series = Container.Resolve<ISeriesProvider>().GetSeriesId(seriesId);

                if (series == null)
                    throw new SeriesNotExistException(seriesId);

                // A series whose Seasons list is null gives the same SeasonNotExistException as an
                // unknown season id.
                var season = series.Seasons?.FirstOrDefault(a => a.Id == seasonId);
                if (season == null)
                    throw new SeasonNotExistException(seriesId, seasonId);

                // Likewise a null Episodes list is reported as a missing episode.
                var episode = season.Episodes?.FirstOrDefault(a => a.Id == episodeId);
                if (episode == null)
                    throw new EpisodeNotExistException(seriesId, seasonId, episodeId);

                //handling image
                var recorder = Container.Resolve<IUserEpisodeCategoryImageLocalRecorder>();
                // The photo is created before anything is saved because its Id becomes the file
                // name in the recorder's paths.
                var photo = Container.Resolve<IPhotoFactory>().CreatePhoto();
                
                Logger.Info("Initialize recorder data...");
                // InitData must run before the save and before GetPublicPathFile, since both build
                // their paths from the ids set here.
                recorder.InitData(userId, seriesId, seasonId, episodeId, categoryNoteId.ToString(), photo.Id);

                Logger.Info("Saving image by ftp");
                recorder.SaveFileByFtpFromBase64(imageUriData);

                // Image holds the public URL, which is the key for the duplicate checks below and
                // for the lookup in Delete.
                photo.Image = recorder.GetPublicPathFile();
                // Item1 is stored as Height and Item2 as Width.
                var heigthWidth = Utility.GetHeigthWidthImage(photo.Image);
                photo.Height = heigthWidth.Item1;
                photo.Width = heigthWidth.Item2;

                //add on user note
                var filmItemLiked = Container.Resolve<IEpisodeItemFinder>().Find(user, seriesId, seasonId, episodeId, categoryNoteId);
                // A null Photos list is replaced by an empty one so the photo can be added.
                if (filmItemLiked.Photos == null)
                    filmItemLiked.Photos = new System.Collections.Generic.List<Photo>();
                // All returns true on an empty list, so the first photo is always added; later the
                // photo is skipped only if an entry already has the same Image string.
                if (filmItemLiked.Photos.All(a => a.Image != photo.Image))
                    filmItemLiked.Photos.Add(photo);

                Logger.Info("adding image on user note");
                // The user is saved with the new photo before the series is touched.
                Container.Resolve<IUserUpdater>().UpdateUser(user);

                //add on series; an episode without that note keeps no copy
                var evaluatedItem = Container.Resolve<IEvaluatedItemFinder>().FindCategoryNote(episode.LocalCritics, categoryNoteId);
                // The critique item gets the same Photo instance; when FindCategoryNote returns
                // null, both steps are skipped.
                if (evaluatedItem != null && evaluatedItem.Photos == null)
                    evaluatedItem.Photos = new System.Collections.Generic.List<Photo>();
                if (evaluatedItem != null && evaluatedItem.Photos.All(a => a.Image != photo.Image))
                    evaluatedItem.Photos.Add(photo);

                Logger.Info("adding image on series data");
                // The series is saved even when no critique item was found, using the updater
                // registered under the name EntityUpdaterType.Normal.
                Container.Resolve<ISeriesUpdater>(EntityUpdaterType.Normal.ToString()).Update(series);

                // The returned photo carries its Id, public Image URL, Height and Width.
                return photo;
            }
            catch (Exception e)
            {
                Logger.Error(e.ToString);
                // A bare throw rethrows the original exception with its stack trace after logging.
                throw;
            }
        }

        /// <summary>
        /// imageUrl must equal a stored Photo.Image exactly. As in Upload, a missing critique item
        /// is tolerated.
        /// </summary>
        public void Delete(string userId, string seriesId, string seasonId, string episodeId, Guid categoryNoteId, string imageUrl)
        {
            try
            {
                if (userId.IsNullOrEmpty())
                    throw new ArgumentNullException("userId");
                if (seriesId.IsNullOrEmpty())
                    throw new ArgumentNullException("seriesId");
                if (seasonId.IsNullOrEmpty())
                    throw new ArgumentNullException("seasonId");
                if (episodeId.IsNullOrEmpty())
                    throw new ArgumentNullException("episodeId");
                if (categoryNoteId.Equals(Guid.Empty))
                    throw new ArgumentNullException("categoryNoteId");
                
                var user = Container.Resolve<IUserProvider>().GetUserByIdentifier(userId);
                if(user == null)
                    throw new UserNotExistException(userId);

                var series = Container.Resolve<ISeriesProvider>().GetSeriesId(seriesId);

                if (series == null)
                    throw new SeriesNotExistException(seriesId);
                
                var season = series.Seasons?.FirstOrDefault(a => a.Id == seasonId);
                if (season == null)
                    throw new SeasonNotExistException(seriesId, seasonId);

                var episode = season.Episodes?.FirstOrDefault(a => a.Id == episodeId);
                if (episode == null)
                    throw new EpisodeNotExistException(seriesId, seasonId, episodeId);

                //user note
                var filmItemLiked =
                    Container.Resolve<IEpisodeItemFinder>().Find(user, seriesId, seasonId, episodeId, categoryNoteId);
                var evaluatedItem =
                    Container.Resolve<IEvaluatedItemFinder>().FindCategoryNote(episode.LocalCritics, categoryNoteId);

                // The critique item is searched first and the user note second; whichever matches
                // supplies the photo.Id used to rebuild the recorder's paths.
                Photo photo = null;
                if (evaluatedItem != null)
                    photo = evaluatedItem.Photos?.FirstOrDefault(a => a.Image == imageUrl);
                if (photo == null)
                    photo = filmItemLiked.Photos?.FirstOrDefault(a => a.Image == imageUrl);
                // When neither holds the URL, only an error is logged: no file is deleted and
                // nothing is saved.
                if (photo == null)
                {
                    Logger.Error($"Photo {imageUrl} doesn't exist");
                    return;
                }

                var recorder = Container.Resolve<IUserEpisodeCategoryImageLocalRecorder>();
                Logger.Info("Initialize recorder data...");
                // Initialising with the found photo's Id points the recorder at that photo's
                // folder and file name.
                recorder.InitData(userId, seriesId, seasonId, episodeId, categoryNoteId.ToString(), photo.Id);

                Logger.Info($"Delete photo {photo.Image}");
                // The file is removed before either record is changed; the stored public URL is
                // what DeleteFile receives.
                recorder.DeleteFile(photo.Image);

                // Every entry with that Image is removed, not only the first; a null list stays
                // null.
                filmItemLiked.Photos = filmItemLiked.Photos?.Where(a => a.Image != photo.Image).ToList();

                Logger.Info("commit user data");
                // The user record is committed before the series.
                Container.Resolve<IUserUpdater>().UpdateUser(user);

                //series
                if (evaluatedItem != null)
                    evaluatedItem.Photos = evaluatedItem.Photos?.Where(a => a.Image != photo.Image).ToList();

                // The series is saved whether or not a critique item existed.
                Logger.Info("commit series data");
                Container.Resolve<ISeriesUpdater>(EntityUpdaterType.Normal.ToString()).Update(series);

            }
            catch (Exception e)
            {
                Logger.Error(e.ToString);
                throw;
            }
        }
    }
}
