/*
 * Letter is fixed at 2 and Delayed at 5; any other number has no name in this enum.
 */
namespace AlvoFen.Models
{
    public enum TblReservationGroupType
    {
        Letter = 2,
        Delayed = 5
    }
}
