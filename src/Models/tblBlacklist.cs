/*
 * Pairs a good with an office id, with a cDate and a nullable deleted flag.
 */
namespace AlvoFen.Models
{
    using System;
    
    public partial class tblBlacklist
    {
        public int ID { get; set; }
        /// <summary>
        /// Both ids are nullable, so either can be absent.
        /// </summary>
        public Nullable<int> goodID { get; set; }
        public Nullable<int> officeID { get; set; }
        public Nullable<System.DateTime> cDate { get; set; }
        public Nullable<bool> deleted { get; set; }
    
        public virtual tblGood tblGood { get; set; }
    }
}
