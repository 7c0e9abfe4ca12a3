/*
 * Contract status lookup entity with a byte key, title and description, listing the contracts that
 * carry it; annotations come from ContractStatusMetadata.
 */
namespace AlvoFen.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(ContractStatusMetadata))]
    public partial class TblContractStatu
    {
        public TblContractStatu()
        {
            this.TblContracts = new HashSet<TblContract>();
        }
    
        public byte Id { get; set; }
        public string Title { get; set; }
        public string Des { get; set; }
    
        public virtual ICollection<TblContract> TblContracts { get; set; }
    }
}
