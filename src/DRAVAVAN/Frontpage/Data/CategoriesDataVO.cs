using System.Collections.Generic;

namespace DRAVAVAN.Frontpage.Data
{
    /// <summary>
    /// The server response holding the list of categories,
    /// with a lookup of the categories by their id.
    /// </summary>
    public class CategoriesDataVO : BaseNetDataVO
    {
        /// <summary>
        /// List of categories
        /// </summary>
        public List<CategoryDataVO> Categories;

        /// <summary>
        /// Lookup for categories
        /// </summary>
        public Dictionary<int, CategoryDataVO> CategoryLookupById;

        /// <summary>
        /// See parent
        /// </summary>
        public override void DeserializeData()
        {

            // The list is read from the response's "tiles" key, not a "categories" key.
            Categories = (List<CategoryDataVO>)Serialization.DeserializeListVO <CategoryDataVO>("tiles");

            // The lookup is rebuilt on every deserialize, so ids from an earlier response never
            // linger in it.
            CategoryLookupById = new Dictionary<int, CategoryDataVO>();
            foreach (CategoryDataVO categoryData in Categories)
            {
                // On a duplicate id, the first category in list order wins. Later ones stay in
                // Categories but are not reachable by id, and Add cannot throw.
                if (CategoryLookupById.ContainsKey(categoryData.Id))
                {
                    continue;
                }
                CategoryLookupById.Add(categoryData.Id, categoryData);
            }
        }

        /// <summary>
        /// dtr
        /// </summary>
        protected override void DisposeSelf()
        {
            base.DisposeSelf();
        }
    }
}
