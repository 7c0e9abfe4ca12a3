/*
 * Links a good to a tblInDoc row with a nullable decimal gCount, a deleted flag and cDate.
 */
namespace AlvoFen.Models
{
    using System;
    
    public partial class tblInGood
    {
        public int ID { get; set; }
        public Nullable<int> goodID { get; set; }
        public Nullable<int> docID { get; set; }
        /// <summary>
        /// A null gCount differs from zero, and decimal keeps fractions exact.
        /// </summary>
        public Nullable<decimal> gCount { get; set; }
        public Nullable<bool> deleted { get; set; }
        public Nullable<System.DateTime> cDate { get; set; }
    
        public virtual tblGood tblGood { get; set; }
        public virtual tblInDoc tblInDoc { get; set; }
    }
}
