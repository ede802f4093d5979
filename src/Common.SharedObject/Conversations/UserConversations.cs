/*
 * Describes a member's stored document and the nested lists holding their own copies of notes:
 * liked movies at one level, and liked series down through seasons to episodes. No list is
 * initialized here, so a new object has them all null; the finders and GlobalNoteProvider read a
 * null list as a miss or as empty.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using Common.Core.Users.UserRankings;
using Common.Datas.CollectionFactories.Activities;
using Common.SharedObject.Cinemas;
using Common.SharedObject.ESeries;
using Common.SharedObject.PersonBases;

namespace Common.SharedObject.Conversations
{
    /// <summary>
    /// A member's document: their feed, the movies and series they noted, and their rankings.
    /// </summary>
    [DataContract]
    public class UserConversations : Data
    {
        [DataMember]
        public List<ActivityData> Activities { get; set; }
        /// <summary>
        /// Wrapped in LikedElements rather than held as a bare list, so reaching a movie takes two
        /// null checks: Movies, then Elements.
        /// </summary>
        [DataMember]
        public LikedElements<MovieLiked> Movies { get; set; }
        [DataMember]
        public LikedElements<SeriesLiked> Series { get; set; }
        [DataMember]
        public List<UserRanking> Rankings { get; set; }
    }

    [DataContract]
    public class LikedElements<T>
    {
        [DataMember]
        public List<T> Elements { get; set; }
    }

    /// <summary>
    /// A member's own copies of their notes on one movie.
    /// </summary>
    [DataContract]
    public class MovieLiked
    {
        /// <summary>
        /// The finders pick a liked movie by this object's Id.
        /// </summary>
        [DataMember]
        public Cinema Movie { get; set; }
        [DataMember]
        public List<EvaluatedItem> CategoryNotes { get; set; }
        [DataMember]
        public List<RoleNote> RoleNotes { get; set; }
    }

    [DataContract]
    public class SeriesLiked
    {
        [DataMember]
        public Series Series { get; set; }
        [DataMember]
        public List<SeasonLiked> SeasonLikeds { get; set; }
    }

    [DataContract]
    public class SeasonLiked
    {
        [DataMember]
        public Season Season { get; set; }
        [DataMember]
        public List<EpisodeLiked> EpisodeLikeds { get; set; }
    }

    [DataContract]
    public class EpisodeLiked
    {
        [DataMember]
        public Episode Episode { get; set; }
        [DataMember]
        public List<EvaluatedItem> CategoryNotes { get; set; }
    }
}
