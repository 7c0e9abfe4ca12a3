/*
 * Models a good with gName, gUnit, show and isDefault flags, an optional minRequset amount and a
 * store link, plus its tblBlacklist, tblInGood and tblReqGood rows.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class tblGood
    {
        public tblGood()
        {
            // The three sets start empty so a new good can collect related rows without null
            // checks.
            this.tblBlacklists = new HashSet<tblBlacklist>();
            this.tblInGoods = new HashSet<tblInGood>();
            this.tblReqGoods = new HashSet<tblReqGood>();
        }
    
        public int ID { get; set; }
        public string gName { get; set; }
        public string gUnit { get; set; }
        public Nullable<bool> show { get; set; }
        public Nullable<bool> isDefault { get; set; }
        /// <summary>
        /// All columns but ID are nullable, and null flags or a null minRequset are distinct from
        /// false or zero.
        /// </summary>
        public Nullable<decimal> minRequset { get; set; }
        public Nullable<System.DateTime> cDate { get; set; }
        public Nullable<bool> deleted { get; set; }
        public Nullable<int> store { get; set; }
    
        public virtual ICollection<tblBlacklist> tblBlacklists { get; set; }
        public virtual tblGoodStroe tblGoodStroe { get; set; }
        public virtual ICollection<tblInGood> tblInGoods { get; set; }
        public virtual ICollection<tblReqGood> tblReqGoods { get; set; }
    }
}
