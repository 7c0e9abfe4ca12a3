/*
 * Vehicle type lookup with Title, Description and a nullable IsEnabled flag.
 */
using System;

namespace AlvoFen.Models
{
    public partial class VehicleType
    {
        public int VehicleTypeId { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public Nullable<bool> IsEnabled { get; set; }
    }
}
