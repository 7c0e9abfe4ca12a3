/*
 * Models a form with formName and originalFormName, linked to the tblRoleForm rows that reference
 * it.
 */
namespace AlvoFen.Models
{
    using System.Collections.Generic;
    
    public partial class tblForm
    {
        public tblForm()
        {
            // Starts as an empty set, which avoids null checks on new forms.
            this.tblRoleForms = new HashSet<tblRoleForm>();
        }
    
        public int ID { get; set; }
        public string formName { get; set; }
        public string originalFormName { get; set; }
    
        public virtual ICollection<tblRoleForm> tblRoleForms { get; set; }
    }
}
