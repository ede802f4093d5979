using System;
using System.IO;
using Common.Core.Images.Recorders;
using NLog;
using OpenQA.Selenium;

namespace Common.PageParsers
{
    public interface IElementScreenShorter
    {
        string ScreenShort(IWebDriver driver, IWebElement element, IImageLocalRecorder recorder);
    }

    /// <summary>
    /// Captures one element of the page as a PNG at the recorder's local path.
    /// </summary>
    public class ElementScreenShorter : IElementScreenShorter
    {
        private readonly ILogger _logger;

        public ElementScreenShorter(ILogger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Returns the address of the written file.
        /// </summary>
        public string ScreenShort(IWebDriver driver, IWebElement element, IImageLocalRecorder recorder)
        {
            // The recorders write local paths with Windows separators.
            var path = recorder.GetLocalPathFile().Replace('\\', Path.DirectorySeparatorChar);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            _logger.Info($"capture element into {path}");
            File.WriteAllBytes(path, ((ITakesScreenshot) element).GetScreenshot().AsByteArray);
            return new Uri(path).AbsoluteUri;
        }
    }
}
