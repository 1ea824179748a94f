/*
 * Fills the RD indicator of each assess unit from the project's SrcRUTTable. DoPre calls
 * CalcUnitRUT once for all units with the configured mode and the indicator's default value and
 * stores the list under RDAssessItem1 in ProjectShareData.IntObjectDict. DoUnit, which must run
 * after it, copies its unit's value into IndicatorDict, and DoPost removes the list.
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
    public class RDAssessItem : AssessItemBase
    {
        protected IndicatorDefinition _outputIndicatorDefinition = new IndicatorDefinition(IndicatorType.RD,
         0M);


        public RDAssessItem()
        {
            _itemName = GetType().Name;
        }
        public override bool DoPre(ProjectAssessArgs args)
        {
            try
            {

                List<Tup<AssessUnit, decimal>> outputList = null;
                var srcRUTTable = args.Project.SrcRUTTable;
                if (srcRUTTable != null)
                {
                    // Falls back to M1AVGAll when AssessParameter is null or supplies no mode.
                    var mode = args.AssessParameter?.RUTCalcMode ?? RUTCalcMode.M1AVGAll;
                    outputList = srcRUTTable.CalcUnitRUT(args.AssessTable.AssessUnitList, mode, _outputIndicatorDefinition.DefaultValue);
                }

                // Stored even when there is no RUT table, so DoUnit sees null.
                args.ProjectShareData.IntObjectDict[AssessProjectShareDataId.RDAssessItem1] = outputList;

                return true;
            }
            catch (Exception ex)
            {

                LogHelper.WriteLogFile(string.Format("为工程{0}的做评定前处理时,执行RDAssessItem方法出现异常：{1}", args.Project.DirectoryInfo.ProjectDirectory, ex.Message));
                return false;
            }
        }
        public override bool DoUnit(ProjectAssessArgs args)
        {

            try
            {
                var listData =
                    args.ProjectShareData.IntObjectDict[AssessProjectShareDataId.RDAssessItem1] as List<Tup<AssessUnit, decimal>>;
                if (listData == null)
                {
                    // No data fails the unit, unlike DRAssessItem, which treats it as success.
                    return false;
                }

                // Indexed by UnitIndex, not matched on Item1, so the list must follow
                // AssessUnitList order; an index out of range is caught and returns false.
                var value = listData[args.UnitIndex].Item2;



                args.AssessUnit.IndicatorDict[_outputIndicatorDefinition] = value;

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogFile(string.Format("为工程{0}的评定单元{1}执行RDAssessItem方法出现异常：{2}", args.Project.DirectoryInfo.ProjectDirectory, args.AssessUnit.ToString(), ex.Message));
                return false;
            }
        }
        public override bool DoPost(ProjectAssessArgs args)
        {
            try
            {
                args.ProjectShareData.IntObjectDict.Remove(AssessProjectShareDataId.RDAssessItem1);

                return true;
            }
            catch (Exception ex)
            {

                LogHelper.WriteLogFile(string.Format("为工程{0}的做评定后处理时,执行RDAssessItem方法出现异常：{1}", args.Project.DirectoryInfo.ProjectDirectory, ex.Message));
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
            return null;
        }
    }

}
