/*
 * Subsidiary under a company, with a title and description, a byte Company key, and sets of
 * management units and reservation letters that start empty.
 */
namespace AlvoFen.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(SubsidiaryMetadata))]
    public partial class TblSubsidiary
    {
        public TblSubsidiary()
        {
            TblManagements = new HashSet<TblManagement>();
            TblFoodReservationLetters = new HashSet<TblFoodReservationLetter>();
        }
    
        public int Id { get; set; }
        public string Title { get; set; }
        public string Des { get; set; }
        /// <summary>
        /// Byte, matching TblCompany.Id; TblCompany is set separately from it.
        /// </summary>
        public byte Company { get; set; }
    
        public virtual TblCompany TblCompany { get; set; }
        public virtual ICollection<TblManagement> TblManagements { get; set; }
        public virtual ICollection<TblFoodReservationLetter> TblFoodReservationLetters { get; set; }
    }
}
