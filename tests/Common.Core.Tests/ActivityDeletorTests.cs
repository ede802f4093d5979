/*
 * Checks the user activity deletors. The tests expect each deletor to drop the activities of its
 * own kind whose comment, liker or review is gone, and to leave the others in the member's list.
 * Kind pairs a deletor with an activity built against a seeded series. Each test puts such
 * activities into a UserConversations and calls Delete with an activity id. The series is read at
 * Seasons[0].Episodes[0], so the seeded series needs at least one season holding one episode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Core.Activities.Deletors;
using Common.Datas.CollectionFactories.Activities;
using Common.SharedObject.Conversations;
using Common.SharedObject.ESeries;
using Emiko.Service.Utilities.Exceptions;
using Xunit;
using static Common.Core.Tests.TestData;

namespace Common.Core.Tests
{
    public class ActivityDeletorTests
    {
        /// <summary>
        /// One critic id shared by every test. SeedSeries receives it, and Kind falls back to it,
        /// so a critic-episode activity points at the seeded critic unless a test passes another
        /// id.
        /// </summary>
        private static readonly Guid CriticId = Guid.NewGuid();

        /// <summary>
        /// Feeds the theory with all seven kind names, one per case, each wrapped in the object[]
        /// that MemberData needs.
        /// </summary>
        public static IEnumerable<object[]> Kinds() => new[]
        {
            "CommentOnSeries", "CommentOnSeason", "CommentOnEpisode", "CommentOnCriticEpisode", "LikeOnSeries", "LikeOnSeason", "LikeOnEpisode"
        }.Select(a => new object[] { a });

        /// <summary>
        /// The deletor of a kind and an activity of that kind on the series pointing at target, a
        /// comment id or a liker.
        /// </summary>
        private static (IUserActivityDeletor, ActivityData) Kind(string kind, Series series, string target, Guid? criticId = null)
        {
            var season = series.Seasons[0].Id;
            var episode = series.Seasons[0].Episodes[0].Id;
            // Each case sets only the ids its kind carries. The default branch builds a like on an
            // episode, so an unrecognised name lands there too.
            switch (kind)
            {
                case "CommentOnSeries": return (new CommentOnSeriesActivityDeletor(), new CommentOnSeriesData { Id = NewId(), SeriesId = series.Id, CommentId = target });
                case "CommentOnSeason": return (new CommentOnSeasonActivityDeletor(), new CommentOnSeasonData { Id = NewId(), SeriesId = series.Id, SeasonId = season, CommentId = target });
                case "CommentOnEpisode": return (new CommentOnEpisodeActivityDeletor(), new CommentOnEpisodeData { Id = NewId(), SeriesId = series.Id, SeasonId = season, EpisodeId = episode, CommentId = target });
                // A null criticId means the shared CriticId.
                case "CommentOnCriticEpisode": return (new CommentOnCriticEpisodeActivityDeletor(), new CommentOnCriticEpisodeData { Id = NewId(), SeriesId = series.Id, SeasonId = season, EpisodeId = episode, CriticId = criticId ?? CriticId, CommentId = target });
                case "LikeOnSeries": return (new LikeOnSeriesActivityDeletor(), new LikeOnSeriesData { Id = NewId(), SeriesId = series.Id, LikerId = target });
                case "LikeOnSeason": return (new LikeOnSeasonActivityDeletor(), new LikeOnSeasonData { Id = NewId(), SeriesId = series.Id, SeasonId = season, LikerId = target });
                default: return (new LikeOnEpisodeActivityDeletor(), new LikeOnEpisodeData { Id = NewId(), SeriesId = series.Id, SeasonId = season, EpisodeId = episode, LikerId = target });
            }
        }

        /// <summary>
        /// Picks a target the tests treat as still present: a liker name for likes, a comment id
        /// for comments.
        /// </summary>
        private static string LiveTarget(string kind) => kind.StartsWith("Like") ? "liker" : "c1";

        [Theory]
        [MemberData(nameof(Kinds))]
        public void Delete_RemovesTheStaleActivityAndKeepsTheLiveOne(string kind)
        {
            var series = SeedSeries(CriticId);
            var (deletor, stale) = Kind(kind, series, "gone");
            var (_, live) = Kind(kind, series, LiveTarget(kind));
            // The stale activity is listed twice, so the final check also shows that one Delete
            // removes every entry with that id.
            var user = new UserConversations { Id = NewId(), Activities = new List<ActivityData> { stale, live, stale } };

            // True means something was removed. The live activity yields false and stays in the
            // list.
            Assert.True(deletor.Delete(user, stale.Id));
            Assert.False(deletor.Delete(user, live.Id));
            Assert.Equal(new[] { live.Id }, user.Activities.Select(a => a.Id));
        }

        [Fact]
        public void Delete_OfAReviewThatIsGone_RemovesItsCommentActivity()
        {
            // A new critic id points the activity at a review absent from the series. The activity
            // is removed even though its comment id is one treated as live.
            var (deletor, activity) = Kind("CommentOnCriticEpisode", SeedSeries(CriticId), "c1", Guid.NewGuid());
            var user = new UserConversations { Activities = new List<ActivityData> { activity } };

            Assert.True(deletor.Delete(user, activity.Id));
            Assert.Empty(user.Activities);
        }

        [Fact]
        public void Delete_OfAnUnknownIdOrAnotherKind()
        {
            var series = SeedSeries(CriticId);
            var (deletor, activity) = Kind("CommentOnEpisode", series, "gone");
            var (_, other) = Kind("CommentOnSeason", series, "gone");
            var user = new UserConversations { Activities = new List<ActivityData> { activity, other } };

            // An unknown id and a member with no activities both give false without throwing.
            Assert.False(deletor.Delete(user, "unknown"));
            Assert.False(deletor.Delete(new UserConversations(), activity.Id));
            // An id whose activity is of another kind makes the deletor throw
            // InvalidCastException. The count check below shows that none of these calls touched
            // the list.
            Assert.Throws<InvalidCastException>(() => deletor.Delete(user, other.Id));
            Assert.Throws<ArgumentNullException>(() => deletor.Delete(null, activity.Id));
            Assert.Equal(2, user.Activities.Count);
        }

        [Theory]
        [InlineData("CommentOnSeries", "series", typeof(SeriesNotExistException))]
        [InlineData("CommentOnCriticEpisode", "series", typeof(SeriesNotExistException))]
        [InlineData("LikeOnSeason", "season", typeof(SeasonNotExistException))]
        [InlineData("CommentOnEpisode", "episode", typeof(EpisodeNotExistException))]
        public void Delete_WithAMissingSeriesSeasonOrEpisode_Throws(string kind, string missing, Type exception)
        {
            var series = SeedSeries(CriticId);
            // Only the id named by missing is changed, after seeding. Kind then reads the changed
            // id, so the activity carries an id the test expects to be unknown.
            if (missing == "series") series.Id = NewId();
            if (missing == "season") series.Seasons[0].Id = NewId();
            if (missing == "episode") series.Seasons[0].Episodes[0].Id = NewId();
            var (deletor, activity) = Kind(kind, series, "gone");
            var user = new UserConversations { Activities = new List<ActivityData> { activity } };

            // For the critic-episode case, the series error is expected and not a critic one.
            Assert.Throws(exception, () => deletor.Delete(user, activity.Id));
        }
    }
}
