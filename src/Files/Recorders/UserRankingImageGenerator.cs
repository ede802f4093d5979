/*
 * Renders a ranking page in Chrome through Selenium, screenshots one element and uploads the image
 * over FTP, returning the image URL. The generator type picks four things: the page URL, the XPath
 * to wait for, the element id to capture, and the "full" or empty suffix given to the local image
 * recorder. The screenshot service saves through that recorder. The bytes are then downloaded from
 * the returned URL and sent over FTP by the same recorder.
 */
using System;
using System.Configuration;
using System.Net;
using System.Threading;
using Common.Containers;
using Common.PageParsers;
using NLog;
using OpenQA.Selenium;
using OpenQA.Selenium.Chrome;
using OpenQA.Selenium.Support.UI;
using Unity;
using Unity.Resolution;
using Emiko.Service.Utilities;
using Common.Core.Images.Recorders;

namespace Common.Core.Files.Recorders
{
    // ReSharper disable once ClassNeverInstantiated.Global
    public class UserRankingImageGenerator : IUserRankingImageGenerator
    {
        private readonly ILogger _logger;
        /// <summary>
        /// The container is taken from UnityContainerCommon when the object is built and is used to
        /// resolve the recorder and the screenshot service.
        /// </summary>
        protected IUnityContainer _container;

        public UserRankingImageGenerator(ILogger logger)
        {
            _logger = logger;
            _container = UnityContainerCommon.GetContainer();
        }

        public string GetImage(string userId, string rankingId,SeoUserRankingImageGeneratorType type)
        {
            var seoPage = GetSeoPage(rankingId, type);
            var pattern = GetPattern(type);
            var elementId = GetElementId(type);
            // Post images are tagged "full" in the recorder, and Card images get an empty tag, so
            // the two kinds of file can be told apart.
            var rankingType = type == SeoUserRankingImageGeneratorType.Post ? "full" : string.Empty;
            string src;
            // The using block disposes the driver even when the wait or the screenshot throws.
            using (var driver = new ChromeDriver(ConfigurationManager.AppSettings["chrome-driver-location"],
                ChromeOptionsProvider.GetChromeOptions()))
            {
                var imageLocalRecorder = _container.Resolve<IUserRankingImageLocalRecorder>();
                _logger.Info($"init data");
                imageLocalRecorder.InitData(userId,rankingId,rankingType);
                _logger.Info($"launch page {seoPage}");
                driver.Navigate().GoToUrl(seoPage);
                // The wait gives up after five minutes with a timeout exception if the XPath never
                // matches.
                WebDriverWait wait = new WebDriverWait(driver, TimeSpan.FromMinutes(5));

                wait.Until(ExpectedConditions.ElementExists(By.XPath(pattern)));
                // After the element appears, the code waits a fixed 15 seconds before the
                // screenshot, so every call takes at least that long.
                Thread.Sleep(15000);
                var element = driver.FindElementById(elementId);
                // The ParameterOverride name "logger" has to match the constructor parameter name
                // of the resolved type, or Unity does not apply it.
                src = _container.Resolve<IElementScreenShorter>(new ParameterOverride("logger", _logger))
                    .ScreenShort(driver, element, imageLocalRecorder);
                // A null or empty source throws a plain Exception. The upload below then never
                // runs.
                if (src.IsNullOrEmpty())
                    throw new Exception($"cannot get image from {seoPage}");
                using (var webClient = new WebClient())
                {
                    // The bytes come back from the URL the screenshot step produced and are
                    // re-uploaded through the recorder that InitData prepared above.
                    var buffer = webClient.DownloadData(src);
                    imageLocalRecorder.SaveFileByFtp(buffer);
                }
            }
            return src;
        }

        private static string GetSeoPage(string rankingId, SeoUserRankingImageGeneratorType type)
        {
            var url =
                $"{ConfigurationManager.AppSettings["public-client-location"]}seo.user.ranking/{rankingId}";
            // No slash is added after the configured base, so the setting must end with "/". Card
            // gives ".../seo.user.ranking/r9", and Post gives ".../seo.user.ranking/r9/full".
            return type == SeoUserRankingImageGeneratorType.Card ? $"{url}" : $"{url}/full";
        }

        private static string GetPattern(SeoUserRankingImageGeneratorType type)
            =>
            type == SeoUserRankingImageGeneratorType.Card
                ? "//div[@id='ranking-container']//div[@class='items-container']"
                : "//div[contains(@class,'element-container')]";

        private static string GetElementId(SeoUserRankingImageGeneratorType type)
            => type == SeoUserRankingImageGeneratorType.Card ? "ranking-container" : "global-container";
    }
}
