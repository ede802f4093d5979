/*
 * Checks the handlers that attach photos to a member's category or role note on a movie or
 * episode. Each note exists twice: in the member's liked movie or episode, and in the movie or
 * episode itself. The tests expect an upload to store a PNG under the FTP folder and add its
 * public path to both copies. They expect a delete to remove the file and both entries. Handler
 * wraps one kind's handler in upload and delete closures, and Photos reads both copies back from
 * the store.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using Common.Core.Images.Recorders;
using Common.SharedObject;
using Common.SharedObject.Cinemas;
using Common.SharedObject.Conversations;
using Common.SharedObject.ESeries;
using Common.SharedObject.PersonBases;
using Common.SharedObject.Persons;
using Emiko.Service.Utilities.Exceptions;
using Xunit;
using static Common.Core.Tests.TestData;

namespace Common.Core.Tests
{
    public class PhotoHandlerTests
    {
        private readonly string _user = NewId();
        /// <summary>
        /// One note id for every note here: the movie's category note, the second actor's role
        /// note, the episode's category note and the member's copies.
        /// </summary>
        private readonly Guid _noteId = Guid.NewGuid();
        private readonly Cinema _movie;
        private readonly Series _series;

        public PhotoHandlerTests()
        {
            TestServers.Start();
            // The first actor has no notes, so the role handler must look past it to the second.
            _movie = new Cinema
            {
                Id = NewId(),
                LocalCritics = new List<EvaluatedItem> { new EvaluatedItem { Id = _noteId } },
                Actors = new List<RoleEntity> { new RoleEntity { Id = "p1" }, new RoleEntity { Id = "p2", Notes = new List<RoleNote> { new RoleNote { Id = _noteId } } } }
            };
            var episode = new Episode { Id = NewId(), LocalCritics = new List<EvaluatedItem> { new EvaluatedItem { Id = _noteId } } };
            var season = new Season { Id = NewId(), Episodes = new List<Episode> { episode } };
            _series = new Series { Id = NewId(), Seasons = new List<Season> { season } };
            Store.Save(_movie);
            Store.Save(_series);
            Store.Save(new UserConversations
            {
                Id = _user,
                Movies = new LikedElements<MovieLiked> { Elements = new List<MovieLiked> { new MovieLiked { Movie = _movie, CategoryNotes = Notes<EvaluatedItem>(), RoleNotes = Notes<RoleNote>() } } },
                Series = new LikedElements<SeriesLiked>
                {
                    Elements = new List<SeriesLiked>
                    {
                        new SeriesLiked
                        {
                            Series = _series,
                            SeasonLikeds = new List<SeasonLiked> { new SeasonLiked { Season = season, EpisodeLikeds = new List<EpisodeLiked> { new EpisodeLiked { Episode = episode, CategoryNotes = Notes<EvaluatedItem>() } } } }
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Builds a one-item list holding the shared note id. The constraint lets it build both
        /// EvaluatedItem and RoleNote lists.
        /// </summary>
        private List<T> Notes<T>() where T : EvaluatedItem, new() => new List<T> { new T { Id = _noteId } };

        /// <summary>
        /// A PNG 3 pixels wide and 5 high, as a data URI.
        /// </summary>
        public static string PngDataUri()
        {
            // Bitmap takes width then height, so the image is 3 wide and 5 high, the sizes the
            // upload test expects back.
            using (var bitmap = new Bitmap(3, 5))
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                return $"data:image/png;base64,{Convert.ToBase64String(stream.ToArray())}";
            }
        }

        /// <summary>
        /// Turns a photo's public path into the local FTP path through its URL path, so tests can
        /// check the file on disk.
        /// </summary>
        public static string StoredFile(string url) => Path.Combine(TestServers.FtpFolder, new Uri(url).AbsolutePath.TrimStart('/'));

        /// <summary>
        /// Returns closures so each theory runs the same steps against all three handlers. The
        /// episode handler also needs the season and episode ids.
        /// </summary>
        private (Func<string, Photo> upload, Action<string> delete) Handler(string kind)
        {
            var season = _series.Seasons[0].Id;
            var episode = _series.Seasons[0].Episodes[0].Id;
            switch (kind)
            {
                case "episode category":
                    var episodeHandler = Resolve<IUserEpisodeCategoryImageHandler>();
                    return (a => episodeHandler.Upload(_user, _series.Id, season, episode, _noteId, a), a => episodeHandler.Delete(_user, _series.Id, season, episode, _noteId, a));
                case "movie category":
                    var categoryHandler = Resolve<IUserMovieCategoryImageHandler>();
                    return (a => categoryHandler.Upload(_user, _movie.Id, _noteId, a), a => categoryHandler.Delete(_user, _movie.Id, _noteId, a));
                default:
                    var roleHandler = Resolve<IUserMovieRoleImageHandler>();
                    return (a => roleHandler.Upload(_user, _movie.Id, _noteId, a), a => roleHandler.Delete(_user, _movie.Id, _noteId, a));
            }
        }

        /// <summary>
        /// The photos of the member's copy and of the movie's or episode's copy, read from the store.
        /// </summary>
        private (List<Photo>, List<Photo>) Photos(string kind)
        {
            // Re-read after each step, since the handlers save through the store.
            var user = Store.GetUserByIdentifier(_user);
            var movie = Store.GetMovieById(_movie.Id);
            var episode = Store.GetSeriesId(_series.Id).Seasons[0].Episodes[0];
            switch (kind)
            {
                case "episode category":
                    return (user.Series.Elements[0].SeasonLikeds[0].EpisodeLikeds[0].CategoryNotes[0].Photos, episode.LocalCritics[0].Photos);
                case "movie category":
                    return (user.Movies.Elements[0].CategoryNotes[0].Photos, movie.LocalCritics[0].Photos);
                default:
                    // The role note sits under the second actor, at index 1.
                    return (user.Movies.Elements[0].RoleNotes[0].Photos, movie.Actors[1].Notes[0].Photos);
            }
        }

        [Theory]
        [InlineData("episode category")]
        [InlineData("movie category")]
        [InlineData("movie role")]
        public void UploadThenDelete_KeepsBothCopiesOfTheNoteInStep(string kind)
        {
            var (upload, delete) = Handler(kind);

            // Two uploads, so deleting one can be shown to keep the other.
            var first = upload(PngDataUri());
            var second = upload(PngDataUri());
            var (userPhotos, entityPhotos) = Photos(kind);

            // Height 5 and width 3 come from the PNG built by PngDataUri.
            Assert.Equal((5, 3), (first.Height, first.Width));
            Assert.True(File.Exists(StoredFile(first.Image)));
            // Photos are appended in upload order in both copies.
            Assert.Equal(new[] { first.Image, second.Image }, userPhotos.Select(a => a.Image));
            Assert.Equal(new[] { first.Image, second.Image }, entityPhotos.Select(a => a.Image));

            delete(first.Image);
            // A path with no photo behind it is ignored without an exception.
            delete($"{first.Image}.unknown");
            (userPhotos, entityPhotos) = Photos(kind);

            Assert.False(File.Exists(StoredFile(first.Image)));
            Assert.True(File.Exists(StoredFile(second.Image)));
            Assert.Equal(new[] { second.Image }, userPhotos.Select(a => a.Image));
            Assert.Equal(new[] { second.Image }, entityPhotos.Select(a => a.Image));
        }

        [Theory]
        [InlineData("episode category")]
        [InlineData("movie category")]
        [InlineData("movie role")]
        public void UploadThenDelete_WhenOnlyTheMembersCopyHoldsTheNote(string kind)
        {
            // The chained assignment gives the movie's category and role notes one new id. With
            // the episode note changed too, no entity note matches _noteId, and only the member's
            // copy holds the note.
            _movie.LocalCritics[0].Id = _movie.Actors[1].Notes[0].Id = Guid.NewGuid();
            _series.Seasons[0].Episodes[0].LocalCritics[0].Id = Guid.NewGuid();
            Store.Save(_movie);
            Store.Save(_series);
            var (upload, delete) = Handler(kind);

            var photo = upload(PngDataUri());
            // The upload still succeeds and lands in the member's copy.
            Assert.Equal(new[] { photo.Image }, Photos(kind).Item1.Select(a => a.Image));

            delete(photo.Image);

            var (userPhotos, entityPhotos) = Photos(kind);
            Assert.False(File.Exists(StoredFile(photo.Image)));
            Assert.Empty(userPhotos);
            // The entity's note never got a Photos list, so it stays null.
            Assert.Null(entityPhotos);
        }

        [Fact]
        public void PersonRolePhoto_IsStoredUnderThePersonsRoles()
        {
            // Role photos go under the movie's Roles folder, named after the role id. The person's
            // id does not appear in the path.
            var recorder = new PersonRolePhotoLocalRecorder(new Person { Id = NewId() }, _movie, new RoleEntity { Id = "r1" });

            recorder.SaveFileByFtpFromBase64(PngDataUri());

            Assert.EndsWith($"/Movies/{_movie.Id}/Roles/r1.png", recorder.GetPublicPathFile());
            Assert.True(File.Exists(StoredFile(recorder.GetPublicPathFile())));
        }

        [Fact]
        public void UploadAndDelete_RefuseMissingArgumentsAndEntities()
        {
            var movieHandler = Resolve<IUserMovieCategoryImageHandler>();
            var episodeHandler = Resolve<IUserEpisodeCategoryImageHandler>();
            var season = _series.Seasons[0].Id;
            var png = PngDataUri();

            // An empty movie id, an empty image, a Guid.Empty note id and an empty episode id each
            // count as a missing argument.
            Assert.Throws<ArgumentNullException>(() => movieHandler.Upload(_user, "", _noteId, png));
            Assert.Throws<ArgumentNullException>(() => movieHandler.Upload(_user, _movie.Id, _noteId, ""));
            Assert.Throws<ArgumentNullException>(() => Resolve<IUserMovieRoleImageHandler>().Delete(_user, _movie.Id, Guid.Empty, "x"));
            Assert.Throws<ArgumentNullException>(() => episodeHandler.Upload(_user, _series.Id, season, "", _noteId, png));
            // An unknown member, movie, series, season or episode each raises its own exception,
            // through both Upload and Delete.
            Assert.Throws<UserNotExistException>(() => movieHandler.Delete("unknown", _movie.Id, _noteId, "x"));
            Assert.Throws<MovieNotExistException>(() => Resolve<IUserMovieRoleImageHandler>().Upload(_user, "unknown", _noteId, png));
            // The series is reported even though the episode id does not match either.
            Assert.Throws<SeriesNotExistException>(() => episodeHandler.Delete(_user, "unknown", season, "e", _noteId, "x"));
            Assert.Throws<SeasonNotExistException>(() => episodeHandler.Upload(_user, _series.Id, "unknown", "e", _noteId, png));
            Assert.Throws<EpisodeNotExistException>(() => episodeHandler.Delete(_user, _series.Id, season, "unknown", _noteId, "x"));
        }
    }
}
