/*
 * Checks FormulaAssessItem, which evaluates an expression over other indicators, unit presets and
 * survey lists per unit into a custom indicator. The tests hand items to Road.Run in an order that
 * differs from their dependencies. They then check the values per unit or the logged failure.
 */
using BAS.Antlr4ExprEval;
using PMUtils.AssessItems.AssessItems;
using PMUtils.Enumerates;
using PMUtils.Models;

namespace PMUtils.AssessItems.Tests
{
    public class FormulaAssessItemTests
    {
        /// <summary>
        /// The output indicator is custom, defaults to 0 and carries the item's own name, which is
        /// how other formulas refer to it.
        /// </summary>
        private static FormulaAssessItem Formula(string name, string expr)
        {
            return new FormulaAssessItem
            {
                ItemName = name,
                OutputIndicatorDefinition = new IndicatorDefinition(IndicatorType.Custom, 0M) { Name = name },
                Expr = new ExprTree(expr)
            };
        }

        [Fact]
        public void Formula_RunsAfterTheItemsAndFormulasItReads()
        {
            var args = Road.Args();
            args.Project.SrcIRITable = Road.Table<SrcIRITableBase>(1050, 100, 1, 2, 3);
            args.Project.SrcRUTTable = Road.Table<SrcRUTTable>(1050, 100, 5, 7, 9);
            var half = Formula("Half", "RQI / 2");
            var rqi = Formula("RQI", "100 - 10 * IRI - 2 * RD");

            // Half reads RQI, and RQI reads IRI and RD, yet both come first in the list, so the
            // run has to order items by what they read.
            Assert.True(Road.Run(args, half, rqi, new IRIAssessItem(), new RDAssessItem()));

            // Per unit, 100 − 10 × 1 − 2 × 5 = 80, then 66 and 52. Half is each of these halved.
            Assert.Equal(new[] { 80M, 66M, 52M }, Road.Values(args, rqi.OutputIndicatorDefinition));
            Assert.Equal(new[] { 40M, 33M, 26M }, Road.Values(args, half.OutputIndicatorDefinition));
        }

        [Theory]
        [InlineData("IRIA")]
        [InlineData("iri_A")]
        [InlineData("a")]
        public void Formula_FindsAnIndicatorByTypeAndNameOrByName(string variable)
        {
            var args = Road.Args();
            args.Project.SrcIRITable = Road.Table<SrcIRITableBase>(1050, 100, 1, 2, 3);
            var iri = new IRIAssessItem();
            // With the IRI indicator renamed to A, the formula reaches it as type plus name, with
            // or without an underscore, or by name alone, in any letter case.
            iri.GetIndicatorDefinitions()[0].Name = "A";
            var formula = Formula("F", variable + " * 2");

            Assert.True(Road.Run(args, formula, iri));

            Assert.Equal(new[] { 2M, 4M, 6M }, Road.Values(args, formula.OutputIndicatorDefinition));
        }

        [Fact]
        public void Formula_ReadsTheUnitPresets()
        {
            var args = Road.Args();
            var formula = Formula("F", "EndMileage - BeginMileage + UnitIndex");

            Assert.True(Road.Run(args, formula));

            // UnitIndex starts at 0, so the three 100 m units give 100, 101 and 102.
            Assert.Equal(new[] { 100M, 101M, 102M }, Road.Values(args, formula.OutputIndicatorDefinition));
        }

        [Fact]
        public void Formula_ReadsTheSurveyListOfTheUnit()
        {
            var args = Road.Args();
            // Seven samples lie at 1000 to 1120. Five fall in the first unit, and those at 1100
            // and 1120 fall in the second, so a sample on a boundary goes to the unit that begins
            // there.
            args.Project.SrcIRITable = Road.Table<SrcIRITableBase>(1000, 20, 1, 1, 1, 1, 1, 1, 1);
            var formula = Formula("F", "IRIList.Count");

            Assert.True(Road.Run(args, formula));

            Assert.Equal(new[] { 5M, 2M, 0M }, Road.Values(args, formula.OutputIndicatorDefinition));
        }

        [Fact]
        public void Formula_ReadingAnUnknownName_FailsTheUnitAndLogs()
        {
            var args = Road.Args();
            var formula = Formula("Broken", "Nothing * 2");

            // An unknown variable fails every unit. Nothing is written, and the log names the item
            // in brackets.
            Assert.False(Road.Run(args, formula));

            Assert.All(args.AssessTable.AssessUnitList, u => Assert.Empty(u.IndicatorDict));
            Assert.Contains(Road.Log(), l => l.Contains("执行FormulaAssessItem方法(.Broken)出现错误"));
        }
    }
}
