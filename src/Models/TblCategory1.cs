/*
 * A category row with an id and title; the constructor starts its set of products empty.
 */
namespace AlvoFen.Models
{
    using System;
    using System.Collections.Generic;

    public partial class TblCategory1
    {
        public TblCategory1()
        {
            TblProducts = new HashSet<TblProduct>();
        }

        public int Id { get; set; }
        public string Title { get; set; }

        public virtual ICollection<TblProduct> TblProducts { get; set; }
    }
}
