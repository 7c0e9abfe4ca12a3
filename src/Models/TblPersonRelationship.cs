namespace AlvoFen.Models
{
    public partial class TblPersonRelationship
    {
    }
}
