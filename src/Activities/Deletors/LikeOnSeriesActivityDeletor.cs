/*
 * Removes a user's series-like activity once the series no longer holds a like from the activity's
 * liker. Delete finds the activity by id and throws on a wrong type or unknown series. It returns
 * false when the activity is absent or the like remains.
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

  public class LikeOnSeriesActivityDeletor : ActivityDeletor, IUserActivityDeletor {
    public bool Delete(UserConversations user, string activityId) {
      if (user == null) throw new ArgumentNullException(nameof(user));

      var activity = user.Activities?.FirstOrDefault(a => a.Id == activityId);
      if (activity == null) return false;
      var likeOnSeriesActivity = activity as LikeOnSeriesData;

      if (likeOnSeriesActivity == null) throw new InvalidCastException("activity");

      var series = Container.Resolve<ISeriesProvider>().GetSeriesId(likeOnSeriesActivity.SeriesId);

      if (series == null) throw new SeriesNotExistException(likeOnSeriesActivity.SeriesId);

      if (series.Likes?.FirstOrDefault(a => a.Liker == likeOnSeriesActivity.LikerId) != null) return false;

      // Removal uses the activity's own id, so duplicates sharing it go too.
      user.Activities.RemoveAll(a => a.Id == likeOnSeriesActivity.Id);

      return true;
    }
  }
}
