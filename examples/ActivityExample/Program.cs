/*
 * Seeds a store with one series holding a single comment and a member whose feed has two
 * comment-on-series activities. It then asks the comment-on-series deletor to delete each
 * activity, prints its answers, saves the member and prints the feed read back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Core.Activities.Deletors;
using Common.Datas.CollectionFactories.Activities;
using Common.SharedObject;
using Common.SharedObject.Conversations;
using Common.SharedObject.ESeries;
using Common.Stubs;

namespace ActivityExample
{
    /// <summary>
    /// Removes the stale comment activity of a member's feed and keeps the live one.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var store = DocumentStore.Register();
            store.Save(new Series { Id = "series-1", Name = "Dark", Comments = new List<Comment> { new Comment { Id = "comment-live" } } });
            // Both activities name series-1, but only activity-live points at a comment that the
            // series holds; activity-stale points at comment-gone.
            store.Save(new UserConversations
            {
                Id = "user-1",
                Activities = new List<ActivityData>
                {
                    new CommentOnSeriesData { Id = "activity-stale", SeriesId = "series-1", CommentId = "comment-gone" },
                    new CommentOnSeriesData { Id = "activity-live", SeriesId = "series-1", CommentId = "comment-live" }
                }
            });

            var user = store.GetUserByIdentifier("user-1");
            var deletor = new CommentOnSeriesActivityDeletor();
            Console.WriteLine($"activity-stale removed: {deletor.Delete(user, "activity-stale")}");
            Console.WriteLine($"activity-live removed: {deletor.Delete(user, "activity-live")}");
            // Delete is handed the loaded user object, so that object is saved here before the
            // feed is read back from the store.
            store.UpdateUser(user);

            var feed = store.GetUserByIdentifier("user-1").Activities;
            Console.WriteLine($"feed holds {feed.Count} activity: {string.Join(", ", feed.Select(a => a.Id))}");
        }
    }
}
