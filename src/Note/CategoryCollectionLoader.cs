/*
 * Loads a category list from JSON and maps a name to an image. The JSON comes from a local file,
 * or is downloaded when the path contains "http". The result is the image of the first category
 * whose name is contained in the given name, or a default award image.
 */
using System;
using System.Linq;
using System.Web.Script.Serialization;
using Emiko.Service.Utilities;
using Emiko.Service.Utilities.CollectionModels;
using Emiko.Service.Utilities.Resources;
using Common.SharedObject.Cinemas;
using Common.SharedObject.Conversations;
using NLog;
using IO = System.IO;
using System.Net;

namespace Common.Core.Note
{
    public class CategoryCollectionLoader : ICollectionLoader
    {
        public CategoriesCollectionModel Model { get; }

        /// <summary>
        /// Matching ignores case and surrounding whitespace. For example, "Best Drama Film " lowers
        /// and trims to "best drama film", which contains "drama". When several categories match,
        /// the first in list order wins.
        /// </summary>
        public string GetImage(string name)
        {
            CategoryElement categoryElement = Model.Categories.FirstOrDefault(a => name.ToLower().Trim().Contains(a.Category.Name.ToLower().Trim()));

            return (categoryElement != null) ? $"{ImagesResources.MovieCategories}{categoryElement.Category.Image}" : ImagesResources.DefaultAward;
        }

        public CategoryCollectionLoader(string pathFile)
        {
            if (pathFile.IsNullOrEmpty())
                throw new ArgumentNullException(nameof(pathFile));

            string content;
            // Any path containing "http" anywhere is fetched with WebClient; every other path must
            // be an existing file.
            if (!pathFile.Contains("http"))
            {
                if (!IO.File.Exists(pathFile))
                    throw new IO.FileNotFoundException(pathFile);

                content = IO.File.ReadAllText(pathFile);
            }
            else
            {
                using (var wc = new WebClient())
                {
                    content = wc.DownloadString(pathFile);
                }
            }

            // An empty file or empty download throws ArgumentNullException named after content,
            // not after the path.
            if (content.IsNullOrEmpty())
                throw new ArgumentNullException(nameof(content));

            Model = new JavaScriptSerializer().Deserialize<CategoriesCollectionModel>(content);
        }
    }
}
