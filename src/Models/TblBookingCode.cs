namespace AlvoFen.Models
{
    public partial class TblBookingCode
    {
    }
}
