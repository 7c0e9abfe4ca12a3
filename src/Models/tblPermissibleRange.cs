/*
 * Per-user range for a month, where startDay and endDay bound days for monthID, and every field
 * except ID is nullable.
 */
using System;

namespace AlvoFen.Models
{
    public partial class tblPermissibleRange
    {
        public int ID { get; set; }
        public Nullable<int> monthID { get; set; }
        public Nullable<int> startDay { get; set; }
        public Nullable<int> endDay { get; set; }
        public Nullable<int> userID { get; set; }
    }
}
