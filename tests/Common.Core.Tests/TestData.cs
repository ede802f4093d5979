using System;
using System.Collections.Generic;
using Common.Containers;
using Common.SharedObject;
using Common.SharedObject.ESeries;
using Common.Stubs;
using NLog;
using Unity;
using Unity.Resolution;

namespace Common.Core.Tests
{
    /// <summary>
    /// The store registered once in the shared container, and the documents the tests seed in it.
    /// Every seeded id is new, so the tests do not share documents.
    /// </summary>
    public static class TestData
    {
        private static readonly Lazy<DocumentStore> LazyStore = new Lazy<DocumentStore>(DocumentStore.Register);

        public static DocumentStore Store => LazyStore.Value;

        /// <summary>
        /// Resolves from the shared container as the program does, with a logger that writes nothing.
        /// </summary>
        public static T Resolve<T>() => UnityContainerCommon.GetContainer().Resolve<T>(new ParameterOverride("logger", LogManager.CreateNullLogger()));

        public static string NewId() => Guid.NewGuid().ToString("N");

        /// <summary>
        /// A series, its season and its episode, each with comment "c1", a like of "liker" and a
        /// review whose comment is "c1".
        /// </summary>
        public static Series SeedSeries(Guid criticId)
        {
            var episode = new Episode { Id = NewId(), Position = 3, Comments = Comments(), Likes = Likes(), Critics = Critics(criticId) };
            var season = new Season { Id = NewId(), Position = 2, Comments = Comments(), Likes = Likes(), Critics = Critics(criticId), Episodes = new List<Episode> { episode } };
            var series = new Series { Id = NewId(), Name = "Dark", Comments = Comments(), Likes = Likes(), Critics = Critics(criticId), Seasons = new List<Season> { season } };
            Store.Save(series);
            return series;
        }

        private static List<Comment> Comments() => new List<Comment> { new Comment { Id = "c1" } };

        private static List<Like> Likes() => new List<Like> { new Like { Liker = "liker" } };

        private static List<Critic> Critics(Guid id) => new List<Critic> { new Critic { Id = id, Noter = "critic", Note = 4, Comments = Comments() } };
    }
}
