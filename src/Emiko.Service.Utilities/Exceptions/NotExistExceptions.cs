/*
 * Exceptions for a member, movie, series, season or episode that cannot be found; each message
 * names the full path of ids for nested items.
 */
using System;

namespace Emiko.Service.Utilities.Exceptions
{
    public class UserNotExistException : Exception
    {
        public UserNotExistException(string userId) : base($"user {userId} does not exist")
        {
        }
    }

    public class MovieNotExistException : Exception
    {
        public MovieNotExistException(string movieId) : base($"movie {movieId} does not exist")
        {
        }
    }

    public class SeriesNotExistException : Exception
    {
        public SeriesNotExistException(string seriesId) : base($"series {seriesId} does not exist")
        {
        }
    }

    public class SeasonNotExistException : Exception
    {
        public SeasonNotExistException(string seriesId, string seasonId) : base($"season {seasonId} of series {seriesId} does not exist")
        {
        }
    }

    public class EpisodeNotExistException : Exception
    {
        /// <summary>
        /// Example: seriesId x1, seasonId s1 and episodeId e1 give "episode e1 of season s1 of
        /// series x1 does not exist".
        /// </summary>
        public EpisodeNotExistException(string seriesId, string seasonId, string episodeId) : base($"episode {episodeId} of season {seasonId} of series {seriesId} does not exist")
        {
        }
    }
}
