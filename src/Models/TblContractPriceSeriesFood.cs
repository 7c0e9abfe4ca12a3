/*
 * Entity pairing a contract price series with a contract food row, carrying Price and FreePrice as
 * ints; annotations come from ContractPriceSeriesFoodMetadata.
 */
namespace AlvoFen.Models
{
    using System.ComponentModel.DataAnnotations;

    [MetadataType(typeof(ContractPriceSeriesFoodMetadata))]
    public partial class TblContractPriceSeriesFood
    {
        public int Id { get; set; }
        public int ContractPriceSeries { get; set; }
        public int ContractFood { get; set; }
        public int Price { get; set; }
        public int FreePrice { get; set; }
    
        public virtual TblContractFood TblContractFood { get; set; }
        public virtual TblContractPriceSery TblContractPriceSery { get; set; }
    }
}
