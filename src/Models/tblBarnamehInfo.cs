/*
 * Models a tblBarnamehInfo row with optional BarnamehNr and RequestNr, PersoneliNr, office and
 * applicator ids, molahezat and Description text, a store link and dates, together with the
 * tblBarnamehgood rows under it.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class tblBarnamehInfo
    {
        public tblBarnamehInfo()
        {
            // Starts as an empty set so rows can be added to a new instance without a null check.
            this.tblBarnamehgoods = new HashSet<tblBarnamehgood>();
        }
    
        public int ID { get; set; }
        public Nullable<long> BarnamehNr { get; set; }
        public Nullable<long> RequestNr { get; set; }
        public string PersoneliNr { get; set; }
        public Nullable<int> officeID { get; set; }
        public string molahezat { get; set; }
        public string Description { get; set; }
        public Nullable<int> storeID { get; set; }
        public Nullable<System.DateTime> BDate { get; set; }
        /// <summary>
        /// Every column but ID is nullable, so deleted and isCancel can be true, false or null, and
        /// null is its own case.
        /// </summary>
        public Nullable<bool> deleted { get; set; }
        public Nullable<int> applicatorID { get; set; }
        public Nullable<System.DateTime> cDate { get; set; }
        public Nullable<bool> isCancel { get; set; }
    
        public virtual ICollection<tblBarnamehgood> tblBarnamehgoods { get; set; }
        public virtual tblGoodStroe tblGoodStroe { get; set; }
    }
}
