/*
 * Bed status entity with a byte key, title, description and colour; its annotations come from
 * BedStatusMetadata.
 */
namespace AlvoFen.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(BedStatusMetadata))]
    public partial class TblBedStatu
    {
        public TblBedStatu()
        {
            // Empty sets let a new status take related beds and history rows without a null check.
            this.TblBeds = new HashSet<TblBed>();
            this.TblBedStatusHistories = new HashSet<TblBedStatusHistory>();
        }
    
        public byte Id { get; set; }
        public string Title { get; set; }
        public string Des { get; set; }
        public string Color { get; set; }
    
        public virtual ICollection<TblBed> TblBeds { get; set; }
        public virtual ICollection<TblBedStatusHistory> TblBedStatusHistories { get; set; }
    }
}
