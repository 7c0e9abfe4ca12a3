/*
 * Management unit record with contact fields, a subsidiary key and navigation property, and a set
 * of offices that starts empty.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(ManagementMetadata))]
    public partial class TblManagement
    {
        public TblManagement()
        {
            TblOffices = new HashSet<TblOffice>();
        }
    
        public int Id { get; set; }
        public string Title { get; set; }
        public string Address { get; set; }
        public string Tel { get; set; }
        public string Body { get; set; }
        /// <summary>
        /// Boss and Alternative are nullable, so either may be null; Subsidiary is a required int.
        /// </summary>
        public Nullable<int> Boss { get; set; }
        public Nullable<int> Alternative { get; set; }
        public int Subsidiary { get; set; }
    
        public virtual TblSubsidiary TblSubsidiary { get; set; }
        public virtual ICollection<TblOffice> TblOffices { get; set; }
    }
}
