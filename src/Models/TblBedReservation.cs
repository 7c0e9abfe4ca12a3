namespace AlvoFen.Models
{
    using Newtonsoft.Json.Linq;
    using SSO.Ixvano.Models;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(BedReservationMetadata))]
    public partial class TblBedReservation
    {
    }
}
