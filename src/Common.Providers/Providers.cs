/*
 * Declares the read side of data access, only as interfaces: look up a member, a member's post, a
 * movie, a series or a search-cache entry. Each method takes one id and returns the stored object.
 */
using Common.Core.Search.Cache.Models;
using Common.Core.Users.UserPosts.Models;
using Common.SharedObject.Cinemas;
using Common.SharedObject.Conversations;
using Common.SharedObject.ESeries;

namespace Common.Providers.Users
{
    public interface IUserProvider
    {
        UserConversations GetUserByIdentifier(string id);
    }

    public interface IUserPostsProvider
    {
        UserPost GetUserPost(string postId);
    }
}

namespace Common.Providers.Movies
{
    public interface IMoviesProvider
    {
        Cinema GetMovieById(string id);
    }
}

namespace Common.Providers._Series
{
    public interface ISeriesProvider
    {
        Series GetSeriesId(string id);
    }
}

namespace Common.Providers.Searches
{
    public interface ISearchedEntityProvider
    {
        SearchedEntity GetSearchedEntityByEntityId(string entityId);
    }
}
