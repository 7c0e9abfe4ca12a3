/*
 * A store document row. It holds request details, dates, a document type byte and a required
 * store, plus optional links to another store, persons, offices, office departments and agents. It
 * also keeps Temp, Type and Remove flags, a Count, and nullable Old-prefixed fields. Product lines
 * and removed-product lines are kept in two sets that the constructor starts empty.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;

    public partial class TblEntryDocument
    {
        public TblEntryDocument()
        {
            TblEntryDocumentProducts = new HashSet<TblEntryDocumentProduct>();
            TblLandingRemoveProducts = new HashSet<TblLandingRemoveProduct>();
        }

        /// <summary>
        /// Uses a long key, as TblProduct does.
        /// </summary>
        public long Id { get; set; }
        public System.DateTime Date { get; set; }
        public System.DateTime RequestDate { get; set; }
        public string RequestId { get; set; }
        public string RequestReason { get; set; }
        public string Des { get; set; }
        public byte DocumentType { get; set; }
        /// <summary>
        /// A null in any of these nullable ints means that link is absent; Store and User, by
        /// contrast, are always set.
        /// </summary>
        public Nullable<int> Agents { get; set; }
        public int Store { get; set; }
        public Nullable<int> FromStore { get; set; }
        public Nullable<int> ToPerson { get; set; }
        public Nullable<int> FromPerson { get; set; }
        public Nullable<int> ToOffice { get; set; }
        public Nullable<int> FromOffice { get; set; }
        public Nullable<int> ToOfficeDepartment { get; set; }
        public Nullable<int> FromOfficeDepartment { get; set; }
        public int User { get; set; }
        public int Count { get; set; }
        public bool Temp { get; set; }
        public bool Type { get; set; }
        public bool Remove { get; set; }
        /// <summary>
        /// The Old-prefixed values are nullable ints, except OldEmployeeId, which is a string, so
        /// rows may leave all of them empty.
        /// </summary>
        public Nullable<int> OldId { get; set; }
        public Nullable<int> OldUserId { get; set; }
        public Nullable<int> OldOfficeId { get; set; }
        public Nullable<int> OldApplicatorID { get; set; }
        public string OldEmployeeId { get; set; }

        /// <summary>
        /// Stores, persons, offices and departments each have two navigations, a plain one and a
        /// numbered one. The names do not say which key each one follows, so check the model
        /// mapping before using either.
        /// </summary>
        public virtual TblStore TblStore { get; set; }
        public virtual TblStore TblStore1 { get; set; }
        public virtual TblUser TblUser { get; set; }
        public virtual TblPerson TblPerson { get; set; }
        public virtual TblPerson TblPerson1 { get; set; }
        public virtual TblOffice TblOffice { get; set; }
        public virtual TblOffice TblOffice1 { get; set; }
        public virtual TblOfficeDepartment TblOfficeDepartment { get; set; }
        public virtual TblOfficeDepartment TblOfficeDepartment1 { get; set; }
        public virtual TblDocumentType TblDocumentType { get; set; }
        public virtual TblAgent TblAgent { get; set; }
        public virtual ICollection<TblEntryDocumentProduct> TblEntryDocumentProducts { get; set; }
        public virtual ICollection<TblLandingRemoveProduct> TblLandingRemoveProducts { get; set; }
    }
}
