/*
 * Renders a note page of the public client in Chrome through Selenium, screenshots one element and
 * stores the image over FTP. Each public method builds a page URL from the client location setting
 * and the ids. It also picks an XPath whose presence signals the page is ready and a class name
 * for the element to capture, then calls GetLocalImage. That method keys a resolved recorder by
 * user id and one element id and passes it to the screenshot service. It downloads bytes from the
 * address the service returns and uploads them through the same recorder.
 */
using System;
using System.Configuration;
using System.Net;
using Common.PageParsers;
using Emiko.Service.Utilities;
using NLog;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Support.UI;
using Unity;
using Unity.Resolution;

namespace Common.Core.Images.Recorders
{
    public class UserNoteImageGenerator : ImageGenerator, IUserNoteImageGenerator
    {
        public UserNoteImageGenerator(ILogger logger) : base(logger)
        {
        }

        /// <summary>
        /// A single movie note image is keyed by noteId, so the file is named after the note.
        /// </summary>
        public string GetMovieNoteImage(string userId, string movieId, string noteId)
        {
            var noteUrl = $"{ConfigurationManager.AppSettings["public-client-location"]}seo.movie.note/{userId}/{movieId}/{noteId}";
            const string pattern = "//div[contains(@class,'note-card')]";
            const string className = "seo-note-container";
            return this.GetLocalImage(userId, noteId, noteUrl, pattern, className);
        }

        /// <summary>
        /// A global movie note image is keyed by movieId, and the page counts as ready once an
        /// actor or category container exists.
        /// </summary>
        public string GetMovieGlobalNoteImage(string userId, string movieId)
        {
            var noteUrl = $"{ConfigurationManager.AppSettings["public-client-location"]}seo.post.movie.global.note/{userId}/{movieId}";
            const string pattern = "//div[contains(@class,'actor-container') or contains(@class,'category-container')]";
            const string className = "global-container";
            return this.GetLocalImage(userId, movieId, noteUrl, pattern, className);
        }

        public string GetEpisodeNoteImage(string userId, string seriesId, string seasonId, string episodeId, string noteId)
        {
            var noteUrl = $"{ConfigurationManager.AppSettings["public-client-location"]}seo.episode.note/{userId}/{seriesId}/{seasonId}/{episodeId}/{noteId}";
            const string pattern = "//div[contains(@class,'note-card')]";
            const string className = "seo-note-container";
            return this.GetLocalImage(userId, noteId, noteUrl, pattern, className);
        }

        /// <summary>
        /// Keyed by episodeId alone; the series and season ids shape only the URL.
        /// </summary>
        public string GetEpisodeGlobalNoteImage(string userId, string seriesId, string seasonId, string episodeId)
        {
            var noteUrl = $"{ConfigurationManager.AppSettings["public-client-location"]}seo.post.episode.global.note/{userId}/{seriesId}/{seasonId}/{episodeId}";
            const string pattern = "//div[contains(@class,'actor-container') or contains(@class,'category-container')]";
            const string className = "global-container";
            return this.GetLocalImage(userId, episodeId, noteUrl, pattern, className);
        }

        /// <summary>
        /// Returns the address produced by the screenshot service, and throws when that address is
        /// empty.
        /// </summary>
        private string GetLocalImage(string userId, string elementId, string noteUrl, string pattern, string className)
        {
            if(userId.IsNullOrEmpty())
                throw new ArgumentNullException(nameof(userId));
            if(elementId.IsNullOrEmpty())
                throw new ArgumentNullException(nameof(elementId));
            try
            {
                // The driver is disposed on leaving the using block, including when the wait or
                // the capture throws.
                using (var driver = new ChromeDriver(ConfigurationManager.AppSettings["chrome-driver-location"], ChromeOptionsProvider.GetChromeOptions()))
                {
                    var recorder = Container.Resolve<IUserNoteImageLocalRecorder>();

                    Logger.Info("init data");
                    recorder.InitData(userId, elementId);

                    Logger.Info($"launch page {noteUrl}");
                    driver.Navigate().GoToUrl(noteUrl);
                    // Waits up to five minutes for the ready element, then a fixed 15 seconds more
                    // before finding the capture element by class name.
                    var wait = new WebDriverWait(driver, TimeSpan.FromMinutes(5));
                    wait.Until(ExpectedConditions.ElementExists(By.XPath(pattern)));
                    System.Threading.Thread.Sleep(15000);
                    var element = driver.FindElementByClassName(className);

                    Logger.Info($"element.Localtion : {element.Location}");
                    Logger.Info($"element.Size : {element.Size}");

                    // The screenshot service is resolved with this generator's logger overriding
                    // its constructor parameter named logger.
                    var elementScreenShorter = Container.Resolve<IElementScreenShorter>(new ParameterOverride("logger", Logger));
                    var result = elementScreenShorter.ScreenShort(driver, element, recorder);
                    if (result.IsNullOrEmpty())
                        throw new Exception($"cannot get image from {noteUrl}");
                    using (var wbClient = new WebClient())
                    {
                        // The result is used as a downloadable address, and its bytes are uploaded
                        // to the recorder's FTP file path.
                        var bytes = wbClient.DownloadData(result);
                        recorder.SaveFileByFtp(bytes);
                    }
                    return result;
                }
            }
            catch (Exception exception)
            {
                Logger.Error(() => exception.ToString());
                // The full exception text is wrapped in a plain Exception, so callers do not see
                // the original exception type.
                throw new Exception(exception.ToString());
            }
        }
    }
}
