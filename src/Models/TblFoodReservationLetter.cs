/*
 * Letter record with a subject, date, number and count, tied to offices and a subsidiary, and
 * owning a set of TblFoodReservationGroup entries that starts empty.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(FoodReservationLetterMetadata))]
    public partial class TblFoodReservationLetter
    {
        public TblFoodReservationLetter()
        {
            TblFoodReservationGroups = new HashSet<TblFoodReservationGroup>();
        }
    
        public int Id { get; set; }
        public string Subject { get; set; }
        public System.DateTime Date { get; set; }
        public string Number { get; set; }
        /// <summary>
        /// Office and OfficeFor are two distinct int fields; beside them sit one TblOffice
        /// reference and one TblSubsidiary reference.
        /// </summary>
        public int Office { get; set; }
        public int OfficeFor { get; set; }
        public int User { get; set; }
        public int Count { get; set; }
    
        public virtual TblOffice TblOffice { get; set; }
        public virtual TblSubsidiary TblSubsidiary { get; set; }
        public virtual ICollection<TblFoodReservationGroup> TblFoodReservationGroups { get; set; }
    }
}
