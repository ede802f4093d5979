/*
 * Removes a user's season-comment activity when its comment is no longer present on the season.
 * Delete finds the activity by id and resolves the series through the provider from the inherited
 * Container. It then finds the season and throws if either is missing instead of removing
 * anything.
 */
namespace Common.Core.Activities.Deletors {
  using System;
  using System.Linq;

  using Common.Datas.CollectionFactories.Activities;
  using Common.Providers._Series;
  using Common.SharedObject;
  using Common.SharedObject.Conversations;

  using Emiko.Service.Utilities.Exceptions;

  using Unity;

  public class CommentOnSeasonActivityDeletor : ActivityDeletor, IUserActivityDeletor {
    public bool Delete(UserConversations user, string activityId) {
      if (user == null) throw new ArgumentNullException(nameof(user));

      var activity = user.Activities?.FirstOrDefault(a => a.Id == activityId);
      if (activity == null) return false;
      var commentOnSeasonActivity = activity as CommentOnSeasonData;

      if (commentOnSeasonActivity == null) throw new InvalidCastException("activity");

      var series = Container.Resolve<ISeriesProvider>().GetSeriesId(commentOnSeasonActivity.SeriesId);

      if (series == null) throw new SeriesNotExistException(commentOnSeasonActivity.SeriesId);

      var season = series.Seasons?.FirstOrDefault(a => a.Id == commentOnSeasonActivity.SeasonId);

      if (season == null) throw new SeasonNotExistException(commentOnSeasonActivity.SeriesId, commentOnSeasonActivity.SeasonId);

      // Example: an activity with CommentId "c1" on a season whose comments still hold "c1"
      // returns false and is kept; once "c1" is gone, the activity is removed and true is
      // returned.
      if (season.Comments?.FirstOrDefault(a => a.Id == commentOnSeasonActivity.CommentId) != null) return false;

      user.Activities.RemoveAll(a => a.Id == commentOnSeasonActivity.Id);

      return true;
    }
  }
}
