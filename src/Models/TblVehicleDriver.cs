/*
 * Links a person to a vehicle by the Person and Vehicle keys, with navigation properties to both.
 */
namespace AlvoFen.Models
{
    public partial class TblVehicleDriver
    {
        public int Id { get; set; }
        public int Person { get; set; }
        public int Vehicle { get; set; }

        public virtual TblPerson TblPerson { get; set; }
        public virtual TblVehicle TblVehicle { get; set; }
    }
}
