namespace AlvoFen.Models
{
    using Newtonsoft.Json.Linq;
    using SSO.Ixvano.Models;
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(BedReservationStatusMetadata))]
    public partial class TblBedReservationStatu
    {
    }
}
