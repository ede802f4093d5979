/*
 * Checks the note builders, which gather a member's notes on a movie, series, season or episode
 * and return them beside a reduced copy of the entity. Each test seeds a movie or series whose
 * critics, category notes and role notes mix the member's notes with another member's, so the
 * builders must pick by noter. The responses are expected to list the member's review, then the
 * category note, then the role note. The constructor saves the member with an empty movie list,
 * which the checker tests replace with broken shapes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Core.Note.Builders;
using Common.SharedObject;
using Common.SharedObject.Cinemas;
using Common.SharedObject.Conversations;
using Common.SharedObject.ESeries;
using Common.SharedObject.PersonBases;
using Common.SharedObject.Persons;
using Emiko.Service.Utilities.Exceptions;
using Xunit;
using static Common.Core.Tests.TestData;

namespace Common.Core.Tests
{
    public class NoteBuilderTests
    {
        /// <summary>
        /// A new member id per test, as xUnit builds a new instance for each.
        /// </summary>
        private readonly string _user = NewId();
        private readonly Critic _critic;
        private readonly EvaluatedItem _categoryNote;
        private readonly RoleNote _roleNote;

        public NoteBuilderTests()
        {
            // The review is 4, the category note 3 and the role note 5, so item tests can tell
            // them apart by value.
            _critic = new Critic { Id = Guid.NewGuid(), Noter = _user, Note = 4 };
            _categoryNote = new EvaluatedItem { Id = Guid.NewGuid(), Noter = _user, Note = 3 };
            _roleNote = new RoleNote { Id = Guid.NewGuid(), Noter = _user, Note = 5, Person = new Person { Id = "p2" } };
            // An empty Movies list rather than null, so the movie builder's checks pass.
            Store.Save(new UserConversations { Id = _user, Movies = new LikedElements<MovieLiked> { Elements = new List<MovieLiked>() } });
        }

        /// <summary>
        /// The member's notes beside another member's, the role note under the second actor.
        /// </summary>
        private (List<Critic>, List<EvaluatedItem>, List<RoleEntity>) Notes() => (
            new List<Critic> { new Critic { Id = Guid.NewGuid(), Noter = "other" }, _critic },
            new List<EvaluatedItem> { _categoryNote, new EvaluatedItem { Id = Guid.NewGuid(), Noter = "other" } },
            new List<RoleEntity>
            {
                new RoleEntity { Id = "p1", Notes = new List<RoleNote> { new RoleNote { Id = Guid.NewGuid(), Noter = "other" } } },
                new RoleEntity { Id = "p2", Notes = new List<RoleNote> { _roleNote } }
            });

        /// <summary>
        /// Each call gets new lists from Notes, so no two seeded movies share note lists.
        /// </summary>
        private string SeedMovie()
        {
            var (critics, localCritics, actors) = Notes();
            var movie = new Cinema { Id = NewId(), Critics = critics, LocalCritics = localCritics, Actors = actors };
            Store.Save(movie);
            return movie.Id;
        }

        private Series SeedSeries()
        {
            // One review list serves the series, the season and the episode, so the member's
            // review is found at each level.
            var (critics, localCritics, actors) = Notes();
            var episode = new Episode { Id = NewId(), Position = 3, Synopsis = "s", Critics = critics, LocalCritics = localCritics, Actors = actors };
            var season = new Season { Id = NewId(), Position = 2, Critics = critics, Episodes = new List<Episode> { episode } };
            var series = new Series { Id = NewId(), Name = "Dark", Critics = critics, Seasons = new List<Season> { season } };
            Store.Save(series);
            return series;
        }

        /// <summary>
        /// The order the responses must keep: review, category note, role note.
        /// </summary>
        private Guid[] OwnNotes => new[] { _critic.Id, _categoryNote.Id, _roleNote.Id };

        [Fact]
        public void MovieNoteResponse_HoldsTheMembersReviewThenCategoryThenRoleNotes()
        {
            var movie = SeedMovie();
            var response = Resolve<IUserMovieNoteBuilder>().GetNoteResponse(_user, movie);

            // The other member's notes are left out, and the role note is found under the second
            // actor.
            Assert.Equal(OwnNotes, response.Notes.Select(a => a.Id));
            Assert.Equal(movie, response.Movie.Id);
        }

        [Fact]
        public void MovieNoteItem_IsTheNoteWithThatId()
        {
            var movie = SeedMovie();
            var builder = Resolve<IUserMovieNoteItemBuilder>();

            Assert.Equal(5, builder.GetNoteItem(_user, movie, _roleNote.Id).Note.Note);
            // An unknown note id gives an item with a null Note, not an exception.
            Assert.Null(builder.GetNoteItem(_user, movie, Guid.NewGuid()).Note);
        }

        [Fact]
        public void EpisodeNoteResponses_HoldTheMembersNotesAndTheReducedSeries()
        {
            var series = SeedSeries();
            var season = series.Seasons[0];
            var episode = season.Episodes[0];

            var response = Resolve<IUserEpisodeNoteResponseBuilder>().GetNoteResponse(_user, series.Id, season.Id, episode.Id);
            var item = Resolve<IUserEpisodeNoteItemResponseBuilder>().GetItemResponse(_user, series.Id, season.Id, episode.Id, _categoryNote.Id);

            Assert.Equal(OwnNotes, response.Notes.Select(a => a.Id));
            // Names, positions and the synopsis survive the reduction.
            Assert.Equal(("Dark", 2, 3, "s"), (response.Series.Name, response.Season.Position, response.Episode.Position, response.Episode.Synopsis));
            // The nested lists are dropped from the reduced copies.
            Assert.Null(response.Series.Seasons);
            Assert.Null(response.Season.Episodes);
            Assert.Null(response.Episode.Actors);
            Assert.Equal(_categoryNote.Id, item.Note.Id);
            Assert.Equal(episode.Id, item.Episode.Id);
        }

        [Fact]
        public void SeriesAndSeasonNoteResponses_HoldTheMembersReview()
        {
            var series = SeedSeries();

            var seriesResponse = Resolve<IUserSeriesNoteResponseBuilder>().GetNoteResponse(_user, series.Id);
            var seasonResponse = Resolve<IUserSeasonNoteResponseBuilder>().GetNoteResponse(_user, series.Id, series.Seasons[0].Id);
            // An unknown season id is not an error for this builder.
            var missingSeason = Resolve<IUserSeasonNoteResponseBuilder>().GetNoteResponse(_user, series.Id, "unknown");

            Assert.Equal(_critic.Id, seriesResponse.Note.Id);
            Assert.Equal(_user, seriesResponse.User.Id);
            // The member comes back without its Movies, and the series without its critics.
            Assert.Null(seriesResponse.User.Movies);
            Assert.Null(seriesResponse.Series.Critics);
            Assert.Equal(_critic.Id, seasonResponse.Note.Id);
            Assert.Null(seasonResponse.Season.Critics);
            // A missing season leaves Season and Note null but still returns the series.
            Assert.Null(missingSeason.Season);
            Assert.Null(missingSeason.Note);
            Assert.Equal(series.Id, missingSeason.Series.Id);
        }

        [Theory]
        [InlineData(false, false, "Movies for user")]
        [InlineData(true, false, "Elements for user")]
        [InlineData(true, true, "Elements has some element to null")]
        public void MovieNoteResponse_FailsWithTheCheckersMessage(bool movies, bool elements, string message)
        {
            // Re-saves the member under the same id with Movies null, Elements null, or a list
            // holding one null, one shape per case.
            Store.Save(new UserConversations
            {
                Id = _user,
                Movies = movies ? new LikedElements<MovieLiked> { Elements = elements ? new List<MovieLiked> { null } : null } : null
            });

            // Assert.Throws<Exception> needs that exact type, so the checkers throw a plain
            // Exception. Only the start of the message is compared.
            var exception = Assert.Throws<Exception>(() => Resolve<IUserMovieNoteBuilder>().GetNoteResponse(_user, SeedMovie()));
            Assert.StartsWith(message, exception.Message);
        }

        [Fact]
        public void MissingUserMovieSeriesSeasonOrEpisode_Throws()
        {
            var movie = SeedMovie();
            var series = SeedSeries();
            var season = series.Seasons[0].Id;

            Assert.Throws<UserNotExistException>(() => Resolve<IUserMovieNoteBuilder>().GetNoteResponse("unknown", movie));
            // The unknown movie is reported even though the note id is Guid.Empty.
            Assert.Throws<MovieNotExistException>(() => Resolve<IUserMovieNoteItemBuilder>().GetNoteItem(_user, "unknown", Guid.Empty));
            Assert.Throws<SeriesNotExistException>(() => Resolve<IUserSeriesNoteResponseBuilder>().GetNoteResponse(_user, "unknown"));
            // With an unknown member, the season builder reports the member, not the season.
            Assert.Throws<UserNotExistException>(() => Resolve<IUserSeasonNoteResponseBuilder>().GetNoteResponse("unknown", series.Id, season));
            // The episode builder hands every failure on as a plain Exception naming the first.
            var builder = Resolve<IUserEpisodeNoteResponseBuilder>();
            Assert.Contains(nameof(SeasonNotExistException), Assert.Throws<Exception>(() => builder.GetNoteResponse(_user, series.Id, "unknown", "e")).Message);
            Assert.Contains(nameof(EpisodeNotExistException), Assert.Throws<Exception>(() => builder.GetNoteResponse(_user, series.Id, season, "unknown")).Message);
        }
    }
}
