/*
 * Log row with userID, operation, tName and rowID, the logDate, ip and computername, the changes
 * text and cDate, and every column except ID is nullable.
 */
using System;

namespace AlvoFen.Models
{
    public partial class tblLog
    {
        public int ID { get; set; }
        public Nullable<int> userID { get; set; }
        public string operation { get; set; }
        public string tName { get; set; }
        public Nullable<int> rowID { get; set; }
        public Nullable<System.DateTime> logDate { get; set; }
        public string ip { get; set; }
        public string computername { get; set; }
        public string changes { get; set; }
        public Nullable<System.DateTime> cDate { get; set; }
    }
}
