/*
 * Models an agent row with an int key, Title, Des, a bool Status and the TblEntryDocument rows
 * linked to it.
 */
namespace AlvoFen.Models
{
    using System.Collections.Generic;

    public partial class TblAgent
    {
        public TblAgent()
        {
            // Starts as an empty set so documents can be added to a new agent without a null
            // check.
            this.TblEntryDocuments = new HashSet<TblEntryDocument>();
        }
    
        public int Id { get; set; }
        public string Title { get; set; }
        public string Des { get; set; }
        public bool Status { get; set; }
    
        public virtual ICollection<TblEntryDocument> TblEntryDocuments { get; set; }
    }
}
