/*
 * Removes a user's episode-comment activity once that comment is gone from the series data. Delete
 * finds the activity by id and descends series, season and episode by the ids stored on it. It
 * throws if any of these is missing.
 */
namespace Common.Core.Activities.Deletors {
  using System;
  using System.Linq;

  using Common.Datas;
  using Common.Datas.CollectionFactories.Activities;
  using Common.Providers._Series;
  using Common.SharedObject;
  using Common.SharedObject.Conversations;

  using Emiko.Service.Utilities.Exceptions;

  using Unity;

  public class CommentOnEpisodeActivityDeletor : ActivityDeletor, IUserActivityDeletor {
    public bool Delete(UserConversations user, string activityId) {
      if (user == null) throw new ArgumentNullException(nameof(user));

      var activity = user.Activities?.FirstOrDefault(a => a.Id == activityId);
      // A null Activities list also lands here, because the null-conditional lookup yields null.
      if (activity == null) return false;
      var commentOnEpisodeActivity = activity as CommentOnEpisodeData;

      if (commentOnEpisodeActivity == null) throw new InvalidCastException("activity");

      var series = Container.Resolve<ISeriesProvider>().GetSeriesId(commentOnEpisodeActivity.SeriesId);

      if (series == null) throw new SeriesNotExistException(commentOnEpisodeActivity.SeriesId);

      var season = series.Seasons?.FirstOrDefault(a => a.Id == commentOnEpisodeActivity.SeasonId);

      if (season == null) throw new SeasonNotExistException(commentOnEpisodeActivity.SeriesId, commentOnEpisodeActivity.SeasonId);

      var episode = season.Episodes?.FirstOrDefault(a => a.Id == commentOnEpisodeActivity.EpisodeId);

      if (episode == null) throw new EpisodeNotExistException(commentOnEpisodeActivity.SeriesId, commentOnEpisodeActivity.SeasonId, commentOnEpisodeActivity.EpisodeId);

      // Returns false while the comment exists; a null Comments list counts as no comments, so the
      // activity is removed.
      if (episode.Comments?.FirstOrDefault(a => a.Id == commentOnEpisodeActivity.CommentId) != null) return false;

      // RemoveAll drops every activity carrying this id, not only the one found above.
      user.Activities.RemoveAll(a => a.Id == commentOnEpisodeActivity.Id);

      return true;
    }
  }
}
