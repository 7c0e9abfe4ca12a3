/*
 * A log row: Guid key, title, body, type text, success flag, device text, the acting user's number
 * and a timestamp.
 */
namespace AlvoFen.Models
{
    using System;

    public partial class Log
    {
        public System.Guid Id { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public string Type { get; set; }
        public bool Result { get; set; }
        public string Device { get; set; }
        public int User { get; set; }
        public System.DateTime Time { get; set; }
    }
}
