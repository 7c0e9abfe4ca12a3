// Stand-in for the string extensions of WebGrease's Microsoft.Ajax.Utilities (package WebGrease, not served here).
namespace Microsoft.Ajax.Utilities
{
    public static class AjaxMinExtensions
    {
        public static bool IsNullOrWhiteSpace(this string text) => string.IsNullOrWhiteSpace(text);

        // The string itself, or `other` when the string is null, empty or whitespace.
        public static string IfNullOrWhiteSpace(this string text, string other) =>
            string.IsNullOrWhiteSpace(text) ? other : text;
    }
}
