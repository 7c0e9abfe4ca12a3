namespace AlvoFen.Models
{
    public partial class TblTrip
    {
    }
}
