/*
 * Models a document type keyed by a byte, with the entry documents of that type.
 */
namespace AlvoFen.Models
{
    using System.Collections.Generic;
    
    public partial class TblDocumentType
    {
        public TblDocumentType()
        {
            // Starts as an empty set so documents can be added to a new type without a null check.
            this.TblEntryDocuments = new HashSet<TblEntryDocument>();
        }
    
        public byte Id { get; set; }
        public string Name { get; set; }
        public string Des { get; set; }
    
        public virtual ICollection<TblEntryDocument> TblEntryDocuments { get; set; }
    }
}
