/*
 * Room in a restaurant with a number, capacity, description, byte Status and Type codes, and a set
 * of beds that starts empty.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(RoomMetadata))]
    public partial class TblRoom
    {
        public TblRoom()
        {
            TblBeds = new HashSet<TblBed>();
        }
    
        public int Id { get; set; }
        public int Restaurant { get; set; }
        public int Number { get; set; }
        /// <summary>
        /// Status and Type are bytes like the Id of TblRoomStatu and TblRoomType; the lookup
        /// objects below are set on their own.
        /// </summary>
        public byte Status { get; set; }
        public int Capacity { get; set; }
        public string Des { get; set; }
        public byte Type { get; set; }
    
        public virtual ICollection<TblBed> TblBeds { get; set; }
        public virtual TblRestaurant TblRestaurant { get; set; }
        public virtual TblRoomStatu TblRoomStatu { get; set; }
        public virtual TblRoomType TblRoomType { get; set; }
    }
}
