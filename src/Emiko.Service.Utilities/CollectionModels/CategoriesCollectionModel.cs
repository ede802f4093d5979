/*
 * A list of categories, each wrapped in an element holding a name and an image; no data contract
 * attributes are applied.
 */
using System.Collections.Generic;

namespace Emiko.Service.Utilities.CollectionModels
{
    public class CategoriesCollectionModel
    {
        public List<CategoryElement> Categories { get; set; }
    }

    public class CategoryElement
    {
        public Category Category { get; set; }
    }

    public class Category
    {
        public string Name { get; set; }
        public string Image { get; set; }
    }
}
