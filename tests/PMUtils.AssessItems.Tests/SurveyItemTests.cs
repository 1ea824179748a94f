/*
 * Checks the survey items that average or count source samples per unit: IRI, rut depth, texture
 * depth and height differences. One more test covers an item whose source table is missing. Each
 * test builds the road, fills one source table and compares per-unit indicator values.
 */
using System.Linq;
using BAS.Antlr4ExprEval;
using PMUtils.AssessItems.AssessItems;
using PMUtils.Models;

namespace PMUtils.AssessItems.Tests
{
    public class SurveyItemTests
    {
        [Fact]
        public void IRI_GivesEachUnitTheMeanOfItsSamples()
        {
            var args = Road.Args();
            // Ten samples lie every 20 m. Those from 2.0 to 2.8 in unit one average 2.4, and 3, 3,
            // 3, 4 and 4 in unit two average 3.4. Unit three has none and gets 0.
            args.Project.SrcIRITable = Road.Table<SrcIRITableBase>(1000, 20, 2.0M, 2.2M, 2.4M, 2.6M, 2.8M, 3, 3, 3, 4, 4);
            var item = new IRIAssessItem();

            Assert.True(Road.Run(args, item));

            Assert.Equal(new[] { 2.4M, 3.4M, 0M }, Road.Values(args, item.GetIndicatorDefinitions()[0]));
            // IRI leaves no shared project data behind.
            Assert.Empty(args.ProjectShareData.IntObjectDict);
        }

        [Fact]
        public void RD_GivesEachUnitTheMeanOfItsRutDepths()
        {
            var args = Road.Args();
            // There is one depth per unit, at 1050, 1150 and 1250, so each mean is the sample
            // itself.
            args.Project.SrcRUTTable = Road.Table<SrcRUTTable>(1050, 100, 5, 7, 9);
            var item = new RDAssessItem();

            Assert.True(Road.Run(args, item));

            Assert.Equal(new[] { 5M, 7M, 9M }, Road.Values(args, item.GetIndicatorDefinitions()[0]));
        }

        [Fact]
        public void MPD_GivesLeftRightAndMeanTextureDepth()
        {
            var args = Road.Args();
            args.Project.SrcMTDTable = new SrcMTDTable();
            // Each sample holds a left and a right value. Unit one averages 0.6 and 0.8 to 0.7 on
            // the left, 0.8 and 1.0 to 0.9 on the right, and 0.8 overall.
            args.Project.SrcMTDTable.DataList.AddRange(new[] { Road.Sample(1010, 0.6M, 0.8M), Road.Sample(1030, 0.8M, 1.0M), Road.Sample(1150, 0.5M, 0.7M) });
            var item = new MPDAssessItem();

            Assert.True(Road.Run(args, item));

            var indicators = item.GetIndicatorDefinitions();
            var unit1 = args.AssessTable.AssessUnitList[0].IndicatorDict;
            Assert.Equal(new[] { 0.7M, 0.9M, 0.8M }, indicators.Select(d => unit1[d]));
            Assert.Equal(new[] { 0.5M, 0.7M, 0.6M }, indicators.Select(d => args.AssessTable.AssessUnitList[1].IndicatorDict[d]));
        }

        [Theory]
        [InlineData(null, 1, 1, 1)]
        [InlineData("HD >= 50", 1, 0, 2)]
        [InlineData("HD >= 50 && Unit.PavementWidth > 4", 1, 2, 0)]
        public void PB_CountsEachHeightDifferenceInOneClass(string pb3Condition, int pb1, int pb2, int pb3)
        {
            var args = Road.Args();
            // Heights 10, 25, 60 and 85 all lie in unit one. With no PB3 condition given, one each
            // falls in PB1, PB2 and PB3.
            args.Project.SrcBUMPTable = Road.Table<SrcBUMPTable>(1005, 20, 10, 25, 60, 85);
            var item = new PBAssessItem { PB3ConditionExpr = pb3Condition == null ? null : new ExprTree(pb3Condition) };

            Assert.True(Road.Run(args, item));

            // With HD >= 50, both 60 and 85 go to PB3 and none to PB2. With the width test, the
            // condition never holds on a 3.75 m road, so those two go to PB2.
            Assert.Equal(new[] { (decimal)pb1, pb2, pb3 }, item.GetIndicatorDefinitions().Select(d => args.AssessTable.AssessUnitList[0].IndicatorDict[d]));
        }

        [Fact]
        public void ItemWithoutItsTable_PreSucceedsAndUnitFails()
        {
            var args = Road.Args();
            // DoUnit is called directly here, so the unit it works on is set by hand.
            args.AssessUnit = args.AssessTable.AssessUnitList[0];
            var item = new RDAssessItem();

            // There is no rut table, yet preparation still succeeds. The unit then fails and gets
            // no value.
            Assert.True(item.DoPre(args));
            Assert.False(item.DoUnit(args));
            Assert.Empty(args.AssessUnit.IndicatorDict);
        }
    }
}
