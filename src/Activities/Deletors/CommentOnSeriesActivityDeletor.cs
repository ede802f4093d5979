/*
 * Removes a user's series-comment activity once the comment is gone from the series. Delete finds
 * the activity by id and throws on a wrong activity type or a missing series. Otherwise it checks
 * the series' own comment list.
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

  public class CommentOnSeriesActivityDeletor : ActivityDeletor, IUserActivityDeletor {
    public bool Delete(UserConversations user, string activityId) {
      if (user == null) throw new ArgumentNullException(nameof(user));

      var activity = user.Activities?.FirstOrDefault(a => a.Id == activityId);
      if (activity == null) return false;
      var commentOnSeriesActivity = activity as CommentOnSeriesData;

      if (commentOnSeriesActivity == null) throw new InvalidCastException("activity");

      var series = Container.Resolve<ISeriesProvider>().GetSeriesId(commentOnSeriesActivity.SeriesId);

      if (series == null) throw new SeriesNotExistException(commentOnSeriesActivity.SeriesId);

      // A found comment returns false and leaves the list unchanged; a null Comments list is
      // treated as empty.
      if (series.Comments?.FirstOrDefault(a => a.Id == commentOnSeriesActivity.CommentId) != null) return false;

      user.Activities.RemoveAll(a => a.Id == commentOnSeriesActivity.Id);

      return true;
    }
  }
}
