/*
 * Request document with number, date, office, applicator and employee, plus its confirmations,
 * permissions and requested goods.
 */
using System;
using System.Collections.Generic;

namespace AlvoFen.Models
{
    public partial class tblRequest
    {
        public tblRequest()
        {
            // The three child collections start empty, so a new request can collect confirmations,
            // permissions and goods before it is saved.
            tblConfirms = new HashSet<tblConfirm>();
            tblPermissions = new HashSet<tblPermission>();
            tblReqGoods = new HashSet<tblReqGood>();
        }

        public int ID { get; set; }
        public string docNr { get; set; }
        public Nullable<System.DateTime> docDate { get; set; }
        public Nullable<int> officeID { get; set; }
        public string Description { get; set; }
        public Nullable<System.DateTime> cDate { get; set; }
        public Nullable<bool> deleted { get; set; }
        public Nullable<int> applicatorID { get; set; }
        /// <summary>
        /// A string, unlike the integer applicatorID and officeID.
        /// </summary>
        public string employeeID { get; set; }

        public virtual ICollection<tblConfirm> tblConfirms { get; set; }
        public virtual ICollection<tblPermission> tblPermissions { get; set; }
        public virtual ICollection<tblReqGood> tblReqGoods { get; set; }
    }
}
