/*
 * Two one-member enums holding negative marker values: Person.Unavailable is -2 and
 * Contract.Unavailable is -1.
 */
namespace AlvoFen.Classes
{
    public enum Person
    {
        Unavailable = -2
    }

    public enum Contract
    {
        Unavailable = -1
    }
}
