/*
 * Room type lookup with a byte Id, a title, a description and a set of rooms of that type, empty
 * at first.
 */
namespace AlvoFen.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(RoomTypeMetadata))]
    public partial class TblRoomType
    {
        public TblRoomType()
        {
            TblRooms = new HashSet<TblRoom>();
        }
    
        public byte Id { get; set; }
        public string Title { get; set; }
        public string Des { get; set; }
    
        public virtual ICollection<TblRoom> TblRooms { get; set; }
    }
}
