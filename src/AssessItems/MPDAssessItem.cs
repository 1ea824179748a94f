/*
 * Fills the MPDl, MPDr and MPDc indicators of every assess unit from the project's SrcMTDTable.
 * DoPre computes all unit values in one call to CalcUnitMTDValueLRM and stores the list under
 * MPDAssessItem1 in ProjectShareData.IntObjectDict. DoUnit, which must run after it, copies the
 * entry for its unit index into the unit's IndicatorDict, and DoPost removes the stored list.
 */
using BAS.Antlr4ExprEval;
using BAS.Antlr4ExprEval.ConstructableObjects;
using BAS.Antlr4ExprEval.Interfaces;
using BAS.Antlr4ExprEval.Utils;
using PMUtils.AssessItems.Models;
using PMUtils.Enumerates;
using PMUtils.Models;
using PMUtils.ProjectAssesss;
using PMUtils.Templates.AssessTemplates;
using PMUtils.Utils;
using System;
using System.Collections.Generic;

namespace PMUtils.AssessItems.AssessItems
{
    public class MPDAssessItem : AssessItemBase
    {
        /// <summary>
        /// Three definitions with default 0M; each one's DefaultValue is also handed to
        /// CalcUnitMTDValueLRM, and each instance serves as a key in the units' IndicatorDict.
        /// </summary>
        protected IndicatorDefinition _outputMPDlIndicatorDefinition = new IndicatorDefinition(IndicatorType.MPDl,
         0M);
        protected IndicatorDefinition _outputMPDrIndicatorDefinition = new IndicatorDefinition(IndicatorType.MPDr,
         0M);
        protected IndicatorDefinition _outputMPDcIndicatorDefinition = new IndicatorDefinition(IndicatorType.MPDc,
       0M);

        public MPDAssessItem()
        {
            _itemName = GetType().Name;
        }



     
        public override bool DoPre(ProjectAssessArgs args)
        {
            try
            {

                List<Tup<AssessUnit, decimal[]>> outputList = null;
                var srcMTDTable = args.Project.SrcMTDTable;
                if (srcMTDTable != null)
                {
                    // Falls back to M1REXtremum when AssessParameter is null or supplies no mode.
                    var mode = args.AssessParameter?.MTDCalcMode ?? MTDCalcMode.M1REXtremum;
                    outputList = srcMTDTable.CalcUnitMTDValueLRM(args.AssessTable.AssessUnitList, mode, _outputMPDlIndicatorDefinition.DefaultValue,
                        _outputMPDrIndicatorDefinition.DefaultValue, _outputMPDcIndicatorDefinition.DefaultValue);
                }

                // Stored even when there is no MTD table, so DoUnit sees null.
                args.ProjectShareData.IntObjectDict[AssessProjectShareDataId.MPDAssessItem1] = outputList;

                return true;
            }
            catch (Exception ex)
            {

                LogHelper.WriteLogFile(string.Format("为工程{0}的做评定前处理时,执行MPDAssessItem方法出现异常：{1}", args.Project.DirectoryInfo.ProjectDirectory, ex.Message));
                return false;
            }
        }
        public override bool DoUnit(ProjectAssessArgs args)
        {

            try
            {
                var indexData =
                    args.ProjectShareData.IntObjectDict[AssessProjectShareDataId.MPDAssessItem1] as List<Tup<AssessUnit, decimal[]>>;
                // Unlike DRAssessItem, missing data is a failure here, so every unit returns false
                // when the project has no MTD table.
                if (indexData == null)
                {
                    return false;
                }
                var unit = args.AssessUnit;

                // Looked up by position, not by the unit held in Item1, so the list must hold one
                // entry per unit in AssessUnitList order; an index out of range is caught and
                // returns false.
                var values = indexData[args.UnitIndex].Item2;

                // Slots 0, 1 and 2 follow the order of the default values passed in DoPre: MPDl,
                // MPDr, MPDc.
                unit.IndicatorDict[_outputMPDlIndicatorDefinition] = values[0];
                unit.IndicatorDict[_outputMPDrIndicatorDefinition] = values[1];
                unit.IndicatorDict[_outputMPDcIndicatorDefinition] = values[2];


                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogFile(string.Format("为工程{0}的评定单元{1}执行MPDAssessItem方法出现异常：{2}", args.Project.DirectoryInfo.ProjectDirectory, args.AssessUnit.ToString(), ex.Message));
                return false;
            }
        }
        public override bool DoPost(ProjectAssessArgs args)
        {
            try
            {
                args.ProjectShareData.IntObjectDict.Remove(AssessProjectShareDataId.MPDAssessItem1);

                return true;
            }
            catch (Exception ex)
            {

                LogHelper.WriteLogFile(string.Format("为工程{0}的做评定后处理时,执行MPDAssessItem方法出现异常：{1}", args.Project.DirectoryInfo.ProjectDirectory, ex.Message));
                return false;
            }
        }
        public override IndicatorDefinition[] GetIndicatorDefinitions()
        {
            return new[] { _outputMPDlIndicatorDefinition, _outputMPDrIndicatorDefinition, _outputMPDcIndicatorDefinition };


        }
        protected override void PostProcess(AssessTemplate template, AssessMatchTemplate matchTemplate)
        {

        }

       /// <summary>
       /// Returns null: this item declares no unit data item list.
       /// </summary>
       public override UnitDataItemListDefinition GetUnitDataItemListDefinition()
        {
            return null;
        }
    }

}
