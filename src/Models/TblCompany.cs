/*
 * Company record with a byte key, a title, a description and a set of linked TblSubsidiary
 * entries.
 */
namespace AlvoFen.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(CompanyMetadata))]
    public partial class TblCompany
    {
        public TblCompany()
        {
            TblSubsidiaries = new HashSet<TblSubsidiary>();
        }
    
        /// <summary>
        /// Byte key, so it ranges from 0 to 255; TblSubsidiary.Company uses the same type.
        /// </summary>
        public byte Id { get; set; }
        public string Title { get; set; }
        public string Des { get; set; }
    
        public virtual ICollection<TblSubsidiary> TblSubsidiaries { get; set; }
    }
}
