/*
 * Describes a searchable entity and keeps one stored record per entity id. The factory creates new
 * records stamped with the current local time. The builder looks up the existing record by the
 * searchable's id and creates one when none is found. It then refreshes photo, pertinence and
 * description on records that have an Id, and passes the record to the updater.
 */
using System;
using System.Runtime.Serialization;
using Common.Providers.Searches;
using Common.SharedObject;
using Common.Updaters.Searches;
using Emiko.Service.Utilities;
using Unity;

namespace Common.Core.Search.Cache.Models
{
    [DataContract]
    public class SearchedEntity : Data
    {
        [DataMember]
        public string EntityId { get; set; }
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public SearchedEntityType Type { get; set; }
        [DataMember]
        public string Photo { get; set; }
        [DataMember]
        public int Pertinence { get; set; }
        [DataMember]
        public DateTime CreatedDate { get; set; }
        [DataMember]
        public string Description { get; set; }
    }

    public class SearchedEntityFactory : ISearchedEntityFactory
    {
        /// <summary>
        /// CreatedDate uses DateTime.Now, which is local time rather than UTC, and is set only when
        /// the record is created.
        /// </summary>
        public SearchedEntity Create(string entityId, string name, SearchedEntityType type, string photo, int pertinence, string description)
        {
            return new SearchedEntity
            {
                EntityId = entityId,
                Name = name,
                Type = type,
                Photo = photo,
                Pertinence = pertinence,
                Description = description,
                CreatedDate = DateTime.Now
            };
        }
    }

    public class SearchedEntityBuilder : ISearchedEntityBuilder
    {
        private readonly ISearchedEntityUpdater _entityUpdater;
        private readonly ISearchedEntityFactory _entityFactory;
        private readonly ISearchedEntityProvider _searchedEntityProvider;

        public SearchedEntityBuilder()
        {
            var container = Containers.UnityContainerCommon.GetContainer();
            _entityUpdater = container.Resolve<ISearchedEntityUpdater>();
            _entityFactory = container.Resolve<ISearchedEntityFactory>();
            _searchedEntityProvider = container.Resolve<ISearchedEntityProvider>();
        }

        /// <summary>
        /// A found record keeps its stored Name, Type and CreatedDate, because only Photo,
        /// Pertinence and Description are overwritten. GetId is called twice when the lookup
        /// misses: once for the lookup and once for the factory.
        /// </summary>
        public void Build(ISearcheable searcheable, SearchedEntityType type)
        {
            var entity = _searchedEntityProvider.GetSearchedEntityByEntityId(searcheable.GetId()) ?? _entityFactory.Create(searcheable.GetId(), searcheable.GetName(),
                             type, searcheable.GetPhoto(), searcheable.GetPertinence(), searcheable.GetDescription());
            // The refresh depends on entity.Id being non-empty, not on whether the lookup found a
            // record. For a record the factory just built, it rewrites the same three values read
            // from the same searchable.
            if (!entity.Id.IsNullOrEmpty())
            {
                entity.Photo = searcheable.GetPhoto();
                entity.Pertinence = searcheable.GetPertinence();
                entity.Description = searcheable.GetDescription();
            }

            _entityUpdater.Update(entity);
        }
    }
}
