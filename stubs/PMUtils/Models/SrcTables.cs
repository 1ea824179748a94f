// Stand-in for the host program's library PMUtils (not served by any registry): the project's
// survey tables, with the plain per-unit calculations (the calc mode is passed on, not used).
using System;
using System.Collections.Generic;
using System.Linq;
using BAS.Antlr4ExprEval.ConstructableObjects;
using PMUtils.Enumerates;

namespace PMUtils.Models
{
    public class SrcTableBase
    {
        private readonly List<UnitDataItem> _dataList = new List<UnitDataItem>();

        public List<UnitDataItem> DataList => _dataList;

        /// <summary>
        /// The mean of the values at the given indexes of the samples in the unit, or the default where
        /// it has none.
        /// </summary>
        protected decimal Mean(AssessUnit unit, decimal defaultValue, params int[] valueIndexes)
        {
            var values = unit.ItemsIn(_dataList).SelectMany(t => valueIndexes.Select(i => t.Values[i])).ToList();
            return values.Count > 0 ? values.Average() : defaultValue;
        }
    }

    public class SrcIRITableBase : SrcTableBase
    {
        public List<Tup<AssessUnit, decimal>> CalcUnitIRI(List<AssessUnit> units, IRICalcMode mode, decimal defaultValue)
        {
            return units.Select(u => new Tup<AssessUnit, decimal>(u, Mean(u, defaultValue, 0))).ToList();
        }
    }

    public class SrcRUTTable : SrcTableBase
    {
        public List<Tup<AssessUnit, decimal>> CalcUnitRUT(List<AssessUnit> units, RUTCalcMode mode, decimal defaultValue)
        {
            return units.Select(u => new Tup<AssessUnit, decimal>(u, Mean(u, defaultValue, 0))).ToList();
        }
    }

    public class SrcMTDTable : SrcTableBase
    {
        /// <summary>
        /// Per unit: mean left, mean right and mean of both.
        /// </summary>
        public List<Tup<AssessUnit, decimal[]>> CalcUnitMTDValueLRM(List<AssessUnit> units, MTDCalcMode mode,
            decimal defaultL, decimal defaultR, decimal defaultC)
        {
            return units.Select(u => new Tup<AssessUnit, decimal[]>(u,
                new[] { Mean(u, defaultL, 0), Mean(u, defaultR, 1), Mean(u, defaultC, 0, 1) })).ToList();
        }
    }

    public class SrcBUMPTable : SrcTableBase
    {
        /// <summary>
        /// Per unit, cut into windows of spacing metres from its start: the largest height
        /// difference of each window that has samples.
        /// </summary>
        public List<Tup<AssessUnit, List<decimal>>> StatisticsHeightDifference(List<AssessUnit> units, BUMPCalcMode mode, decimal spacing)
        {
            return units.Select(u =>
            {
                var start = Math.Min(u.BeginMileage, u.EndMileage);
                var maxList = u.ItemsIn(DataList)
                    .GroupBy(t => Math.Floor(((t.BeginMileage + t.EndMileage) / 2 - start) / spacing))
                    .OrderBy(g => g.Key)
                    .Select(g => g.Max(t => t.Values.Max()))
                    .ToList();
                return new Tup<AssessUnit, List<decimal>>(u, maxList);
            }).ToList();
        }
    }
}
