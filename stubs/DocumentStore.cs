// Stand-in for the site's database, which cannot be had here: one small in-memory document store
// that serves every Common.Providers and Common.Updaters interface. Each document is kept as
// serialized text and every read hands out a fresh copy, so a change that no updater saves is lost.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using Common.Containers;
using Common.Core.Search.Cache.Models;
using Common.Core.Users.UserPosts.Models;
using Common.Providers._Series;
using Common.Providers.Movies;
using Common.Providers.Searches;
using Common.Providers.Users;
using Common.SharedObject;
using Common.SharedObject.Cinemas;
using Common.SharedObject.Conversations;
using Common.SharedObject.ESeries;
using Common.Updaters._Series;
using Common.Updaters.Movies;
using Common.Updaters.Searches;
using Common.Updaters.Users;
using Unity;

namespace Common.Stubs
{
    public class DocumentStore : IUserProvider, IUserPostsProvider, IMoviesProvider, ISeriesProvider, ISearchedEntityProvider,
        IUserUpdater, IMovieUpdater, ISeriesUpdater, ISearchedEntityUpdater
    {
        private static readonly Type[] KnownTypes = typeof(Data).Assembly.GetTypes()
            .Where(a => a.IsDefined(typeof(DataContractAttribute), false) && !a.IsGenericTypeDefinition).ToArray();

        private readonly ConcurrentDictionary<string, string> _documents = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// Registers a new store in the shared container for every interface it serves.
        /// </summary>
        public static DocumentStore Register()
        {
            var store = new DocumentStore();
            var container = UnityContainerCommon.GetContainer();
            container.RegisterInstance<IUserProvider>(store);
            container.RegisterInstance<IUserPostsProvider>(store);
            container.RegisterInstance<IMoviesProvider>(store);
            container.RegisterInstance<ISeriesProvider>(store);
            container.RegisterInstance<ISearchedEntityProvider>(store);
            container.RegisterInstance<IUserUpdater>(store);
            container.RegisterInstance<IMovieUpdater>(EntityUpdaterType.Normal.ToString(), store);
            container.RegisterInstance<ISeriesUpdater>(EntityUpdaterType.Normal.ToString(), store);
            container.RegisterInstance<ISearchedEntityUpdater>(store);
            return store;
        }

        public void Save<T>(T document) where T : Data
        {
            using (var writer = new StringWriter())
            {
                using (var xml = System.Xml.XmlWriter.Create(writer))
                {
                    new DataContractSerializer(typeof(T), KnownTypes).WriteObject(xml, document);
                }
                _documents[Key<T>(document.Id)] = writer.ToString();
            }
        }

        public T Read<T>(string id) where T : Data
        {
            return _documents.TryGetValue(Key<T>(id), out var text) ? Deserialize<T>(text) : null;
        }

        public UserConversations GetUserByIdentifier(string id) => Read<UserConversations>(id);

        public UserPost GetUserPost(string postId) => Read<UserPost>(postId);

        public Cinema GetMovieById(string id) => Read<Cinema>(id);

        public Series GetSeriesId(string id) => Read<Series>(id);

        public SearchedEntity GetSearchedEntityByEntityId(string entityId)
        {
            return _documents.Where(a => a.Key.StartsWith(Key<SearchedEntity>(string.Empty)))
                .Select(a => Deserialize<SearchedEntity>(a.Value))
                .FirstOrDefault(a => a.EntityId == entityId);
        }

        public void UpdateUser(UserConversations user) => Save(user);

        public void Update(Cinema movie) => Save(movie);

        public void Update(Series series) => Save(series);

        public void Update(SearchedEntity entity)
        {
            if (string.IsNullOrEmpty(entity.Id))
                entity.Id = Guid.NewGuid().ToString();
            Save(entity);
        }

        private static string Key<T>(string id) => $"{typeof(T).Name}/{id}";

        private static T Deserialize<T>(string text)
        {
            using (var reader = System.Xml.XmlReader.Create(new StringReader(text)))
            {
                return (T) new DataContractSerializer(typeof(T), KnownTypes).ReadObject(reader);
            }
        }
    }
}
