/*
 * Removes a user's season-like activity once the liker no longer has a like on that season. Delete
 * finds the activity by id and looks up series and season through the series provider. It throws
 * if the activity has another type or either lookup fails.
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

  public class LikeOnSeasonActivityDeletor : ActivityDeletor, IUserActivityDeletor {
    public bool Delete(UserConversations user, string activityId) {
      if (user == null) throw new ArgumentNullException(nameof(user));

      var activity = user.Activities?.FirstOrDefault(a => a.Id == activityId);
      if (activity == null) return false;
      var likeOnSeasonActivity = activity as LikeOnSeasonData;

      if (likeOnSeasonActivity == null) throw new InvalidCastException("activity");

      var series = Container.Resolve<ISeriesProvider>().GetSeriesId(likeOnSeasonActivity.SeriesId);

      if (series == null) throw new SeriesNotExistException(likeOnSeasonActivity.SeriesId);

      var season = series.Seasons?.FirstOrDefault(a => a.Id == likeOnSeasonActivity.SeasonId);

      if (season == null) throw new SeasonNotExistException(likeOnSeasonActivity.SeriesId, likeOnSeasonActivity.SeasonId);

      // Returns false while a like by the same liker exists; otherwise every activity with this id
      // is removed below.
      if (season.Likes?.FirstOrDefault(a => a.Liker == likeOnSeasonActivity.LikerId) != null) return false;

      user.Activities.RemoveAll(a => a.Id == likeOnSeasonActivity.Id);

      return true;
    }
  }
}
