/*
 * A department shift row running from StartDate to EndDate, with a RestCount and a Remove flag. It
 * holds the food reservation groups tied to it, a set the constructor starts empty.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;

    public partial class TblFoodReservationShift
    {
        public TblFoodReservationShift()
        {
            TblFoodReservationGroups = new HashSet<TblFoodReservationGroup>();
        }

        public int Id { get; set; }
        public int Department { get; set; }
        public System.DateTime StartDate { get; set; }
        public System.DateTime EndDate { get; set; }
        public int RestCount { get; set; }
        public bool Remove { get; set; }

        public virtual TblOfficeDepartment TblOfficeDepartment { get; set; }
        public virtual ICollection<TblFoodReservationGroup> TblFoodReservationGroups { get; set; }
    }
}
