/*
 * Checks the damage-ratio item. Each test builds the three-unit road from Road, adds distresses to
 * the project, runs the item and reads back one value per unit. The exceptions call DoPre directly
 * or check a failure. Expected ratios are damaged area over the 375 m² of one unit, times 100.
 */
using System;
using BAS.Antlr4ExprEval;
using PMUtils.AssessItems.AssessItems;
using PMUtils.AssessItems.Models;
using PMUtils.Models;

namespace PMUtils.AssessItems.Tests
{
    public class DRAssessItemTests
    {
        /// <summary>
        /// Distresses go in through the callback before the run. The result is the item's first
        /// indicator, one value per unit in unit order.
        /// </summary>
        private static decimal[] RunDR(Action<Project> addDiseases, DRAssessItem item)
        {
            var args = Road.Args();
            addDiseases(args.Project);
            Assert.True(Road.Run(args, item));
            return Road.Values(args, item.GetIndicatorDefinitions()[0]);
        }

        [Fact]
        public void DR_GivesEachUnitItsDamagedShareOfThePavement()
        {
            var item = new DRAssessItem();
            item.Infos.Add(new DRAssessDiseaseInfo());

            // The 1090–1110 distress crosses the 1100 boundary and is split by length, 5 to each
            // side. Unit one gets 6 + 5 = 11, unit two gets 5 and unit three nothing.
            var values = RunDR(p => p.DiseaseList.AddRange(new[] { Road.Disease(1050, 1050, 6), Road.Disease(1090, 1110, 10) }), item);

            Assert.Equal(new[] { 11M * 100 / 375, 5M * 100 / 375, 0M }, values);
        }

        [Fact]
        public void DR_WeighsMatchedDistressesAndDropsFilteredOnes()
        {
            var item = new DRAssessItem { FilterDiseaseExpr = new ExprTree("LevelDes != \"轻\"") };
            item.Infos.Add(new DRAssessDiseaseInfo { MatchDiseaseExpr = new ExprTree("Name == \"龟裂\""), WeightExpr = new ExprTree("1") });
            item.Infos.Add(new DRAssessDiseaseInfo { MatchDiseaseExpr = new ExprTree("Name == \"横向裂缝\""), WeightExpr = new ExprTree("0.2") });

            var values = RunDR(p => p.DiseaseList.AddRange(new[]
            {
                Road.Disease(1010, 1010, 10), Road.Disease(1020, 1020, 5, "横向裂缝", "中"),
                Road.Disease(1030, 1030, 20, "龟裂", "轻"), Road.Disease(1150, 1150, 7, "坑槽")
            }), item);

            // Unit one gets 10 × 1 for the default heavy 龟裂 plus 5 × 0.2 for the 横向裂缝, which gives
            // 11. The light 龟裂 is filtered out, and the 坑槽 in unit two matches no info, so it
            // counts nothing.
            Assert.Equal(new[] { 11M * 100 / 375, 0M, 0M }, values);
        }

        [Fact]
        public void DR_AreaExpressionReplacesTheAreaAndTheRatioStopsAt100()
        {
            var item = new DRAssessItem();
            item.Infos.Add(new DRAssessDiseaseInfo { MeterExpr = new ExprTree("Area * MileageWeight * 0.5") });

            // 500 of 375 m² would be 133%, so unit one stops at 100. The 30 m² point at 1110
            // counts as 15, so MileageWeight is 1 for a point distress lying inside one unit.
            var values = RunDR(p => p.DiseaseList.AddRange(new[] { Road.Disease(1010, 1010, 1000), Road.Disease(1110, 1110, 30) }), item);

            Assert.Equal(new[] { 100M, 15M * 100 / 375, 0M }, values);
        }

        [Fact]
        public void DR_UnitsShortOfTheProject_KeepOnlyTheDistressesOverlappingThem()
        {
            var args = Road.Args();
            // The project now runs past the last unit at 1300, so the distresses beyond it test
            // the cut to the units' range.
            args.Project.EndMileage = 1500;
            var atStart = Road.Disease(1000, 1000, 10);
            var inside = Road.Disease(1290, 1310, 10);
            args.Project.DiseaseList.AddRange(new[] { atStart, inside, Road.Disease(1300, 1400, 10), Road.Disease(1450, 1450, 10) });
            var item = new DRAssessItem();
            item.Infos.Add(new DRAssessDiseaseInfo());

            // A distress at the first unit's start is kept, and so is one crossing 1300. One that
            // only begins at 1300 and one at 1450 are not.
            Assert.True(item.DoPre(args));

            // The rows of the infos stand under key 0 (AssessProjectShareDataId.DRAssessItem1).
            Assert.Equal(new[] { atStart, inside }, ((Disease[][])args.ProjectShareData.IntObjectDict[0])[0]);
        }

        [Fact]
        public void DR_FailingWeightExpression_FailsTheUnit()
        {
            var args = Road.Args();
            args.Project.DiseaseList.Add(Road.Disease(1010, 1010, 10));
            var item = new DRAssessItem();
            // Multiplying the name string by a number fails when evaluated, already at the first
            // unit.
            item.Infos.Add(new DRAssessDiseaseInfo { WeightExpr = new ExprTree("Name * 2") });

            Assert.False(Road.Run(args, item));

            // No indicator is written for the failing unit, and the log names its range and the
            // failing expression.
            Assert.Empty(args.AssessTable.AssessUnitList[0].IndicatorDict);
            Assert.Contains(Road.Log(), l => l.Contains("单元：1000-1100的WeightExpr执行错误"));
        }

        [Fact]
        public void DR_WithoutDistresses_SucceedsAndWritesNothing()
        {
            var args = Road.Args();
            var item = new DRAssessItem();
            item.Infos.Add(new DRAssessDiseaseInfo());

            // With an empty distress list the run still succeeds.
            Assert.True(Road.Run(args, item));

            Assert.All(args.AssessTable.AssessUnitList, u => Assert.Empty(u.IndicatorDict));
        }

        [Fact]
        public void TCIInfo_MatchExpressionString_ParsesAndClears()
        {
            // Setting the string parses it into MatchDiseaseExpr. A whitespace string clears the
            // expression, which then reads back as an empty string.
            var info = new TCIAssessDiseaseInfo { MatchDiseaseExprString = "Name == \"龟裂\"" };
            Assert.Equal("Name == \"龟裂\"", info.MatchDiseaseExpr.Expression);

            info.MatchDiseaseExprString = " ";

            Assert.Null(info.MatchDiseaseExpr);
            Assert.Equal(string.Empty, info.MatchDiseaseExprString);
        }
    }
}
