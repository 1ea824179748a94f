/*
 * Supplies the IRI indicator of each assessment unit from the project's source IRI table. DoPre
 * computes a value for every unit once and stores the list in project share data. DoUnit then
 * copies the entry at the unit's index into the unit's indicator dictionary, and DoPost removes
 * the entry, so the three must run in that order.
 */
using System;
using System.Collections.Generic;
using BAS.Antlr4ExprEval.ConstructableObjects;
using PMUtils.Enumerates;
using PMUtils.Models;
using PMUtils.ProjectAssesss;
using PMUtils.Templates.AssessTemplates;
using PMUtils.Utils;

namespace PMUtils.AssessItems.AssessItems
{
    public class IRIAssessItem : AssessItemBase
    {
        /// <summary>
        /// IRI-typed indicator built with 0M; its DefaultValue is passed to the table calculation.
        /// </summary>
        protected IndicatorDefinition _outputIndicatorDefinition = new IndicatorDefinition(IndicatorType.IRI, 0M);

        public IRIAssessItem()
        {
            _itemName = this.GetType().Name;
        }
        public override bool DoPre(ProjectAssessArgs args)
        {
            try
            {
                List<Tup<AssessUnit, decimal>> unitIRIList = null;
                SrcIRITableBase srcIRITable = args.Project.SrcIRITable;
                // With no source table the list stays null and is still stored, so every DoUnit
                // call then returns false.
                if (srcIRITable != null)
                {
                    // Without assessment parameters the calculation falls back to Mode0.
                    IRICalcMode mode = args.AssessParameter != null ? args.AssessParameter.IRICalcMode : IRICalcMode.Mode0;
                    // Units are passed in AssessUnitList order, and DoUnit's lookup by UnitIndex
                    // relies on the returned list following that order.
                    unitIRIList = srcIRITable.CalcUnitIRI(args.AssessTable.AssessUnitList, mode, _outputIndicatorDefinition.DefaultValue);
                }
                // Shared per project under IRIAssessItem1 so DoUnit can index by UnitIndex; DoPost
                // removes it.
                args.ProjectShareData.IntObjectDict[AssessProjectShareDataId.IRIAssessItem1] = unitIRIList;
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogFile(string.Format("为工程{0}的做评定前处理时,执行IRIAssessItem方法出现异常：{1}", args.Project.DirectoryInfo.ProjectDirectory, ex.Message));
                return false;
            }
        }
        public override bool DoUnit(ProjectAssessArgs args)
        {
            try
            {
                var  unitIRIList= args.ProjectShareData.IntObjectDict[AssessProjectShareDataId.IRIAssessItem1] as List<Tup<AssessUnit, decimal>>;
                // Returns false without logging when there was no table or DoPre did not run.
                if (unitIRIList == null)
                {
                    return false;
                }
                // An index beyond the list throws and is logged below.
                decimal value = unitIRIList[args.UnitIndex].Item2;
                args.AssessUnit.IndicatorDict[_outputIndicatorDefinition] = value;
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogFile(string.Format("为工程{0}的评定单元{1}执行IRIAssessItem方法出现异常：{2}",
                    args.Project.DirectoryInfo.ProjectDirectory, args.AssessUnit, ex.Message));
                return false;
            }
        }
        public override bool DoPost(ProjectAssessArgs args)
        {
            try
            {
                args.ProjectShareData.IntObjectDict.Remove(AssessProjectShareDataId.IRIAssessItem1);
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogFile(string.Format("为工程{0}的做评定后处理时,执行IRIAssessItem方法出现异常：{1}", args.Project.DirectoryInfo.ProjectDirectory, ex.Message));
                return false;
            }
        }
        public override IndicatorDefinition[] GetIndicatorDefinitions()
        {
            return new[] { _outputIndicatorDefinition };
        }
        protected override void PostProcess(AssessTemplate template, AssessMatchTemplate matchTemplate)
        {
        }
        public override UnitDataItemListDefinition GetUnitDataItemListDefinition()
        {
            // Null: this item needs no per-unit data lists.
            return null;
        }
    }
}
