/*
 * Removes a user's activity for a comment on an episode critic once that comment or its critic is
 * gone. Delete finds the activity by id and walks series, season, episode and critic through the
 * series provider. It throws when the series, season or episode is missing.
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

  public class CommentOnCriticEpisodeActivityDeletor : ActivityDeletor, IUserActivityDeletor {
    public bool Delete(UserConversations user, string activityId) {
      if (user == null) throw new ArgumentNullException(nameof(user));

      var activity = user.Activities?.FirstOrDefault(a => a.Id == activityId);
      if (activity == null) return false;

      // A matching id on another activity type throws rather than returning false.
      if (!(activity is CommentOnCriticEpisodeData commentOnCriticEpisodeActivity)) throw new InvalidCastException("activity");

      var series = Container.Resolve<ISeriesProvider>().GetSeriesId(commentOnCriticEpisodeActivity.SeriesId);

      if (series == null) throw new SeriesNotExistException(commentOnCriticEpisodeActivity.SeriesId);

      var season = series.Seasons?.FirstOrDefault(a => a.Id == commentOnCriticEpisodeActivity.SeasonId);

      if (season == null) throw new SeasonNotExistException(commentOnCriticEpisodeActivity.SeriesId, commentOnCriticEpisodeActivity.SeasonId);

      var episode = season.Episodes?.FirstOrDefault(a => a.Id == commentOnCriticEpisodeActivity.EpisodeId);

      if (episode == null) throw new EpisodeNotExistException(commentOnCriticEpisodeActivity.SeriesId, commentOnCriticEpisodeActivity.SeasonId, commentOnCriticEpisodeActivity.EpisodeId);

      var critic = episode.Critics?.Find(a => a.Id == commentOnCriticEpisodeActivity.CriticId);

      // A removed critic takes its comments with it, so the activity is dropped without checking
      // comments.
      if (critic == null) {
          user.Activities.RemoveAll(a => a.Id == commentOnCriticEpisodeActivity.Id);
        return true;
      }

      // While the comment still exists, the activity stays and false reports that nothing was
      // removed.
      if (critic.Comments?.FirstOrDefault(a => a.Id == commentOnCriticEpisodeActivity.CommentId) != null) return false;

      user.Activities.RemoveAll(a => a.Id == commentOnCriticEpisodeActivity.Id);

      return true;
    }
  }
}
