/*
 * Models a tblInDoc row with docNr, an optional DocNumber, inDate, user, source, type id and
 * store, plus the tblInGood rows under it.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;
    
    public partial class tblInDoc
    {
        public tblInDoc()
        {
            // Starts as an empty set so rows can be added to a new document without a null check.
            this.tblInGoods = new HashSet<tblInGood>();
        }
    
        public int ID { get; set; }
        public string docNr { get; set; }
        public Nullable<System.DateTime> inDate { get; set; }
        public Nullable<int> userID { get; set; }
        public string source { get; set; }
        public string description { get; set; }
        public Nullable<System.DateTime> cDate { get; set; }
        public Nullable<bool> deleted { get; set; }
        /// <summary>
        /// docNr is a string while DocNumber is a nullable long; they are separate values.
        /// </summary>
        public Nullable<int> doceTypeId { get; set; }
        public Nullable<long> DocNumber { get; set; }
        public Nullable<int> DocStore { get; set; }
    
        public virtual ICollection<tblInGood> tblInGoods { get; set; }
    }
}
