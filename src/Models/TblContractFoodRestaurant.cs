/*
 * Ties a food contract to a restaurant with initial, used and remaining quota counts.
 */
namespace AlvoFen.Models
{
    public partial class TblContractFoodRestaurant
    {
        public int Id { get; set; }
        public int Restaurant { get; set; }
        public int ContractFood { get; set; }
        /// <summary>
        /// The three quota values are each set on their own; this class computes none of them from
        /// the others.
        /// </summary>
        public int InitialQuota { get; set; }
        public int UsedQuota { get; set; }
        public int RemainingQuota { get; set; }
    
        public virtual TblContractFood TblContractFood { get; set; }
        public virtual TblRestaurant TblRestaurant { get; set; }
    }
}
