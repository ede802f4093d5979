using OpenQA.Selenium.Chrome;

namespace Common.PageParsers
{
    public static class ChromeOptionsProvider
    {
        /// <summary>
        /// A headless Chrome that needs no sandbox, no GPU and makes no background connections.
        /// </summary>
        public static ChromeOptions GetChromeOptions()
        {
            var options = new ChromeOptions();
            options.AddArguments("--headless", "--no-sandbox", "--disable-gpu", "--disable-background-networking");
            return options;
        }
    }
}
