/*
 * Per-role permission flags for one form (insert, delete, view, search and edit), each nullable,
 * so null is a third state besides true and false.
 */
using System;

namespace AlvoFen.Models
{
    public partial class tblRoleForm
    {
        public int ID { get; set; }
        public Nullable<int> formID { get; set; }
        public Nullable<int> roleID { get; set; }
        public Nullable<bool> canInsert { get; set; }
        public Nullable<bool> canDelete { get; set; }
        public Nullable<bool> canView { get; set; }
        public Nullable<bool> canSearch { get; set; }
        public Nullable<bool> canEdit { get; set; }
        public Nullable<System.DateTime> cDate { get; set; }

        public virtual tblForm tblForm { get; set; }
    }
}
