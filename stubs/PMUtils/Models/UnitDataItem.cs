// Stand-in for the host program's library PMUtils (not served by any registry): survey records.
namespace PMUtils.Models
{
    /// <summary>
    /// One survey record along the road; BeginMileage equals EndMileage for a point sample.
    /// </summary>
    public class UnitDataItem
    {
        public decimal BeginMileage { get; set; }
        public decimal EndMileage { get; set; }
        public decimal[] Values { get; set; }
    }

    public class Disease : UnitDataItem
    {
        public string Name { get; set; }
        public string LevelDes { get; set; }
        public decimal Length { get; set; }
        public decimal Area { get; set; }
    }
}
