/*
 * Assigns a vehicle and a driver to a trip by integer keys, with navigation properties to the
 * person, the vehicle and the trip.
 */
namespace AlvoFen.Models
{
    public partial class TblTripVehicle
    {
        public int Id { get; set; }
        public int Trip { get; set; }
        public int Vehicle { get; set; }
        public int Driver { get; set; }

        public virtual TblPerson TblPerson { get; set; }
        public virtual TblVehicle TblVehicle { get; set; }
        public virtual TblTrip TblTrip { get; set; }
    }
}
