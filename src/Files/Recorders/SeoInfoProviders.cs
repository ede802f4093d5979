using System;
using System.Net;
using System.Text.RegularExpressions;
using Common.SharedObject;

namespace Common.Core.Files.Recorders
{
    /// <summary>
    /// The Twitter card kind of a page and the image it shows.
    /// </summary>
    public class TwitterSeoInfo
    {
        public string CardType { get; set; }
        public string Image { get; set; }
    }

    /// <summary>
    /// A post whose HTML shows an image gets a large card with its first image; any other gets a
    /// summary card with the default image.
    /// </summary>
    public class TwitterSeoInfoProvider : ITwitterSeoInfoProvider
    {
        private static readonly Regex ImageSource = new Regex("<img[^>]*?\\ssrc\\s*=\\s*[\"']([^\"']+)[\"']", RegexOptions.IgnoreCase);

        public TwitterSeoInfo GetInfo(string html, string defaultImage)
        {
            var match = ImageSource.Match(html ?? string.Empty);
            return match.Success
                ? new TwitterSeoInfo { CardType = "summary_large_image", Image = WebUtility.HtmlDecode(match.Groups[1].Value) }
                : new TwitterSeoInfo { CardType = "summary", Image = defaultImage };
        }
    }

    /// <summary>
    /// The text a reader sees in the HTML: tags dropped, entities decoded, spaces folded.
    /// </summary>
    public class TextFromHtmlProvider : ITextFromHtmlProvider
    {
        public string GetText(string html)
        {
            var text = WebUtility.HtmlDecode(Regex.Replace(html ?? string.Empty, "<[^>]*>", " "));
            return Regex.Replace(text, "\\s+", " ").Trim();
        }
    }

    public class CategoryLabelProvider : ICategoryLabelProvider
    {
        public string GetLongLabel(EvaluateElementType type)
        {
            switch (type)
            {
                case EvaluateElementType.Scenario:
                    return "le scénario";
                default:
                    throw new ArgumentOutOfRangeException(nameof(type));
            }
        }
    }
}
