namespace AlvoFen.Resources
{
    using System.Globalization;
    using System.Resources;

    /// <summary>متن های عمومی برنامه</summary>
    public class Public
    {
        private static ResourceManager _resourceManager;

        public static ResourceManager ResourceManager => _resourceManager ?? (_resourceManager = new ResourceManager("AlvoFen.Resources.Public", typeof(Public).Assembly));

        public static CultureInfo Culture { get; set; }

        public static string AddErrorMessage => ResourceManager.GetString("AddErrorMessage", Culture);

        public static string AddSuccessMessage => ResourceManager.GetString("AddSuccessMessage", Culture);

        public static string AddWarning => ResourceManager.GetString("AddWarning", Culture);

        public static string CreateErrorMessage => ResourceManager.GetString("CreateErrorMessage", Culture);

        public static string CreateSuccessMessage => ResourceManager.GetString("CreateSuccessMessage", Culture);

        public static string DeleteErrorMessage => ResourceManager.GetString("DeleteErrorMessage", Culture);

        public static string DeleteSuccessMessage => ResourceManager.GetString("DeleteSuccessMessage", Culture);

        public static string EditErrorMessage => ResourceManager.GetString("EditErrorMessage", Culture);

        public static string EditSuccessMessage => ResourceManager.GetString("EditSuccessMessage", Culture);

        public static string ErrorMessage => ResourceManager.GetString("ErrorMessage", Culture);

        public static string FoodProgramForMealInNull => ResourceManager.GetString("FoodProgramForMealInNull", Culture);

        public static string FoodProgramIsNull => ResourceManager.GetString("FoodProgramIsNull", Culture);

        public static string OfficeQuotaRemains => ResourceManager.GetString("OfficeQuotaRemains", Culture);

        public static string apiurl => ResourceManager.GetString("apiurl", Culture);
    }
}
