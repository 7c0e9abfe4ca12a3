/*
 * Models one logged bed status change: which bed, the byte status, the user who made it, Des text
 * and its date.
 */
namespace AlvoFen.Models
{
    using System;
    
    public partial class TblBedStatusHistory
    {
        /// <summary>
        /// A long key, so ids can go beyond the int range used by Bed and User.
        /// </summary>
        public long Id { get; set; }
        public int Bed { get; set; }
        public byte Status { get; set; }
        public int User { get; set; }
        public string Des { get; set; }
        public System.DateTime Date { get; set; }
    
        public virtual TblUser TblUser { get; set; }
        public virtual TblBed TblBed { get; set; }
        public virtual TblBedStatu TblBedStatu { get; set; }
    }
}
