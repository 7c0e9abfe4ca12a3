/*
 * A result payload with message text, success flag, type, id and a separate warning text.
 */
namespace AlvoFen.Models
{
    public class Message
    {
        public string Msg { get; set; }
        public bool Result { get; set; }
        public string Type { get; set; }
        public int Id { get; set; }
        public string MsgWarning { get; set; }
    }
}
