/*
 * Contract entity with a title, body, number, start and end dates, a status byte, an amount and
 * three quota counters. It links to its contractor, its status row, and collections of restaurant,
 * food, price series, checkout and food reservation rows. Annotations come from ContractMetadata.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(ContractMetadata))]
    public partial class TblContract
    {
        public TblContract()
        {
            // All six collections start as empty HashSets, so related rows can be added to a new
            // contract before it is saved.
            this.TblContractRestaurants = new HashSet<TblContractRestaurant>();
            this.TblContractCheckouts = new HashSet<TblContractCheckout>();
            this.TblContractFoods = new HashSet<TblContractFood>();
            this.TblContractPriceSeries = new HashSet<TblContractPriceSery>();
            this.TblContractRestaurantCheckouts = new HashSet<TblContractRestaurantCheckout>();
            this.TblFoodReservations = new HashSet<TblFoodReservation>();
        }
    
        public int Id { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Contractor holds an integer key next to the TblContractor navigation member, as the byte
        /// Status does next to TblContractStatu.
        /// </summary>
        public int Contractor { get; set; }
        public string Body { get; set; }
        public System.DateTime StartDate { get; set; }
        public System.DateTime EndDate { get; set; }
        public string Number { get; set; }
        public byte Status { get; set; }
        /// <summary>
        /// Nothing in this class ties InitialQuota, UsedQuota and RemainingQuota together; they are
        /// independent ints.
        /// </summary>
        public int InitialQuota { get; set; }
        public long Amount { get; set; }
        public int RemainingQuota { get; set; }
        public int UsedQuota { get; set; }
    
        /// <summary>
        /// Virtual navigation members let Entity Framework build proxies that load related rows
        /// lazily.
        /// </summary>
        public virtual ICollection<TblContractRestaurant> TblContractRestaurants { get; set; }
        public virtual TblContractor TblContractor { get; set; }
        public virtual TblContractStatu TblContractStatu { get; set; }
        public virtual ICollection<TblContractCheckout> TblContractCheckouts { get; set; }
        public virtual ICollection<TblContractFood> TblContractFoods { get; set; }
        public virtual ICollection<TblContractPriceSery> TblContractPriceSeries { get; set; }
        public virtual ICollection<TblContractRestaurantCheckout> TblContractRestaurantCheckouts { get; set; }
        public virtual ICollection<TblFoodReservation> TblFoodReservations { get; set; }
    }
}
