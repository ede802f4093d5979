using System.Configuration;
using System.IO;
using Common.Core._Series.Episodes.Notes;
using NLog;

namespace Common.Core.Files.Recorders
{
    /// <summary>
    /// Base for the handlers that write a social-card page: the template and the addresses the
    /// page sends its reader to.
    /// </summary>
    public abstract class SeoFileLocalHandler : Noter
    {
        private const int DescriptionMaxLength = 200;

        protected SeoFileLocalHandler(ILogger logger) : base(logger)
        {
        }

        /// <summary>
        /// The HTML template shipped in this library, with its {{...}} tags still to replace.
        /// </summary>
        protected string GetSeoTemplateContent()
        {
            using (var stream = typeof(SeoFileLocalHandler).Assembly.GetManifestResourceStream("SeoTemplate.html"))
            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// A card description holds 200 characters at most; a longer text is cut and ends in "...".
        /// </summary>
        protected string GetComputedDescription(string text)
        {
            return text.Length <= DescriptionMaxLength ? text : $"{text.Substring(0, DescriptionMaxLength - 3)}...";
        }

        protected string GetActivityRedirectUrl(string userId, string activityId)
        {
            return $"{ConfigurationManager.AppSettings["public-client-location"]}user.activity/{userId}/{activityId}";
        }

        protected string GetUserMovieRedirectUrl(string userId, string movieId)
        {
            return $"{ConfigurationManager.AppSettings["public-client-location"]}user.movie/{userId}/{movieId}";
        }

        protected string GetUserEpisodeRedirectUrl(string userId, string seriesId, string seasonId, string episodeId)
        {
            return $"{ConfigurationManager.AppSettings["public-client-location"]}user.episode/{userId}/{seriesId}/{seasonId}/{episodeId}";
        }
    }
}
