/*
 * A contractor row with title, description and a status byte; the constructor starts its contracts
 * collection as an empty set.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;

    public partial class TblContractor
    {
        public TblContractor()
        {
            TblContracts = new HashSet<TblContract>();
        }

        public int Id { get; set; }
        public string Title { get; set; }
        public string Des { get; set; }
        public byte Status { get; set; }

        public virtual TblContractorStatu TblContractorStatu { get; set; }
        public virtual ICollection<TblContract> TblContracts { get; set; }
    }
}
