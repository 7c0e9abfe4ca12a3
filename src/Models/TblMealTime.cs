namespace AlvoFen.Models
{
    using System;

    /// <summary>
    /// ساعت های وعده در پایگاه داده به صورت متن hh:mm:ss نگه داشته می شوند (SQLite نوع time ندارد)
    /// </summary>
    public partial class TblMeal
    {
        public string StartTimeText { get => StartTime.ToString(); set => StartTime = TimeSpan.Parse(value); }
        public string EndTimeText { get => EndTime.ToString(); set => EndTime = TimeSpan.Parse(value); }
        public string ReservationEndTimeText { get => ReservationEndTime.ToString(); set => ReservationEndTime = TimeSpan.Parse(value); }
        public string ReservationDefaultFoodTimeText { get => ReservationDefaultFoodTime.ToString(); set => ReservationDefaultFoodTime = TimeSpan.Parse(value); }
    }
}
