/*
 * Maps a user to an office through a nullable userID and officeID.
 */
using System;

namespace AlvoFen.Models
{
    public partial class tblUserOffice
    {
        public int ID { get; set; }
        public Nullable<int> userID { get; set; }
        public Nullable<int> officeID { get; set; }
    }
}
