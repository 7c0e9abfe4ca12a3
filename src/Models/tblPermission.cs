/*
 * Holds a user's canEdit, canDelete and canInsert flags for one request, whose docID is reached
 * through tblRequest, between startDate and endDate. The deleted flag is nullable, as are all the
 * other flags.
 */
using System;

namespace AlvoFen.Models
{
    public partial class tblPermission
    {
        public int ID { get; set; }
        public Nullable<int> docID { get; set; }
        public Nullable<bool> canEdit { get; set; }
        public Nullable<bool> canDelete { get; set; }
        public Nullable<bool> canInsert { get; set; }
        public Nullable<System.DateTime> startDate { get; set; }
        public Nullable<System.DateTime> endDate { get; set; }
        public Nullable<bool> deleted { get; set; }
        public Nullable<int> userID { get; set; }

        public virtual tblRequest tblRequest { get; set; }
    }
}
