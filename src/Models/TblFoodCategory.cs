/*
 * Food category entity with an int key and title, listing the foods in it; annotations come from
 * FoodCategoryMetadata.
 */
namespace AlvoFen.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(FoodCategoryMetadata))]
    public partial class TblFoodCategory
    {
        public TblFoodCategory()
        {
            this.TblFoods = new HashSet<TblFood>();
        }
    
        public int Id { get; set; }
        public string Title { get; set; }
    
        public virtual ICollection<TblFood> TblFoods { get; set; }
    }
}
