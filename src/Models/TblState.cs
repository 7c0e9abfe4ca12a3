/*
 * State lookup with an Enable flag, and TblCities, created empty in the constructor, holds the
 * cities of the state.
 */
using System.Collections.Generic;

namespace AlvoFen.Models
{
    public partial class TblState
    {
        public TblState()
        {
            TblCities = new HashSet<TblCity>();
        }

        public byte Id { get; set; }
        public string Title { get; set; }
        public bool Enable { get; set; }

        public virtual ICollection<TblCity> TblCities { get; set; }
    }
}
