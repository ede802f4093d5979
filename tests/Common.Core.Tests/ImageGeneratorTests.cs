/*
 * Checks that the note and ranking image generators capture an image, store it under the member's
 * folder on the FTP server and return its public path. StoredWidth fetches the stored file through
 * the public images server named in the app settings. Each test therefore goes through the whole
 * storing and serving path.
 */
using System;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Net;
using Common.Core.Files.Recorders;
using Common.Core.Images.Recorders;
using Xunit;
using static Common.Core.Tests.TestData;

namespace Common.Core.Tests
{
    /// <summary>
    /// Each capture waits the generators' 15 seconds.
    /// </summary>
    public class ImageGeneratorTests
    {
        /// <summary>
        /// xUnit builds a new instance per test, so the servers are started before every test.
        /// </summary>
        public ImageGeneratorTests()
        {
            TestServers.Start();
        }

        /// <summary>
        /// The width of the PNG stored on the FTP server under Users/{user}/{path}, read from the
        /// public files server.
        /// </summary>
        public static int StoredWidth(string user, string path)
        {
            // The images-public-location setting gives the base of the public server. The file is
            // fetched over HTTP, not read from disk.
            var bytes = new WebClient().DownloadData($"{ConfigurationManager.AppSettings["images-public-location"]}/Users/{user}/{path}");
            // Decoding fails for anything but a valid image, so a width above zero proves the
            // stored file is one.
            using (var image = Image.FromStream(new MemoryStream(bytes)))
                return image.Width;
        }

        [Theory]
        [InlineData("movie note", "n1")]
        [InlineData("movie global note", "m1")]
        [InlineData("episode note", "n1")]
        [InlineData("episode global note", "e1")]
        public void NoteImage_IsTheCapturedElementStoredUnderTheUsersNotes(string kind, string fileName)
        {
            var user = NewId();
            var generator = Resolve<IUserNoteImageGenerator>();
            // The file is named after the last id passed: the note id for note images, the movie
            // or episode id for global ones.
            var address = kind == "movie note" ? generator.GetMovieNoteImage(user, "m1", "n1")
                : kind == "movie global note" ? generator.GetMovieGlobalNoteImage(user, "m1")
                : kind == "episode note" ? generator.GetEpisodeNoteImage(user, "s1", "se1", "e1", "n1")
                : generator.GetEpisodeGlobalNoteImage(user, "s1", "se1", "e1");

            Assert.EndsWith($"/Users/{user}/Notes/{fileName}.png", address);
            Assert.True(StoredWidth(user, $"Notes/{fileName}.png") > 0);
        }

        [Fact]
        public void NoteImage_RefusesAnEmptyUserOrElementId()
        {
            var generator = Resolve<IUserNoteImageGenerator>();

            // ParamName tells which argument was refused.
            Assert.Equal("userId", Assert.Throws<ArgumentNullException>(() => generator.GetMovieGlobalNoteImage("", "m1")).ParamName);
            Assert.Equal("elementId", Assert.Throws<ArgumentNullException>(() => generator.GetMovieNoteImage("u1", "m1", "")).ParamName);
        }
    }

    public class RankingImageGeneratorTests
    {
        [Theory]
        [InlineData(SeoUserRankingImageGeneratorType.Card, "r1.png")]
        [InlineData(SeoUserRankingImageGeneratorType.Post, "r1full.png")]
        public void RankingImage_IsStoredUnderTheUsersRankings(SeoUserRankingImageGeneratorType type, string fileName)
        {
            // This class has no constructor, so the servers are started inside the test.
            TestServers.Start();
            var user = NewId();

            // Card gives r1.png and Post gives r1full.png.
            var address = Resolve<IUserRankingImageGenerator>().GetImage(user, "r1", type);

            Assert.EndsWith($"/Users/{user}/Rankings/{fileName}", address);
            Assert.True(ImageGeneratorTests.StoredWidth(user, $"Rankings/{fileName}") > 0);
        }
    }
}
