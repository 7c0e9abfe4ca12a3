/*
 * Links a tblBarnamehInfo row to a tblReqGood row, with a nullable deleted flag and cDate.
 */
namespace AlvoFen.Models
{
    using System;
    
    public partial class tblBarnamehgood
    {
        public int ID { get; set; }
        /// <summary>
        /// Both ids are nullable, so a row can exist with either link missing.
        /// </summary>
        public Nullable<int> BarnamehID { get; set; }
        public Nullable<int> ReqGoodsID { get; set; }
        public Nullable<bool> deleted { get; set; }
        public Nullable<System.DateTime> cDate { get; set; }
    
        public virtual tblBarnamehInfo tblBarnamehInfo { get; set; }
        public virtual tblReqGood tblReqGood { get; set; }
    }
}
