/*
 * Models one status value for bed receptions, keyed by a byte, with the receptions that carry it.
 */
namespace AlvoFen.Models
{
    using System.Collections.Generic;
    
    public partial class TblBedReceptionStatu
    {
        public TblBedReceptionStatu()
        {
            // Starts as an empty set so a new status can collect receptions without a null check.
            this.TblBedReceptions = new HashSet<TblBedReception>();
        }
    
        public byte Id { get; set; }
        public string Title { get; set; }
        public string Des { get; set; }
    
        public virtual ICollection<TblBedReception> TblBedReceptions { get; set; }
    }
}
