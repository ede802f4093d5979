/*
 * Looks up notes in two places: the shared notes on a movie or episode (LocalCritics and each
 * actor's Notes), and a member's own copies in UserConversations. The shared lookups treat a null
 * list as empty, so a miss gives null or an empty list. The member lookups walk down by id with
 * null-conditional steps, so any missing level gives null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.SharedObject.PersonBases;

namespace Common.SharedObject.Conversations
{
    public interface IEvaluatedItemFinder
    {
        EvaluatedItem GetResponse(List<EvaluatedItem> localCritics, Guid id);
        RoleNote GetResponse(List<RoleEntity> actors, Guid id);
        EvaluatedItem GetResponse(List<EvaluatedItem> localCritics, string noter, EvaluateElementType type);
        EvaluatedItem FindCategoryNote(List<EvaluatedItem> localCritics, Guid id);
        RoleNote FindRoleNote(List<RoleEntity> actors, Guid id);
    }

    /// <summary>
    /// Finds one note in a movie's or episode's notes; a miss gives null and a null list counts as
    /// empty.
    /// </summary>
    public class EvaluatedItemFinder : IEvaluatedItemFinder
    {
        public EvaluatedItem GetResponse(List<EvaluatedItem> localCritics, Guid id)
        {
            return FindCategoryNote(localCritics, id);
        }

        public RoleNote GetResponse(List<RoleEntity> actors, Guid id)
        {
            return FindRoleNote(actors, id);
        }

        public EvaluatedItem GetResponse(List<EvaluatedItem> localCritics, string noter, EvaluateElementType type)
        {
            return localCritics?.FirstOrDefault(a => a.Noter == noter && a.Type == type);
        }

        public EvaluatedItem FindCategoryNote(List<EvaluatedItem> localCritics, Guid id)
        {
            return localCritics?.FirstOrDefault(a => a.Id == id);
        }

        /// <summary>
        /// The role note may be under any actor of the cast.
        /// </summary>
        public RoleNote FindRoleNote(List<RoleEntity> actors, Guid id)
        {
            // Uses the shared flattening helper, so a null cast or an actor with null Notes is
            // skipped; if two actors hold a note with that Id, the first one wins.
            return EvaluatedItemsFinder.GetRoleNotes(actors).FirstOrDefault(a => a.Id == id);
        }
    }

    public interface IEvaluatedItemsFinder
    {
        List<EvaluatedItem> Find(List<EvaluatedItem> localCritics, string noter);
        List<RoleNote> Find(List<RoleEntity> actors, string noter);
    }

    /// <summary>
    /// All the notes of one member, never null.
    /// </summary>
    public class EvaluatedItemsFinder : IEvaluatedItemsFinder
    {
        public List<EvaluatedItem> Find(List<EvaluatedItem> localCritics, string noter)
        {
            // String == is ordinal, so the match is case-sensitive, and a null noter matches notes
            // whose Noter is null.
            return (localCritics ?? new List<EvaluatedItem>()).Where(a => a.Noter == noter).ToList();
        }

        public List<RoleNote> Find(List<RoleEntity> actors, string noter)
        {
            return GetRoleNotes(actors).Where(a => a.Noter == noter).ToList();
        }

        internal static IEnumerable<RoleNote> GetRoleNotes(List<RoleEntity> actors)
        {
            // SelectMany is lazy, so actors are read only when the caller enumerates;
            // FirstOrDefault and ToList do that at once.
            return (actors ?? new List<RoleEntity>()).SelectMany(a => a.Notes ?? new List<RoleNote>());
        }
    }

    public interface IEpisodeItemFinder
    {
        EvaluatedItem Find(UserConversations user, string seriesId, string seasonId, string episodeId, Guid categoryNoteId);
    }

    /// <summary>
    /// The member's own copy of a category note in their liked episode.
    /// </summary>
    public class EpisodeItemFinder : IEpisodeItemFinder
    {
        public EvaluatedItem Find(UserConversations user, string seriesId, string seasonId, string episodeId, Guid categoryNoteId)
        {
            // Each level is matched by the Id of its embedded Series, Season or Episode, guarded
            // with ?., so a member with no Series gives null at the first step.
            return user.Series?.Elements?.FirstOrDefault(a => a.Series?.Id == seriesId)
                ?.SeasonLikeds?.FirstOrDefault(a => a.Season?.Id == seasonId)
                ?.EpisodeLikeds?.FirstOrDefault(a => a.Episode?.Id == episodeId)
                ?.CategoryNotes?.FirstOrDefault(a => a.Id == categoryNoteId);
        }
    }

    public interface IMovieCategoryItemFinder
    {
        EvaluatedItem Find(UserConversations user, string movieId, Guid categoryNoteId);
    }

    /// <summary>
    /// The member's own copy of a category note in their liked movie.
    /// </summary>
    public class MovieCategoryItemFinder : IMovieCategoryItemFinder
    {
        public EvaluatedItem Find(UserConversations user, string movieId, Guid categoryNoteId)
        {
            return FindMovieLiked(user, movieId)?.CategoryNotes?.FirstOrDefault(a => a.Id == categoryNoteId);
        }

        /// <summary>
        /// Shared with MovieRoleItemFinder so that both pick the liked movie the same way, by the
        /// Id of its embedded Cinema.
        /// </summary>
        internal static MovieLiked FindMovieLiked(UserConversations user, string movieId)
        {
            return user.Movies?.Elements?.FirstOrDefault(a => a.Movie?.Id == movieId);
        }
    }

    public interface IMovieRoleItemFinder
    {
        RoleNote Find(UserConversations user, string movieId, Guid roleNoteId);
    }

    /// <summary>
    /// The member's own copy of a role note in their liked movie.
    /// </summary>
    public class MovieRoleItemFinder : IMovieRoleItemFinder
    {
        public RoleNote Find(UserConversations user, string movieId, Guid roleNoteId)
        {
            // Looks in the member's RoleNotes directly, not under an actor as in the shared cast
            // notes.
            return MovieCategoryItemFinder.FindMovieLiked(user, movieId)?.RoleNotes?.FirstOrDefault(a => a.Id == roleNoteId);
        }
    }
}
