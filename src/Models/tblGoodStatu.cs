/*
 * Models a good status with GoodStatus and description, and the tblReqGood rows that carry it.
 */
namespace AlvoFen.Models
{
    using System.Collections.Generic;
    
    public partial class tblGoodStatu
    {
        public tblGoodStatu()
        {
            // Starts as an empty set, which avoids null checks on new statuses.
            this.tblReqGoods = new HashSet<tblReqGood>();
        }
    
        public int ID { get; set; }
        public string GoodStatus { get; set; }
        public string description { get; set; }
    
        public virtual ICollection<tblReqGood> tblReqGoods { get; set; }
    }
}
