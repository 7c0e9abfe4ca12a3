using System.Web.Mvc;
using AlvoFen.FilterAttribute;

namespace AlvoFen
{
    public class FilterConfig
    {
        public static void RegisterGlobalFilters(GlobalFilterCollection filters)
        {
            // Registered globally, so LogErrorAttribute runs for every action in every controller.
            filters.Add(new LogErrorAttribute());
        }
    }
}
