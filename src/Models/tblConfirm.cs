/*
 * Stores a confirmation result for one tblRequest: docID, a nullable isOK, the seconder id, cDate,
 * and the isAnnually and deleted flags.
 */
namespace AlvoFen.Models
{
    using System;
    
    public partial class tblConfirm
    {
        public int docID { get; set; }
        public Nullable<bool> isOK { get; set; }
        public Nullable<int> seconderID { get; set; }
        public Nullable<System.DateTime> cDate { get; set; }
        public bool isAnnually { get; set; }
        public bool deleted { get; set; }
    
        public virtual tblRequest tblRequest { get; set; }
    }
}
