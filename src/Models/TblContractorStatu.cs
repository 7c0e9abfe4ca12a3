/*
 * Contractor status lookup entity with a byte key, title and description, listing its contractors;
 * annotations come from ContractorStatusMetadata.
 */
namespace AlvoFen.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(ContractorStatusMetadata))]
    public partial class TblContractorStatu
    {
        public TblContractorStatu()
        {
            // Starts empty so the set is never null on a new instance.
            this.TblContractors = new HashSet<TblContractor>();
        }
    
        public byte Id { get; set; }
        public string Title { get; set; }
        public string Des { get; set; }
    
        public virtual ICollection<TblContractor> TblContractors { get; set; }
    }
}
