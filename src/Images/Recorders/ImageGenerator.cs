using NLog;

namespace Common.Core.Images.Recorders
{
    /// <summary>
    /// Base for the generators that photograph a page of the site's client.
    /// </summary>
    public abstract class ImageGenerator : ItemImageHandler
    {
        protected ImageGenerator(ILogger logger) : base(logger)
        {
        }
    }
}
