/*
 * Records a checkout for a contract at a restaurant covering FromDate to ToDate, made by a user on
 * Date and optionally tied to a price series.
 */
namespace AlvoFen.Models
{
    using System;

    public partial class TblContractRestaurantCheckout
    {
        public int Id { get; set; }
        public int Contract { get; set; }
        public int Restaurant { get; set; }
        public System.DateTime FromDate { get; set; }
        public System.DateTime ToDate { get; set; }
        public int User { get; set; }
        public System.DateTime Date { get; set; }
        /// <summary>
        /// RemoveDate and RemoveUser are nullable while Remove is a required bool, so a row can
        /// carry the flag without a removal date or user.
        /// </summary>
        public Nullable<System.DateTime> RemoveDate { get; set; }
        public Nullable<int> RemoveUser { get; set; }
        public bool Remove { get; set; }
        public Nullable<int> PriceSery { get; set; }
    
        public virtual TblUser TblUser { get; set; }
        public virtual TblUser TblUser1 { get; set; }
        public virtual TblContract TblContract { get; set; }
        public virtual TblContractPriceSery TblContractPriceSery { get; set; }
        public virtual TblRestaurant TblRestaurant { get; set; }
    }
}
