/*
 * Models a store with GoodStore and description, linked to its tblBarnamehInfo rows and its
 * tblGood rows.
 */
namespace AlvoFen.Models
{
    using System.Collections.Generic;
    
    public partial class tblGoodStroe
    {
        public tblGoodStroe()
        {
            // Both sets start empty so a new store can collect rows without null checks.
            this.tblBarnamehInfoes = new HashSet<tblBarnamehInfo>();
            this.tblGoods = new HashSet<tblGood>();
        }
    
        public int ID { get; set; }
        public string GoodStore { get; set; }
        public string description { get; set; }
    
        public virtual ICollection<tblBarnamehInfo> tblBarnamehInfoes { get; set; }
        public virtual ICollection<tblGood> tblGoods { get; set; }
    }
}
