/*
 * Defines the entries of a member's Activities list: a base with an Id, plus seven kinds. The
 * kinds cover comments on a series, season, episode or an episode's review, and likes on a series,
 * season or episode. Each kind's fields name the path to its target, from series down to episode,
 * plus the comment, review or liker concerned.
 */
using System;
using System.Runtime.Serialization;

namespace Common.Datas.CollectionFactories.Activities
{
    /// <summary>
    /// One entry of a member's feed. Each kind stands alone, so a deletor's cast refuses the
    /// other kinds.
    /// </summary>
    [DataContract]
    public class ActivityData
    {
        /// <summary>
        /// The deletor is handed this id to pick the entry out of the feed, as the example program
        /// does with activity-stale.
        /// </summary>
        [DataMember]
        public string Id { get; set; }
    }

    [DataContract]
    public class CommentOnCriticEpisodeData : ActivityData
    {
        [DataMember]
        public string SeriesId { get; set; }
        [DataMember]
        public string SeasonId { get; set; }
        [DataMember]
        public string EpisodeId { get; set; }
        /// <summary>
        /// A Guid rather than a string, the same type as the Id a Critic has from EvaluatedItem.
        /// </summary>
        [DataMember]
        public Guid CriticId { get; set; }
        [DataMember]
        public string CommentId { get; set; }
    }

    [DataContract]
    public class CommentOnEpisodeData : ActivityData
    {
        [DataMember]
        public string SeriesId { get; set; }
        [DataMember]
        public string SeasonId { get; set; }
        [DataMember]
        public string EpisodeId { get; set; }
        [DataMember]
        public string CommentId { get; set; }
    }

    [DataContract]
    public class CommentOnSeasonData : ActivityData
    {
        [DataMember]
        public string SeriesId { get; set; }
        [DataMember]
        public string SeasonId { get; set; }
        [DataMember]
        public string CommentId { get; set; }
    }

    [DataContract]
    public class CommentOnSeriesData : ActivityData
    {
        [DataMember]
        public string SeriesId { get; set; }
        [DataMember]
        public string CommentId { get; set; }
    }

    [DataContract]
    public class LikeOnEpisodeData : ActivityData
    {
        [DataMember]
        public string SeriesId { get; set; }
        [DataMember]
        public string SeasonId { get; set; }
        [DataMember]
        public string EpisodeId { get; set; }
        [DataMember]
        public string LikerId { get; set; }
    }

    [DataContract]
    public class LikeOnSeasonData : ActivityData
    {
        [DataMember]
        public string SeriesId { get; set; }
        [DataMember]
        public string SeasonId { get; set; }
        [DataMember]
        public string LikerId { get; set; }
    }

    [DataContract]
    public class LikeOnSeriesData : ActivityData
    {
        [DataMember]
        public string SeriesId { get; set; }
        [DataMember]
        public string LikerId { get; set; }
    }
}
