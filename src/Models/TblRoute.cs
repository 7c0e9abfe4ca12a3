namespace AlvoFen.Models
{
    public partial class TblRoute
    {
    }
}
