/*
 * Builds note responses for one user against a movie, a series, a season or an episode. The
 * builders share the Unity container and logger set up by UserFilmNoteBuilder. Each one checks its
 * identifiers, loads the user and the rated item, and throws a specific exception when a lookup
 * returns null. The movie and episode builders collect a list of notes: the item's own critic
 * entry by that user, then local critic matches, then actor matches from IEvaluatedItemsFinder.
 * The item builders call the matching list builder and pick one note by its Guid.
 */
using System;
using System.Linq;
using Common.Containers;
using Common.Core.Note.MovieUserNotes.Models;
using Common.Exceptions;
using Common.Providers.Movies;
using Common.Providers.Users;
using Common.SharedObject;
using Common.SharedObject.Cinemas;
using Common.SharedObject.Conversations;
using Emiko.Service.Utilities;
using Emiko.Service.Utilities.Exceptions;
using NLog;
using Unity;
using Unity.Resolution;

namespace Common.Core.Note.Builders
{
    /// <summary>
    /// The private constructor fetches the common container. The protected constructor chains to
    /// it, so any subclass has both Container and Logger set before its own constructor body runs.
    /// </summary>
    public abstract class UserFilmNoteBuilder
    {
        protected readonly IUnityContainer Container;
        protected readonly ILogger Logger;

        private UserFilmNoteBuilder()
        {
            Container = UnityContainerCommon.GetContainer();
        }

        protected UserFilmNoteBuilder(ILogger logger) : this()
        {
            Logger = logger;
        }
    }

    public class UserMovieNoteBuilder : UserFilmNoteBuilder, IUserMovieNoteBuilder
    {
        private readonly IUserProvider _userProvider;
        private readonly IMoviesProvider _moviesProvider;
        private readonly IItemLikedEntitiesChecker _movieLikedEntitiesChecker;
        private readonly IEvaluatedItemsFinder _evaluatedItemsFinder;
        
        /// <summary>
        /// Dependencies are resolved once here and stay fixed for the builder's lifetime. The
        /// checker is the named registration whose key is the string form of the Movie value.
        /// </summary>
        public UserMovieNoteBuilder(ILogger logger) : base(logger)
        {
            _userProvider = Container.Resolve<IUserProvider>();
            _moviesProvider = Container.Resolve<IMoviesProvider>();
            _movieLikedEntitiesChecker = Container.Resolve<IItemLikedEntitiesChecker>(ItemLikedEntitiesCheckerType.Movie.ToString());
            _evaluatedItemsFinder = Container.Resolve<IEvaluatedItemsFinder>();
        }

        /// <summary>
        /// Throws ArgumentNullException for a null or empty identifier. Throws
        /// UserNotExistException or MovieNotExistException when a lookup returns null. Throws a
        /// plain Exception with the checker's message when the user's movie list fails validation.
        /// </summary>
        public UserMovieNoteResponse GetNoteResponse(string userid, string movieid)
        {
            if (userid.IsNullOrEmpty()) throw new ArgumentNullException(nameof(userid));
            if (movieid.IsNullOrEmpty()) throw new ArgumentNullException(nameof(movieid));

            var user = _userProvider.GetUserByIdentifier(userid);
            if (user == null) throw new UserNotExistException(userid);

            Cinema movie = _moviesProvider.GetMovieById(movieid);
            if (movie == null) throw new MovieNotExistException(movieid);

            // Validation runs only after both lookups succeed. The same message is logged and then
            // used as the exception text.
            if (!_movieLikedEntitiesChecker.IsValid(user))
            {
                Logger.Error(_movieLikedEntitiesChecker.GetMessage());
                throw new Exception(_movieLikedEntitiesChecker.GetMessage());
            }

            var response = new UserMovieNoteResponse { Movie = movie, User = user };
            // A null Critics list yields null here, so nothing is added. Only the first entry
            // whose Noter equals userid is taken, so a second entry by the same user is never
            // returned.
            var result = movie.Critics?.FirstOrDefault(a => a.Noter == userid);
            if(result != null)
                response.Notes.Add(result);

            // The finder's matches are appended after the critic entry: local critics first, then
            // actors. This is the order callers see in Notes.
            _evaluatedItemsFinder.Find(movie.LocalCritics, userid).ForEach(response.Notes.Add);
            _evaluatedItemsFinder.Find(movie.Actors, userid).ForEach(response.Notes.Add);

            return response;
        }
    }

    public class UserMovieNoteItemBuilder : UserFilmNoteBuilder, IUserMovieNoteItemBuilder
    {
        /// <summary>
        /// The ParameterOverride makes the container build the movie note builder with this
        /// builder's logger.
        /// </summary>
        private readonly IUserMovieNoteBuilder _movieNoteBuilder;

        public UserMovieNoteItemBuilder(ILogger logger) : base(logger)
        {
            _movieNoteBuilder = Container.Resolve<IUserMovieNoteBuilder>(new ParameterOverride("logger", logger));
        }

        /// <summary>
        /// Checks the two string identifiers itself, then leaves all lookups and validation to
        /// GetNoteResponse, whose exceptions pass through unchanged. Note is the first collected
        /// entry whose Id equals noteid. An unknown noteid gives a null Note, not an exception.
        /// </summary>
        public UserMovieNoteItemResponse GetNoteItem(string userid, string movieid, Guid noteid)
        {
            if (userid.IsNullOrEmpty()) throw new ArgumentNullException(nameof(userid));
            if (movieid.IsNullOrEmpty()) throw new ArgumentNullException(nameof(movieid));

            UserMovieNoteResponse userMovieNote = _movieNoteBuilder.GetNoteResponse(userid, movieid);

            return new UserMovieNoteItemResponse
            {
                User = userMovieNote.User,
                Movie = userMovieNote.Movie,
                Note = userMovieNote?.Notes.FirstOrDefault(a => a.Id == noteid)
            };
        }
    }

    public class UserEpisodeNoteResponseBuilder : UserFilmNoteBuilder, IUserEpisodeNoteResponseBuilder
    {
        public UserEpisodeNoteResponseBuilder(ILogger logger) : base(logger)
        {
        }

        /// <summary>
        /// Follows the movie flow for an episode reached through series, then season, then episode.
        /// Every exception inside the try, including the argument checks, is logged and rethrown as
        /// a plain Exception whose message is the original's full text. Callers therefore see
        /// neither ArgumentNullException nor the not-exist types.
        /// </summary>
        public UserEpisodeNoteResponse GetNoteResponse(string userId, string seriesId, string seasonId, string episodeId)
        {
            try
            {
                if (userId.IsNullOrEmpty()) throw new ArgumentNullException(nameof(userId));
                if (seriesId.IsNullOrEmpty()) throw new ArgumentNullException(nameof(seriesId));
                if (seasonId.IsNullOrEmpty()) throw new ArgumentNullException(nameof(seasonId));

                var userProvider = Container.Resolve<IUserProvider>();

                var user = userProvider.GetUserByIdentifier(userId);
                if (user == null)
                    throw new UserNotExistException(userId);

                var seriesProvider = Container.Resolve<Providers._Series.ISeriesProvider>();

                var series = seriesProvider.GetSeriesId(seriesId);
                if (series == null)
                    throw new SeriesNotExistException(seriesId);

                // A null Seasons or Episodes list is treated like no match, so it also ends in the
                // matching not-exist exception.
                var season = series.Seasons?.FirstOrDefault(a => a.Id == seasonId);
                if (season == null)
                    throw new SeasonNotExistException(seriesId, seasonId);

                var episode = season.Episodes?.FirstOrDefault(a => a.Id == episodeId);
                if (episode == null)
                    throw new EpisodeNotExistException(seriesId, seasonId, episodeId);

                var response = new UserEpisodeNoteResponse();

                // Series, season and episode are stored through their reducers. The user is stored
                // as loaded, whereas the series and season builders also reduce it.
                response.Series = Container.Resolve<Activities.Reducers.ISeriesDataReducer>().GetSeries(series);
                response.Season = Container.Resolve<Activities.Reducers.ISeasonDataReducer>().GetSeason(season);
                response.Episode = Container.Resolve<Activities.Reducers.IEpisodeDataReducer>().GetEpisode(episode);
                response.User = user;

                var result = episode.Critics?.FirstOrDefault(a => a.Noter == userId);
                if (result != null)
                    response.Notes.Add(result);

                // A new finder is resolved for each call. Local critic matches go in before actor
                // matches, both after the episode's own critic entry.
                Container.Resolve<IEvaluatedItemsFinder>().Find(episode.LocalCritics, userId).ForEach(response.Notes.Add);
                Container.Resolve<IEvaluatedItemsFinder>().Find(episode.Actors, userId).ForEach(response.Notes.Add);

                return response;
            }
            catch (Exception ex)
            {
               Logger.Error(ex.ToString());
               throw new Exception(ex.ToString());
            }
        }
    }

    public class UserEpisodeNoteItemResponseBuilder : UserFilmNoteBuilder, IUserEpisodeNoteItemResponseBuilder
    {
        public UserEpisodeNoteItemResponseBuilder(ILogger logger) : base(logger)
        {
        }

        public UserEpisodeNoteItemResponse GetItemResponse(string userId, string seriesId, string seasonId, string episodeId, Guid noteid)
        {
            // A new episode note builder is resolved on every call, with this builder's logger.
            // Nothing is checked here, so bad input surfaces as the wrapped Exception from
            // GetNoteResponse.
            UserEpisodeNoteResponse userEpisodeNoteResponse = 
                Container.Resolve<IUserEpisodeNoteResponseBuilder>(new ParameterOverride("logger", Logger))
                    .GetNoteResponse(userId, seriesId, seasonId, episodeId);

            // Note is the first collected entry with a matching Id, or null when none matches.
            return new UserEpisodeNoteItemResponse
            {
                User = userEpisodeNoteResponse.User,
                Series = userEpisodeNoteResponse.Series,
                Season = userEpisodeNoteResponse.Season,
                Episode = userEpisodeNoteResponse.Episode,
                Note = userEpisodeNoteResponse?.Notes.FirstOrDefault(a => a.Id == noteid)
            };
        }
    }

    public class UserSeriesNoteResponseBuilder : UserFilmNoteBuilder, IUserSeriesNoteResponseBuilder
    {
        public UserSeriesNoteResponseBuilder(ILogger logger) : base(logger)
        {
        }

        /// <summary>
        /// Returns at most one note: the first series critic entry whose Noter equals userId, or
        /// null. Critics is read without a null-conditional, so a null list throws
        /// NullReferenceException rather than giving a null Note.
        /// </summary>
        public UserSeriesNoteResponse GetNoteResponse(string userId, string seriesId)
        {
            if (userId.IsNullOrEmpty()) throw new ArgumentNullException(nameof(userId));
            if (seriesId.IsNullOrEmpty()) throw new ArgumentNullException(nameof(seriesId));

            var userProvider = Container.Resolve<IUserProvider>();

            var user = userProvider.GetUserByIdentifier(userId);
            if (user == null) throw new UserNotExistException(userId);

            var seriesProvider = Container.Resolve<Providers._Series.ISeriesProvider>();

            var series = seriesProvider.GetSeriesId(seriesId);
            if (series == null) throw new SeriesNotExistException(seriesId);

            var result = series.Critics.FirstOrDefault(a => a.Noter == userId);

            var response = new UserSeriesNoteResponse();
            response.Series = Container.Resolve<Activities.Reducers.ISeriesDataReducer>().GetSeries(series);
            response.User = Container.Resolve<Activities.Reducers.IUserDataReducer>().GetUser(user);
            response.Note = result;
            
            return response;
        }
    }

    public class UserSeasonNoteResponseBuilder : UserFilmNoteBuilder, IUserSeasonNoteResponseBuilder
    {
        public UserSeasonNoteResponseBuilder(ILogger logger) : base(logger)
        {
        }

        /// <summary>
        /// All lookups run before any check. The null-conditionals turn a missing series or season
        /// into nulls instead of throwing. A season that is absent, or has no entry by this user,
        /// is not treated as an error: season is handed to its reducer as it is, and Note stays
        /// null.
        /// </summary>
        public UserSeasonNoteResponse GetNoteResponse(string userId, string seriesId, string seasonId)
        {
            if (userId.IsNullOrEmpty()) throw new ArgumentNullException(nameof(userId));
            if (seriesId.IsNullOrEmpty()) throw new ArgumentNullException(nameof(seriesId));
            if (seasonId.IsNullOrEmpty()) throw new ArgumentNullException(nameof(seasonId));

            var userProvider = Container.Resolve<IUserProvider>();
            var seriesProvider = Container.Resolve<Providers._Series.ISeriesProvider>();

            var user = userProvider.GetUserByIdentifier(userId);
            var series = seriesProvider.GetSeriesId(seriesId);
            var season = series?.Seasons?.FirstOrDefault(a => a.Id == seasonId);
            var result = season?.Critics?.FirstOrDefault(a => a.Noter == userId);

            // The user is checked before the series, so when both are missing,
            // UserNotExistException is the one thrown.
            if (user == null) throw new UserNotExistException(userId);
            if (series == null) throw new SeriesNotExistException(seriesId);

            var response = new UserSeasonNoteResponse();

            response.Series = Container.Resolve<Activities.Reducers.ISeriesDataReducer>().GetSeries(series);
            response.Season = Container.Resolve<Activities.Reducers.ISeasonDataReducer>().GetSeason(season);
            response.User = Container.Resolve<Activities.Reducers.IUserDataReducer>().GetUser(user);
            response.Note = result;

            return response;
        }
    }
}
