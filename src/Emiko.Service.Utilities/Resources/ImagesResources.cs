using System.Configuration;

namespace Emiko.Service.Utilities.Resources
{
    /// <summary>
    /// Addresses of the site's shared images, under the images-public-location setting.
    /// </summary>
    public static class ImagesResources
    {
        private static string Location => ConfigurationManager.AppSettings["images-public-location"];

        /// <summary>
        /// Folder that a category image name is appended to.
        /// </summary>
        public static string MovieCategories => $"{Location}/Movies/Categories/";

        public static string DefaultAward => $"{Location}/Movies/Categories/default-award.png";

        public static string SeoPost => $"{Location}/Seo/post.png";
    }
}
