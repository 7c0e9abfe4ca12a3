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

        public ReportController()
        {
            _db = new dbEntities();
            _unitOfWork = new UnitOfWork<dbEntities>();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _db.Dispose();
                _unitOfWork.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
