/*
 * Exceptions for a member's post, a ranking or a member's liked movie that cannot be found; each
 * carries only a message built from the ids it is given.
 */
using System;

namespace Common.Exceptions
{
    public class UserPostNotExistException : Exception
    {
        public UserPostNotExistException(string userId, string postId) : base($"post {postId} of user {userId} does not exist")
        {
        }
    }

    public class UserRankingNotExistException : Exception
    {
        public UserRankingNotExistException(string rankingId) : base($"ranking {rankingId} does not exist")
        {
        }
    }

    public class MovieLikedNotExistException : Exception
    {
        public MovieLikedNotExistException(string userId, string movieId) : base($"user {userId} has not movie {movieId}")
        {
        }
    }
}
