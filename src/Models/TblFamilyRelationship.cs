/*
 * Models a family relationship kind keyed by a byte, with the booking requests, persons and person
 * relationships that use it.
 */
namespace AlvoFen.Models
{
    using System.Collections.Generic;
    
    public partial class TblFamilyRelationship
    {
        public TblFamilyRelationship()
        {
            // The three sets start empty so a new kind can collect rows without null checks.
            this.TblBookingRequests = new HashSet<TblBookingRequest>();
            this.TblPersons = new HashSet<TblPerson>();
            this.TblPersonRelationships = new HashSet<TblPersonRelationship>();
        }
    
        public byte Id { get; set; }
        public string Title { get; set; }
    
        public virtual ICollection<TblBookingRequest> TblBookingRequests { get; set; }
        public virtual ICollection<TblPerson> TblPersons { get; set; }
        public virtual ICollection<TblPersonRelationship> TblPersonRelationships { get; set; }
    }
}
