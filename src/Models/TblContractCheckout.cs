/*
 * A checkout row that links a contract and a price series over a FromDate to ToDate range and
 * carries its own Date. It holds no collections.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;

    public partial class TblContractCheckout
    {
        public int Id { get; set; }
        public int Contract { get; set; }
        public int PriceSery { get; set; }
        public System.DateTime FromDate { get; set; }
        public System.DateTime ToDate { get; set; }
        public System.DateTime Date { get; set; }

        public virtual TblContract TblContract { get; set; }
        public virtual TblContractPriceSery TblContractPriceSery { get; set; }
    }
}
