/*
 * Models a named price series within a contract, valid from FromDate to ToDate and made by a user
 * on CreateDate. It owns the contract checkouts, TblContractPriceSeriesFood rows and restaurant
 * checkouts tied to the series.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;

    public partial class TblContractPriceSery
    {
        public TblContractPriceSery()
        {
            // The three sets start empty so a new series can collect related rows without null
            // checks.
            this.TblContractCheckouts = new HashSet<TblContractCheckout>();
            this.TblContractPriceSeriesFoods = new HashSet<TblContractPriceSeriesFood>();
            this.TblContractRestaurantCheckouts = new HashSet<TblContractRestaurantCheckout>();
        }
    
        public int Id { get; set; }
        public string Title { get; set; }
        public int Contract { get; set; }
        /// <summary>
        /// FromDate and ToDate are both required, and the class does not check that FromDate comes
        /// first.
        /// </summary>
        public System.DateTime FromDate { get; set; }
        public string Des { get; set; }
        public System.DateTime CreateDate { get; set; }
        public int User { get; set; }
        public System.DateTime ToDate { get; set; }
    
        public virtual TblUser TblUser { get; set; }
        public virtual TblContract TblContract { get; set; }
        public virtual ICollection<TblContractCheckout> TblContractCheckouts { get; set; }
        public virtual ICollection<TblContractPriceSeriesFood> TblContractPriceSeriesFoods { get; set; }
        public virtual ICollection<TblContractRestaurantCheckout> TblContractRestaurantCheckouts { get; set; }
    }
}
