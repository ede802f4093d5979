/*
 * Checks three pieces of search and ranking code through their public behaviour. The builder test
 * resolves from the shared container, builds twice for one id and reads the stored entity back
 * from the TestData store after each call. The category loader tests write a JSON file into the
 * folder that TestServers serves, so one file is read both by path and through the public files
 * address. The title tests give each ranking subclass to the provider and compare the exact text.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using Common.Containers;
using Common.Core.Files.Recorders;
using Common.Core.Note;
using Common.Core.Search.Cache.Models;
using Common.Core.Users.UserRankings;
using Common.SharedObject;
using Common.SharedObject.Persons;
using Emiko.Service.Utilities.Resources;
using Unity;
using Xunit;
using static Common.Core.Tests.TestData;

namespace Common.Core.Tests
{
    public class SearchCategoryAndTitleTests
    {
        private class Searcheable : ISearcheable
        {
            public string Id, Name, Photo, Description;
            public int Pertinence;
            public string GetId() => Id;
            public string GetName() => Name;
            public string GetPhoto() => Photo;
            public int GetPertinence() => Pertinence;
            public string GetDescription() => Description;
        }

        [Fact]
        public void Build_StoresANewEntityThenRefreshesIt()
        {
            // Reading Store runs DocumentStore.Register once, so the store is in the shared
            // container before the builder is resolved from it.
            _ = Store;
            var builder = UnityContainerCommon.GetContainer().Resolve<ISearchedEntityBuilder>();
            var searcheable = new Searcheable { Id = NewId(), Name = "Dark", Photo = "a.png", Pertinence = 1, Description = "first" };

            builder.Build(searcheable, SearchedEntityType.Series);
            var first = Store.GetSearchedEntityByEntityId(searcheable.Id);
            // The second build reuses the id with other values. The asserts expect the stored
            // entity to keep its Id, name and type from the first build, while photo, pertinence
            // and description take the new values "b.png", 7 and "second".
            builder.Build(new Searcheable { Id = searcheable.Id, Name = "Other", Photo = "b.png", Pertinence = 7, Description = "second" }, SearchedEntityType.Movie);
            var second = Store.GetSearchedEntityByEntityId(searcheable.Id);

            Assert.False(string.IsNullOrEmpty(first.Id));
            Assert.Equal(("Dark", SearchedEntityType.Series, "a.png", 1, "first"), (first.Name, first.Type, first.Photo, first.Pertinence, first.Description));
            Assert.Equal((first.Id, "Dark", SearchedEntityType.Series, "b.png", 7, "second"), (second.Id, second.Name, second.Type, second.Photo, second.Pertinence, second.Description));
        }

        [Fact]
        public void CategoryCollectionLoader_ReadsAFileOrAnAddress()
        {
            // The files server must be listening before the address-based loader is built, because
            // images-public-location is served by that server over FtpFolder.
            TestServers.Start();
            // A fresh file name keeps this test's categories apart from other files in the shared
            // folder.
            var name = $"{NewId()}.json";
            File.WriteAllText(Path.Combine(TestServers.FtpFolder, name),
                "{\"Categories\":[{\"Category\":{\"Name\":\"Scenario\",\"Image\":\"scenario.png\"}},{\"Category\":{\"Name\":\"Actor\",\"Image\":\"actor.png\"}}]}");

            var fromFile = new CategoryCollectionLoader(Path.Combine(TestServers.FtpFolder, name));
            var fromAddress = new CategoryCollectionLoader($"{ConfigurationManager.AppSettings["images-public-location"]}/{name}");

            // The label " Best ACTOR award " differs in case and has extra words, yet it is
            // expected to map to the Actor category, with the image path prefixed by
            // ImagesResources.MovieCategories. A label that matches no category, as "music" below,
            // gets ImagesResources.DefaultAward.
            Assert.Equal($"{ImagesResources.MovieCategories}actor.png", fromFile.GetImage(" Best ACTOR award "));
            Assert.Equal($"{ImagesResources.MovieCategories}scenario.png", fromAddress.GetImage("scenario"));
            Assert.Equal(ImagesResources.DefaultAward, fromAddress.GetImage("music"));
        }

        [Fact]
        public void CategoryCollectionLoader_RefusesAnEmptyPathAMissingFileAndEmptyContent()
        {
            // GetTempFileName creates a zero-byte file, so the third case reaches empty content
            // rather than a missing file.
            var empty = Path.GetTempFileName();

            Assert.Throws<ArgumentNullException>(() => new CategoryCollectionLoader(""));
            // A new id makes sure the path does not exist.
            Assert.Throws<FileNotFoundException>(() => new CategoryCollectionLoader($"/tmp/{NewId()}.json"));
            Assert.Throws<ArgumentNullException>(() => new CategoryCollectionLoader(empty));
        }

        private static readonly Person Actor = new Person { Name = "Ana" };

        /// <summary>
        /// Each row pairs one ranking, with only the fields its title uses, with the exact French
        /// title expected for it. The person "Ana" serves as both actor and director.
        /// </summary>
        public static IEnumerable<object[]> Titles() => new[]
        {
            new object[] { new UserRanking { Type = UserRankingType.Movies }, "classement des films" },
            new object[] { new UserSeriesByActorRanking { Type = UserRankingType.SeriesByActor, Actor = Actor }, "classement des séries de l'acteur Ana" },
            new object[] { new UserSeriesByTagRanking { Type = UserRankingType.SeriesByTag, Tag = "noir" }, "classement des séries pour le tag noir" },
            new object[] { new UserMoviesByYearRanking { Type = UserRankingType.SeriesByYear, Year = 2019 }, "classement des séries pour l'année 2019" },
            new object[] { new UserSeasonsByTagRanking { Type = UserRankingType.SeasonsByTag, SeriesId = "s1", Tag = "noir" }, "classement des saisons de la série s1 pour le tag noir" },
            new object[] { new UserSeasonsByActorRanking { Type = UserRankingType.SeasonsByActor, SeriesName = "Dark", Actor = Actor }, "classement des saisons de la série Dark pour l'acteur Ana" },
            new object[] { new UserEpisodesByDirectorRanking { Type = UserRankingType.EpisodesByDirector, SeasonPosition = 2, SeriesName = "Dark", Director = Actor }, "classement des épisodes de la S2 sur la série Dark du réalisateur Ana" },
            new object[] { new UserEpisodesByTagRanking { Type = UserRankingType.EpisodesByTag, SeasonId = "se1", SeriesId = "s1", Tag = "noir" }, "classement des épisodes de la Sse1 sur la série s1 du tag noir" },
            new object[] { new UserActorsByMovieRanking { Type = UserRankingType.ActorsByMovie, MovieName = "Heat" }, "classement des acteurs dans le film Heat" },
            new object[] { new UserActorsByEpisodeRanking { Type = UserRankingType.ActorsByEpisode, SeasonPosition = 2, EpisodePosition = 3, SeriesName = "Dark" }, "classement des acteurs dans la S2 - E3 de la série Dark" }
        };

        [Theory]
        [MemberData(nameof(Titles))]
        public void GetTitle_NamesTheRankingsSubject(UserRanking ranking, string title)
        {
            Assert.Equal(title, new UserRankingTitleProvider().GetTitle(ranking));
        }

        [Fact]
        public void GetTitle_RefusesANullRankingAndAnUnknownType()
        {
            Assert.Throws<ArgumentNullException>(() => new UserRankingTitleProvider().GetTitle(null));
            // Casting 99 gives a value outside the declared UserRankingType members, which the
            // provider is expected to reject.
            Assert.Throws<ArgumentOutOfRangeException>(() => new UserRankingTitleProvider().GetTitle(new UserRanking { Type = (UserRankingType) 99 }));
        }
    }
}
