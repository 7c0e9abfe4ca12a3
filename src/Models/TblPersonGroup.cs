/*
 * Byte-keyed lookup for person groups, with Title, Des and member persons.
 */
using System.Collections.Generic;

namespace AlvoFen.Models
{
    public partial class TblPersonGroup
    {
        public TblPersonGroup()
        {
            // Created empty, so TblPersons is not null on a new instance.
            TblPersons = new HashSet<TblPerson>();
        }

        public byte Id { get; set; }
        public string Title { get; set; }
        public string Des { get; set; }

        public virtual ICollection<TblPerson> TblPersons { get; set; }
    }
}
