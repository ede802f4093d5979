/*
 * Removes a user's activity for a like on an episode once that like no longer exists. Delete finds
 * the activity by id and descends series, season and episode through the series provider, throwing
 * on any missing level. It then checks the episode's likes.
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

  public class LikeOnEpisodeActivityDeletor : ActivityDeletor, IUserActivityDeletor {
    public bool Delete(UserConversations user, string activityId) {
      if (user == null) throw new ArgumentNullException(nameof(user));

      var activity = user.Activities?.FirstOrDefault(a => a.Id == activityId);
      if (activity == null) return false;
      var likeOnEpisodeActivity = activity as LikeOnEpisodeData;

      if (likeOnEpisodeActivity == null) throw new InvalidCastException("activity");

      var series = Container.Resolve<ISeriesProvider>().GetSeriesId(likeOnEpisodeActivity.SeriesId);

      if (series == null) throw new SeriesNotExistException(likeOnEpisodeActivity.SeriesId);

      var season = series.Seasons?.FirstOrDefault(a => a.Id == likeOnEpisodeActivity.SeasonId);

      if (season == null) throw new SeasonNotExistException(likeOnEpisodeActivity.SeriesId, likeOnEpisodeActivity.SeasonId);

      var episode = season.Episodes?.FirstOrDefault(a => a.Id == likeOnEpisodeActivity.EpisodeId);

      // Example: series 7, season 2, episode 5 with no episode 5 in season 2 throws
      // EpisodeNotExistException and leaves the activities unchanged.
      if (episode == null) throw new EpisodeNotExistException(likeOnEpisodeActivity.SeriesId, likeOnEpisodeActivity.SeasonId, likeOnEpisodeActivity.EpisodeId);

      // Likes match by liker, not by id, so the activity stays while that liker has any like on
      // the episode.
      if (episode.Likes?.FirstOrDefault(a => a.Liker == likeOnEpisodeActivity.LikerId) != null) return false;

      user.Activities.RemoveAll(a => a.Id == likeOnEpisodeActivity.Id);

      return true;
    }
  }
}
