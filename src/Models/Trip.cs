/*
 * Trip record with route, vehicle type, origin and destination cities, driver, vehicle, three
 * prices, flight details and capacity, and most of its columns are nullable.
 */
using System;

namespace AlvoFen.Models
{
    public partial class Trip
    {
        public int TripId { get; set; }
        public Nullable<int> TravelRouteId { get; set; }
        public Nullable<byte> VehicleTypeId { get; set; }
        public Nullable<DateTime> DepartureDateTime { get; set; }

        /// <summary>
        /// Departure and end dates are stored both as DateTime values and as separate strings
        /// (DepartureDateFa, DepartureEndDateFa, TimeFa), and nothing here keeps the two in step.
        /// </summary>
        public string DepartureDateFa { get; set; }
        
        public string TimeFa { get; set; }
        
        public string Description { get; set; }
        public Nullable<bool> IsEnabled { get; set; }

        public string DepartureEndDateFa { get; set; }
        
        /// <summary>
        /// Unlike DepartureDateTime, this is not nullable, so it is DateTime.MinValue on a new
        /// instance until it is set.
        /// </summary>
        public DateTime DepartureEndDateTime { get; set; }
        public Nullable<short> OriginCityId { get; set; }
        public Nullable<short> DestinationCityId { get; set; }
        public Nullable<int> DriverId { get; set; }
        public Nullable<int> VehicleId { get; set; }
        
        public Nullable<int> FirstAgePrice { get; set; }
        
        public Nullable<int> MiddleAgePrice { get; set; }
        
        public Nullable<int> AgePrice { get; set; }
        public string AirlineName { get; set; }
        public string FlightNumber { get; set; }

        public Nullable<int> Capacity { get; set; }

        /// <summary>
        /// Trip1 and Trip2 both refer back to the Trip type itself.
        /// </summary>
        public virtual Trip Trip1 { get; set; }
        public virtual Trip Trip2 { get; set; }
    }
}
