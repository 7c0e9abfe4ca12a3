/*
 * Entity linking one food to one contract, with its own initial, used and remaining quota counts
 * and collections of per-restaurant rows and price series entries; annotations come from
 * ContractFoodMetadata.
 */
namespace AlvoFen.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(ContractFoodMetadata))]
    public partial class TblContractFood
    {
        public TblContractFood()
        {
            // Both collections start empty so new links can be attached before saving.
            this.TblContractFoodRestaurants = new HashSet<TblContractFoodRestaurant>();
            this.TblContractPriceSeriesFoods = new HashSet<TblContractPriceSeriesFood>();
        }
    
        public int Id { get; set; }
        public int Food { get; set; }
        public int Contract { get; set; }
        public int InitialQuota { get; set; }
        public int UsedQuota { get; set; }
        public int RemainingQuota { get; set; }
    
        public virtual TblContract TblContract { get; set; }
        public virtual TblFood TblFood { get; set; }
        public virtual ICollection<TblContractFoodRestaurant> TblContractFoodRestaurants { get; set; }
        public virtual ICollection<TblContractPriceSeriesFood> TblContractPriceSeriesFoods { get; set; }
    }
}
