/*
 * Makes slim copies of series, seasons, episodes and members: each reducer builds a new object
 * with only a few scalar fields and leaves out every list, such as comments, likes, critics,
 * seasons, cast or activities. The four interfaces are registered in the shared container, so
 * callers resolve them there.
 */
using Common.SharedObject.Conversations;
using Common.SharedObject.ESeries;

namespace Common.Core.Activities.Reducers
{
    public interface ISeriesDataReducer
    {
        Series GetSeries(Series series);
    }

    public interface ISeasonDataReducer
    {
        Season GetSeason(Season season);
    }

    public interface IEpisodeDataReducer
    {
        Episode GetEpisode(Episode episode);
    }

    public interface IUserDataReducer
    {
        UserConversations GetUser(UserConversations user);
    }

    /// <summary>
    /// Each reducer gives a copy with the scalar fields only, without the lists; null gives null.
    /// </summary>
    public class SeriesDataReducer : ISeriesDataReducer
    {
        public Series GetSeries(Series series)
        {
            return series == null ? null : new Series { Id = series.Id, Name = series.Name, Image = series.Image };
        }
    }

    public class SeasonDataReducer : ISeasonDataReducer
    {
        public Season GetSeason(Season season)
        {
            return season == null ? null : new Season { Id = season.Id, Position = season.Position, Photo = season.Photo };
        }
    }

    public class EpisodeDataReducer : IEpisodeDataReducer
    {
        public Episode GetEpisode(Episode episode)
        {
            return episode == null ? null : new Episode { Id = episode.Id, Position = episode.Position, Synopsis = episode.Synopsis };
        }
    }

    public class UserDataReducer : IUserDataReducer
    {
        public UserConversations GetUser(UserConversations user)
        {
            // Only the Id is carried over, so the copy has no feed, liked movies or series, and no
            // rankings.
            return user == null ? null : new UserConversations { Id = user.Id };
        }
    }
}
