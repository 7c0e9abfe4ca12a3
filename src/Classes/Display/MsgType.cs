/*
 * Defines three message kinds; Name returns the lowercase enum name, for example "warning" for
 * Warning.
 */
namespace AlvoFen.Classes.Display
{
    public enum MsgType
    {
        Error,
        Success,
        Warning
    }

    public static class MsgTypeExtensions
    {
        public static string Name(this MsgType type)
        {
            return type.ToString().ToLowerInvariant();
        }
    }
}
