// Stand-in for the host program's library PMUtils (not served by any registry): assessment units.
using System;
using System.Collections.Generic;
using System.Linq;

namespace PMUtils.Models
{
    public class AssessUnit
    {
        private readonly Dictionary<IndicatorDefinition, decimal> _indicatorDict = new Dictionary<IndicatorDefinition, decimal>();

        public decimal BeginMileage { get; set; }
        public decimal EndMileage { get; set; }
        public decimal PavementWidth { get; set; }
        public Dictionary<IndicatorDefinition, decimal> IndicatorDict => _indicatorDict;

        private decimal Min => Math.Min(BeginMileage, EndMileage);
        private decimal Max => Math.Max(BeginMileage, EndMileage);

        /// <summary>
        /// The share of the distress that lies in the unit, the distress spread evenly along its
        /// length; a point distress is 1 inside the unit, else 0.
        /// </summary>
        public decimal CalcEquallySpacedWeight(Disease disease)
        {
            var begin = Math.Min(disease.BeginMileage, disease.EndMileage);
            var end = Math.Max(disease.BeginMileage, disease.EndMileage);
            if (begin == end)
            {
                return Contains(disease) ? 1 : 0;
            }
            return Math.Max(0, Math.Min(Max, end) - Math.Max(Min, begin)) / (end - begin);
        }

        /// <summary>
        /// A point record lies in the unit when min &lt;= m &lt; max; a record with a length when
        /// it overlaps the unit.
        /// </summary>
        public bool Contains(UnitDataItem item)
        {
            var begin = Math.Min(item.BeginMileage, item.EndMileage);
            var end = Math.Max(item.BeginMileage, item.EndMileage);
            return begin == end ? Min <= begin && begin < Max : Min < end && begin < Max;
        }

        public List<UnitDataItem> ItemsIn(IEnumerable<UnitDataItem> items)
        {
            return items.Where(Contains).ToList();
        }

        public override string ToString()
        {
            return BeginMileage + "-" + EndMileage;
        }
    }

    public class PropertyUnit : AssessUnit
    {
        public string RouteGrade { get; set; }
        public string PavementType { get; set; }
    }
}
