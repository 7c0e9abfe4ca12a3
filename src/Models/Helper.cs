namespace AlvoFen.Models
{
    public static class Helper
    {
        /// <summary>تبدیل ي و ك عربی به ی و ک فارسی</summary>
        public static string ToFarsi(this string text)
        {
            return text?.Replace('ي', 'ی').Replace('ك', 'ک');
        }
    }
}
