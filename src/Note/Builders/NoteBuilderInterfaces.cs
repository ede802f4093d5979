/*
 * Contracts that build the responses showing a member's notes on a movie, an episode, a series or
 * a season. They also cover a single note item of a movie or an episode, found by its Guid, and a
 * checker that validates a member's liked entries before they are read. The movie builders take
 * userid and movieid, and the episode, series and season builders take their chain of ids.
 */
using System;
using Common.Core.Note.MovieUserNotes.Models;
using Common.SharedObject.Conversations;

namespace Common.Core.Note.Builders
{
    public interface IUserMovieNoteBuilder
    {
        UserMovieNoteResponse GetNoteResponse(string userid, string movieid);
    }

    public interface IUserMovieNoteItemBuilder
    {
        UserMovieNoteItemResponse GetNoteItem(string userid, string movieid, Guid noteid);
    }

    public interface IUserEpisodeNoteResponseBuilder
    {
        UserEpisodeNoteResponse GetNoteResponse(string userId, string seriesId, string seasonId, string episodeId);
    }

    public interface IUserEpisodeNoteItemResponseBuilder
    {
        UserEpisodeNoteItemResponse GetItemResponse(string userId, string seriesId, string seasonId, string episodeId, Guid noteid);
    }

    public interface IUserSeriesNoteResponseBuilder
    {
        UserSeriesNoteResponse GetNoteResponse(string userId, string seriesId);
    }

    public interface IUserSeasonNoteResponseBuilder
    {
        UserSeasonNoteResponse GetNoteResponse(string userId, string seriesId, string seasonId);
    }

    /// <summary>
    /// Checks a member's liked entries before they are read; GetMessage tells why IsValid failed.
    /// </summary>
    public interface IItemLikedEntitiesChecker
    {
        bool IsValid(UserConversations user);
        string GetMessage();
    }

    /// <summary>
    /// The names that the checkers are registered under.
    /// </summary>
    public enum ItemLikedEntitiesCheckerType
    {
        /// <summary>
        /// Movie is the only value listed, so a movie checker is the only one this enum can select.
        /// </summary>
        Movie
    }
}
