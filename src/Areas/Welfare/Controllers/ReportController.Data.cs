using System.Web.Mvc;
using AlvoFen.Implementations;
using AlvoFen.Interfaces;
using AlvoFen.Models;

namespace AlvoFen.Areas.Welfare.Controllers
{
    public partial class ReportController
    {
        private readonly dbEntities _db;
        private readonly IUnitOfWork _unitOfWork;

        /// <summary>
        /// Each controller instance creates its own context and unit of work, and both are released
        /// in Dispose.
        /// </summary>
        public ReportController()
        {
            _db = new dbEntities();
            _unitOfWork = new UnitOfWork<dbEntities>();
        }

        // داده گزارش (TempData["res"]) پس از یک بار نمایش یا بدون نمایش اقلام در دسترس نیست
        private ActionResult ReportDataMissing()
        {
            TempData["errorToast"] = "اطلاعات گزارش در دسترس نیست؛ گزارش را دوباره نمایش دهید.";
            return PartialView("_Message");
        }

        protected override void Dispose(bool disposing)
        {
            // Both contexts are disposed only on the disposing path, never from a finalizer.
            if (disposing)
            {
                _db.Dispose();
                _unitOfWork.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
