/*
 * Status lookup with a byte key, a title and a Next string, holding the status history entries
 * that point to it.
 */
namespace AlvoFen.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(FoodReservationStatusMetadata))]
    public partial class TblFoodReservationStatu
    {
        public TblFoodReservationStatu()
        {
            TblFoodReservationStatusHistories = new HashSet<TblFoodReservationStatusHistory>();
        }
    
        public byte Id { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Next is free text; no code in this class reads or checks it.
        /// </summary>
        public string Next { get; set; }
    
        public virtual ICollection<TblFoodReservationStatusHistory> TblFoodReservationStatusHistories { get; set; }
    }
}
