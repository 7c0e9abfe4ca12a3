/*
 * Status lookup for restaurants: a byte Id, a title, a description and the restaurants that use
 * it, starting as an empty set.
 */
namespace AlvoFen.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(RestaurantStatusMetadata))]
    public partial class TblRestaurantStatu
    {
        public TblRestaurantStatu()
        {
            TblRestaurants = new HashSet<TblRestaurant>();
        }
    
        /// <summary>
        /// Byte key, 0 to 255.
        /// </summary>
        public byte Id { get; set; }
        public string Title { get; set; }
        public string Des { get; set; }
    
        public virtual ICollection<TblRestaurant> TblRestaurants { get; set; }
    }
}
