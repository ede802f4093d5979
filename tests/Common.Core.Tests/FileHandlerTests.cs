/*
 * Drives the SEO file handlers. For a member's note, post or ranking, they write an HTML page with
 * social card meta tags into the FTP folder, with an image beside it. The abstract base seeds one
 * member with notes on a movie and on an episode. The member's copy and the movie or episode share
 * the same note ids. The two subclasses call the handlers and read the pages back through Page.
 * The tests expect each note page to be followed by the movie's or episode's global note page, and
 * global and ranking pages to come with a stored image.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Common.Core.Files.Recorders;
using Common.Core.Users.UserPosts.Models;
using Common.Core.Users.UserRankings;
using Common.Exceptions;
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
    /// <summary>
    /// A member with a category note (4, no comment) and a role note (5, "Superbe") on the movie
    /// Heat, a category note (4, "Haletant") and a role note on episode 3 of season 2 of Dark, a
    /// post and a ranking. The pages are read from the FTP folder.
    /// </summary>
    public abstract class FileHandlerTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so each test runs with its own member and
        /// note ids in the shared store.
        /// </summary>
        protected readonly string User = NewId();
        protected readonly Guid CategoryNote = Guid.NewGuid();
        protected readonly Guid RoleNote = Guid.NewGuid();
        protected readonly Cinema Movie;
        protected readonly Series Series;
        protected readonly Episode Episode;

        protected FileHandlerTests()
        {
            TestServers.Start();
            var person = new Person { Id = "p1", Name = "Ana" };
            // A local function rather than a shared list: the movie, the episode and the member's
            // copy each get their own actor list while keeping the same RoleNote id.
            List<RoleEntity> Actors() => new List<RoleEntity>
            {
                new RoleEntity { Id = "p1", FullName = "Ana Lee", Role = "Nora", Notes = new List<RoleNote> { new RoleNote { Id = RoleNote, Noter = User, Note = 5, Comment = "Superbe", Person = person } } }
            };
            // Every category note shares the CategoryNote id and note 4. Only the comment differs:
            // null on the movie and in the member's copies, a text on the episode.
            EvaluatedItem Category(string comment) => new EvaluatedItem { Id = CategoryNote, Noter = User, Note = 4, Type = EvaluateElementType.Scenario, Comment = comment };

            Movie = new Cinema
            {
                Id = NewId(), Name = "Heat", Synopsis = "Un casse.", ReleaseDate = new DateTime(2019, 3, 5), Image = "heat.png",
                Critics = new List<Critic>(), LocalCritics = new List<EvaluatedItem> { Category(null) }, Actors = Actors()
            };
            // The synopsis is a placeholder. The episode global page test expects the category
            // note's comment as the description instead.
            Episode = new Episode { Id = NewId(), Position = 3, Synopsis = "[vide]", Critics = new List<Critic>(), LocalCritics = new List<EvaluatedItem> { Category("Haletant") }, Actors = Actors() };
            var season = new Season { Id = NewId(), Position = 2, Photo = "season.png", Episodes = new List<Episode> { Episode } };
            Series = new Series { Id = NewId(), Name = "Dark", Seasons = new List<Season> { season } };
            Store.Save(Movie);
            Store.Save(Series);
            // The member's movie copy holds notes 4 and 5. The episode copy holds 4 and an id-less
            // 3. The global note tests average these: (4 + 5) / 2 = 4.5 and (4 + 3) / 2 = 3.5.
            Store.Save(new UserConversations
            {
                Id = User,
                Movies = new LikedElements<MovieLiked> { Elements = new List<MovieLiked> { new MovieLiked { Movie = Movie, CategoryNotes = new List<EvaluatedItem> { Category(null) }, RoleNotes = Actors()[0].Notes } } },
                Series = new LikedElements<SeriesLiked>
                {
                    Elements = new List<SeriesLiked>
                    {
                        new SeriesLiked
                        {
                            Series = Series,
                            SeasonLikeds = new List<SeasonLiked>
                            {
                                new SeasonLiked { Season = season, EpisodeLikeds = new List<EpisodeLiked> { new EpisodeLiked { Episode = Episode, CategoryNotes = new List<EvaluatedItem> { Category(null), new EvaluatedItem { Note = 3 } } } } }
                            }
                        }
                    }
                },
                Rankings = new List<UserRanking> { new UserRanking { Id = "r1", Type = UserRankingType.Movies }, new UserRanking { Id = "r2", Title = "Top", Description = "Mes films" } }
            });
        }

        /// <summary>
        /// The id of the only season, passed to the episode handlers.
        /// </summary>
        protected string Season => Series.Seasons[0].Id;

        /// <summary>
        /// The page stored under Users/{user}/{path}, null when there is none.
        /// </summary>
        protected string Page(string path)
        {
            // Mirrors where the handlers store pages on the FTP server, under the member's folder.
            var file = Path.Combine(TestServers.FtpFolder, "Users", User, path);
            return File.Exists(file) ? File.ReadAllText(file) : null;
        }

        protected void AssertCard(string page, string title, string description, string image, string redirect)
        {
            // Titles and descriptions are compared as the page holds them, so accented letters and
            // apostrophes must be given as HTML entities.
            Assert.Contains($"<meta name=\"twitter:title\" content=\"{title}\">", page);
            Assert.Contains($"<meta name=\"twitter:description\" content=\"{description}\">", page);
            // A regex, since the stored image path has a prefix before the expected part. The
            // image text is not escaped, so its dots match any character.
            Assert.Matches($"<meta name=\"twitter:image\" content=\"[^\"]*{image}\">", page);
            // The redirect is checked as the tail of a url= value closed by a quote.
            Assert.Contains($"url=http://127.0.0.1:8082/{redirect}\"", page);
        }
    }

    public class MovieFileHandlerTests : FileHandlerTests
    {
        [Fact]
        public void CategoryMovieNote_WritesTheNotePageThenTheGlobalPage()
        {
            // Upload takes the member, the movie, the note id and an activity id. The activity id
            // ends up in the card's redirect.
            Resolve<IUserCategoryMovieNoteFileHandler>().Upload(User, Movie.Id, CategoryNote, "a1");

            // The movie's category note has no comment, so the expected description repeats the
            // title and adds the movie's release date.
            AssertCard(Page($"Notes/{CategoryNote}.html"), "4/5 pour le sc&#233;nario du film Heat",
                "4/5 pour le sc&#233;nario du film Heat sortis le 05/03/2019", $"/Users/{User}/Notes/{CategoryNote}.png", $"user.activity/{User}/a1");
            // The note page is followed by the movie's global page.
            Assert.NotNull(Page($"Notes/{Movie.Id}.html"));
        }

        [Fact]
        public void RoleMovieNote_WritesTheNotePageThenTheGlobalPage()
        {
            Resolve<IUserRoleMovieNoteFileHandler>().Upload(User, Movie.Id, RoleNote, "a1");

            // The movie card names the person by Person.Name, while the episode card uses the
            // role's FullName. The description is the note's comment.
            AssertCard(Page($"Notes/{RoleNote}.html"), "5/5 pour Ana dans Heat", "Superbe", $"/Users/{User}/Notes/{RoleNote}.png", $"user.activity/{User}/a1");
            Assert.NotNull(Page($"Notes/{Movie.Id}.html"));
        }

        [Fact]
        public void MovieGlobalNote_WritesTheMeanOfTheMembersNotesThenTheImage()
        {
            Resolve<IUserMovieGlobalNoteFileHandler>().Upload(User, Movie.Id);

            // {4.5} is interpolated so the expected number uses the current culture's decimal
            // separator. The value is the mean of the member's category note 4 and role note 5.
            // The description and image come from the movie's synopsis and image.
            AssertCard(Page($"Notes/{Movie.Id}.html"), $"{4.5}/5 pour le film Heat", "Un casse.", "heat.png", $"user.movie/{User}/{Movie.Id}");
            // A positive width shows that a readable image was stored on the FTP server and served
            // back.
            Assert.True(ImageGeneratorTests.StoredWidth(User, $"Notes/{Movie.Id}.png") > 0);
        }

        [Fact]
        public void Post_TakesItsCardFromItsHtml()
        {
            // One post has a title, inline markup, an entity and an image; the other has only a
            // paragraph. Together they cover both card forms.
            var withImage = new UserPost { Id = NewId(), Title = "Mon été", Description = "<p>Vu <b>Heat</b> &amp; Dark</p><img src=\"http://127.0.0.1:8081/a.png\">" };
            var plain = new UserPost { Id = NewId(), Description = "<p>Rien</p>" };
            Store.Save(withImage);
            Store.Save(plain);

            Resolve<IUserPostFileHandler>().Upload(User, withImage.Id, "a1");
            Resolve<IUserPostFileHandler>().Upload(User, plain.Id, "a2");

            // The description is the HTML with its tags stripped and the entity kept. The image is
            // the first img source, and it earns the large-image card.
            AssertCard(Page($"Posts/{withImage.Id}.html"), "Mon &#233;t&#233;", "Vu Heat &amp; Dark", "http://127.0.0.1:8081/a.png", $"user.activity/{User}/a1");
            Assert.Contains("content=\"summary_large_image\"", Page($"Posts/{withImage.Id}.html"));
            // Without a title a default title is expected; without an image, a default picture and
            // the plain summary card.
            AssertCard(Page($"Posts/{plain.Id}.html"), "Publication dans lacritico", "Rien", "/Seo/post.png", $"user.activity/{User}/a2");
            Assert.Contains("content=\"summary\"", Page($"Posts/{plain.Id}.html"));
        }

        [Fact]
        public void MissingArgumentsAndEntities_AreThrownOrLoggedAsEachHandlerSays()
        {
            // Guid.Empty as the note id counts as a missing argument.
            Assert.Throws<ArgumentNullException>(() => Resolve<IUserCategoryMovieNoteFileHandler>().Upload(User, Movie.Id, Guid.Empty, "a1"));
            // An empty season id is refused the same way.
            Assert.Throws<ArgumentNullException>(() => Resolve<IUserEpisodeGlobalNoteFileHandler>().Upload(User, Series.Id, "", Episode.Id));
            Assert.Throws<UserNotExistException>(() => Resolve<IUserPostFileHandler>().Upload("unknown", "p", "a1"));
            Assert.Throws<UserPostNotExistException>(() => Resolve<IUserPostFileHandler>().Upload(User, "unknown", "a1"));
            // An empty activity id is refused even though ranking r1 exists.
            Assert.Throws<ArgumentNullException>(() => Resolve<IUserRankingFileHandler>().Upload(User, "r1", ""));
            Assert.Throws<UserRankingNotExistException>(() => Resolve<IUserRankingFileHandler>().Upload(User, "unknown", "a1"));

            // The note handlers log a missing entity or note and write nothing.
            Resolve<IUserRoleMovieNoteFileHandler>().Upload(User, "unknown", RoleNote, "a1");
            // An unknown episode, then an unknown note id and an unknown member, are each only
            // logged.
            Resolve<IUserCategoryEpisodeNoteFileHandler>().Upload(User, Series.Id, Season, "unknown", CategoryNote, "a1");
            Resolve<IUserRoleEpisodeNoteFileHandler>().Upload(User, Series.Id, Season, Episode.Id, Guid.NewGuid(), "a1");
            Resolve<IUserMovieGlobalNoteFileHandler>().Upload("unknown", Movie.Id);
            Assert.Null(Page($"Notes/{RoleNote}.html"));
            Assert.Null(Page($"Notes/{CategoryNote}.html"));
            // The movie global page is absent too, so a failed note upload does not go on to write
            // it.
            Assert.Null(Page($"Notes/{Movie.Id}.html"));
        }
    }

    public class EpisodeFileHandlerTests : FileHandlerTests
    {
        [Fact]
        public void CategoryEpisodeNote_WritesTheNotePageThenTheGlobalPage()
        {
            // The episode handlers take the series, season and episode ids before the note id.
            Resolve<IUserCategoryEpisodeNoteFileHandler>().Upload(User, Series.Id, Season, Episode.Id, CategoryNote, "a1");

            // The title names the episode by its own position and the season's position, as
            // Ep3-S2. The description is the episode note's comment.
            AssertCard(Page($"Notes/{CategoryNote}.html"), "4/5 pour le sc&#233;nario d&#39;Ep3-S2 de Dark", "Haletant", $"/Users/{User}/Notes/{CategoryNote}.png", $"user.activity/{User}/a1");
            Assert.NotNull(Page($"Notes/{Episode.Id}.html"));
        }

        [Fact]
        public void RoleEpisodeNote_WritesTheNotePageThenTheGlobalPage()
        {
            Resolve<IUserRoleEpisodeNoteFileHandler>().Upload(User, Series.Id, Season, Episode.Id, RoleNote, "a1");

            AssertCard(Page($"Notes/{RoleNote}.html"), "5/5 pour Ana Lee dans Ep3-S2 de Dark", "Superbe", $"/Users/{User}/Notes/{RoleNote}.png", $"user.activity/{User}/a1");
            Assert.NotNull(Page($"Notes/{Episode.Id}.html"));
        }

        [Fact]
        public void EpisodeGlobalNote_WritesTheMeanOfTheMembersNotesThenTheImage()
        {
            Resolve<IUserEpisodeGlobalNoteFileHandler>().Upload(User, Series.Id, Season, Episode.Id);

            // The member's episode copy holds notes 4 and 3, so the expected mean is 3.5. The
            // season's photo stands as the image, and the redirect carries the series, season and
            // episode ids.
            AssertCard(Page($"Notes/{Episode.Id}.html"), $"{3.5}/5 pour l&#39;&#233;pisode 3 - saison 2 de  Dark", "Haletant", "season.png", $"user.episode/{User}/{Series.Id}/{Season}/{Episode.Id}");
            Assert.True(ImageGeneratorTests.StoredWidth(User, $"Notes/{Episode.Id}.png") > 0);
        }

        [Fact]
        public void Ranking_WritesItsPageThenBothImages()
        {
            // r1 has only a type, Movies, and no title. r2 has a title and a description but no
            // type set.
            Resolve<IUserRankingFileHandler>().Upload(User, "r1", "a1");
            Resolve<IUserRankingFileHandler>().Upload(User, "r2", "a2");

            // Without a title, both the title and the description come from the ranking type.
            AssertCard(Page("Rankings/r1.html"), "classement des films", "classement des films", $"/Users/{User}/Rankings/r1.png", $"user.activity/{User}/a1");
            AssertCard(Page("Rankings/r2.html"), "Top", "Mes films", $"/Users/{User}/Rankings/r2.png", $"user.activity/{User}/a2");
            // Besides the card image r1.png, a second image with the full suffix is stored.
            Assert.True(ImageGeneratorTests.StoredWidth(User, "Rankings/r1full.png") > 0);
        }
    }
}
