/*
 * Links an office, and optionally one of its departments, to a restaurant.
 */
namespace AlvoFen.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(OfficeRestaurantMetadata))]
    public partial class TblOfficeRestaurant
    {
        public int Id { get; set; }
        public int Office { get; set; }
        /// <summary>
        /// Nullable, so a link may name an office without naming a department.
        /// </summary>
        public Nullable<int> OfficeDepartment { get; set; }
        public int Restaurant { get; set; }
    
        public virtual TblOffice TblOffice { get; set; }
        public virtual TblOfficeDepartment TblOfficeDepartment { get; set; }
        public virtual TblRestaurant TblRestaurant { get; set; }
    }
}
