/*
 * A partial entity class that exposes only an integer ID.
 */
namespace AlvoFen.Models
{
    public partial class Query
    {
        public int ID { get; set; }
    }
}
