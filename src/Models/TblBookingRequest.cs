namespace AlvoFen.Models
{
    public partial class TblBookingRequest
    {
    }
}
