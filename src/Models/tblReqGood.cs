/*
 * Line item of a request that holds a good (goodID, goodCode) with an assigned amount, dates,
 * status, description and serial, tied to its request by docID.
 */
using System;
using System.Collections.Generic;

namespace AlvoFen.Models
{
    public partial class tblReqGood
    {
        public tblReqGood()
        {
            // Created empty, so linked tblBarnamehgood rows can be added to a new line without a
            // null check.
            tblBarnamehgoods = new HashSet<tblBarnamehgood>();
        }

        public int ID { get; set; }
        public Nullable<int> goodID { get; set; }
        public Nullable<int> docID { get; set; }
        public string goodCode { get; set; }
        /// <summary>
        /// A decimal, so fractional amounts can be stored, and null means no amount has been set.
        /// </summary>
        public Nullable<decimal> assignNr { get; set; }
        public Nullable<System.DateTime> cDate { get; set; }
        public Nullable<bool> deleted { get; set; }
        public Nullable<System.DateTime> goodDate { get; set; }
        /// <summary>
        /// A nullable bool has three states (true, false and null), and code reading it must handle
        /// null.
        /// </summary>
        public Nullable<bool> barname { get; set; }
        public Nullable<int> status { get; set; }
        public string GoodDescription { get; set; }
        public string Serial { get; set; }

        public virtual ICollection<tblBarnamehgood> tblBarnamehgoods { get; set; }
        public virtual tblGood tblGood { get; set; }
        public virtual tblGoodStatu tblGoodStatu { get; set; }
        public virtual tblRequest tblRequest { get; set; }
    }
}
