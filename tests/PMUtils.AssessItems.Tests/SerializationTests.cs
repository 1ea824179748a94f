/*
 * Checks that assess items survive an XML save and load through SerializerManipulator. Names,
 * expressions, spacing and the output indicator come back, null expressions stay null, and a
 * loaded item still runs.
 */
using System.Xml;
using BAS.Antlr4ExprEval;
using PMUtils.AssessItems.AssessItems;
using PMUtils.AssessItems.Models;
using PMUtils.Enumerates;
using PMUtils.Models;
using PMUtils.Xml.ObjectSerialization;

namespace PMUtils.AssessItems.Tests
{
    public class SerializationTests
    {
        private static T RoundTrip<T>(T item)
        {
            // Registration runs before each save, so every test can round-trip on its own.
            RegisterSerializers.Register();
            // The item is saved as a node of a fresh XmlDocument. That node alone is loaded back
            // and cast to the original type.
            var node = SerializerManipulator.Instance.Save(new XmlDocument(), item);
            return (T)SerializerManipulator.Instance.Load(node);
        }

        [Fact]
        public void DR_RoundTripsItsFilterAndInfos()
        {
            var item = new DRAssessItem { ItemName = "DR", FilterDiseaseExpr = new ExprTree("LevelDes != \"轻\"") };
            item.Infos.Add(new DRAssessDiseaseInfo { MatchDiseaseExpr = new ExprTree("Name == \"龟裂\""), WeightExpr = new ExprTree("0.5") });
            item.Infos.Add(new DRAssessDiseaseInfo { MeterExpr = new ExprTree("Area") });

            var loaded = RoundTrip(item);

            Assert.Equal("DR", loaded.ItemName);
            Assert.Equal("LevelDes != \"轻\"", loaded.FilterDiseaseExpr.Expression);
            Assert.Equal(2, loaded.Infos.Count);
            Assert.Equal(new[] { "Name == \"龟裂\"", "0.5" }, new[] { loaded.Infos[0].MatchDiseaseExpr.Expression, loaded.Infos[0].WeightExpr.Expression });
            // The first info had no MeterExpr and the second had no MatchDiseaseExpr, and both
            // stay null after loading.
            Assert.Null(loaded.Infos[0].MeterExpr);
            Assert.Null(loaded.Infos[1].MatchDiseaseExpr);
            Assert.Equal("Area", loaded.Infos[1].MeterExpr.Expression);
        }

        [Fact]
        public void PB_RoundTripsItsSpacingAndConditions()
        {
            var item = new PBAssessItem { StatisticsSpacing = 12.5M, PB1ConditionExpr = new ExprTree("HD >= 15"), PB3ConditionExpr = new ExprTree("HD >= 70") };

            var loaded = RoundTrip(item);

            Assert.Equal(12.5M, loaded.StatisticsSpacing);
            Assert.Equal("HD >= 15", loaded.PB1ConditionExpr.Expression);
            // PB2ConditionExpr was never set and comes back null.
            Assert.Null(loaded.PB2ConditionExpr);
            Assert.Equal("HD >= 70", loaded.PB3ConditionExpr.Expression);
        }

        [Fact]
        public void Formula_RoundTripsItsOutputIndicatorAndExpression()
        {
            var item = new FormulaAssessItem
            {
                OutputIndicatorDefinition = new IndicatorDefinition(IndicatorType.Custom, 100M) { Name = "RQI" },
                Expr = new ExprTree("100 - 10 * IRI")
            };

            var loaded = RoundTrip(item);

            // ItemName was never set, yet the loaded item is named FormulaAssessItem.
            Assert.Equal("FormulaAssessItem", loaded.ItemName);
            // The indicator reads back as its type and name joined by #, and it keeps its default
            // value of 100.
            Assert.Equal("Custom#RQI", loaded.OutputIndicatorDefinition.ToString());
            Assert.Equal(100M, loaded.OutputIndicatorDefinition.DefaultValue);
            Assert.Equal("100 - 10 * IRI", loaded.Expr.Expression);
        }

        [Fact]
        public void BaseOnlyItem_RoundTripsItsNameAndRuns()
        {
            var loaded = RoundTrip(new MPDAssessItem { ItemName = "texture" });
            var args = Road.Args();
            args.Project.SrcMTDTable = new SrcMTDTable();
            args.Project.SrcMTDTable.DataList.Add(Road.Sample(1010, 0.6M, 0.8M));

            Assert.Equal("texture", loaded.ItemName);
            // Only the name was set before saving. The loaded item must still run against a
            // texture table holding one left-and-right sample.
            Assert.True(Road.Run(args, loaded));
        }
    }
}
