using Common.Core.Search.Cache.Models;
using Common.SharedObject.Cinemas;
using Common.SharedObject.Conversations;
using Common.SharedObject.ESeries;

namespace Common.Updaters.Users
{
    public interface IUserUpdater
    {
        void UpdateUser(UserConversations user);
    }
}

namespace Common.Updaters.Movies
{
    /// <summary>
    /// Resolved by the name of an EntityUpdaterType.
    /// </summary>
    public interface IMovieUpdater
    {
        void Update(Cinema movie);
    }
}

namespace Common.Updaters._Series
{
    /// <summary>
    /// Resolved by the name of an EntityUpdaterType.
    /// </summary>
    public interface ISeriesUpdater
    {
        void Update(Series series);
    }
}

namespace Common.Updaters.Searches
{
    /// <summary>
    /// Saves the entity; a new one is given an Id.
    /// </summary>
    public interface ISearchedEntityUpdater
    {
        void Update(SearchedEntity entity);
    }
}
