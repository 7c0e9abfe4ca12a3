/*
 * Models one bill of lading that links a store, an office and a target person (ToPerson) to the
 * user who made it, with an optional office department and vehicle. Besides Number it keeps
 * MonthNumber, YearNumber and ThisNumber, several Old-prefixed values, and Remove, IsCancel, Temp
 * and Lock flags.
 */
namespace AlvoFen.Models
{
    using System;
    
    public partial class TblBillOfLading
    {
        public long Id { get; set; }
        public System.DateTime Date { get; set; }
        public int ToPerson { get; set; }
        public int Office { get; set; }
        public Nullable<int> OfficeDepartment { get; set; }
        /// <summary>
        /// ReqeustId is a required int, while RequestId below is a nullable long; they are
        /// independent properties, and setting one leaves the other unchanged.
        /// </summary>
        public int ReqeustId { get; set; }
        public string Des { get; set; }
        public int User { get; set; }
        public int Store { get; set; }
        public Nullable<int> OldId { get; set; }
        public string Number { get; set; }
        public Nullable<long> RequestId { get; set; }
        public string OldPersoneli { get; set; }
        public Nullable<int> OldOfficeId { get; set; }
        public string Des2 { get; set; }
        public Nullable<System.DateTime> RequestDate { get; set; }
        /// <summary>
        /// Remove, IsCancel, Temp and Lock are separate bool flags; none is derived from another
        /// here.
        /// </summary>
        public bool Remove { get; set; }
        public Nullable<int> OldApplicatorId { get; set; }
        public bool IsCancel { get; set; }
        public bool Temp { get; set; }
        public Nullable<int> Vehicle { get; set; }
        public string MonthNumber { get; set; }
        public string YearNumber { get; set; }
        /// <summary>
        /// A nullable int, unlike MonthNumber and YearNumber, which are strings.
        /// </summary>
        public Nullable<int> ThisNumber { get; set; }
        public string Carrier { get; set; }
        public bool Lock { get; set; }
    
        public virtual TblOffice TblOffice { get; set; }
        public virtual TblOfficeDepartment TblOfficeDepartment { get; set; }
        public virtual TblPerson TblPerson { get; set; }
        public virtual TblUser TblUser { get; set; }
        public virtual TblVehicle TblVehicle { get; set; }
        public virtual TblStore TblStore { get; set; }
    }
}
