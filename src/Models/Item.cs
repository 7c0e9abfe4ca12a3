/*
 * A plain pair of an integer id and a title, with no behavior.
 */
namespace AlvoFen.Models
{
    public class Item
    {
        public int Id { get; set; }
        public string Title { get; set; }
    }
}
