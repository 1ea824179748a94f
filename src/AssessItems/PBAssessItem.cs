/*
 * Counts height differences per assess unit into the PB1, PB2 and PB3 indicators. DoPre calls
 * StatisticsHeightDifference on the project's SrcBUMPTable with the configured mode and spacing
 * and stores one list per unit under PBAssessItem1 in ProjectShareData.IntObjectDict. DoUnit,
 * which must run after DoPre, sorts each value of its unit into the highest matching class and
 * writes the three counts. DoPost removes the shared list.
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
    public class PBAssessItem : AssessItemBase
    {
        /// <summary>
        /// Optional class conditions. Each sees the variables Unit and HD; a null expression falls
        /// back to the fixed thresholds in DoUnit.
        /// </summary>
        protected ExprTree _PB1ConditionExpr;
        protected ExprTree _PB2ConditionExpr;
        protected ExprTree _PB3ConditionExpr;
        protected IndicatorDefinition _outputPB1IndicatorDefinition = new IndicatorDefinition(IndicatorType.PB1,
         0M);
        protected IndicatorDefinition _outputPB2IndicatorDefinition = new IndicatorDefinition(IndicatorType.PB2,
         0M);
           protected IndicatorDefinition _outputPB3IndicatorDefinition = new IndicatorDefinition(IndicatorType.PB3,
         0M);
        /// <summary>
        /// Spacing passed to StatisticsHeightDifference; defaults to 10 when StatisticsSpacing is
        /// not set.
        /// </summary>
        protected decimal _statisticsSpacing =10;


        public PBAssessItem()
        {
            _itemName = GetType().Name;
        }
    

        public decimal StatisticsSpacing { get => _statisticsSpacing; set => _statisticsSpacing = value; }
        public ExprTree PB1ConditionExpr { get => _PB1ConditionExpr; set => _PB1ConditionExpr = value; }
        public ExprTree PB2ConditionExpr { get => _PB2ConditionExpr; set => _PB2ConditionExpr = value; }
        public ExprTree PB3ConditionExpr { get => _PB3ConditionExpr; set => _PB3ConditionExpr = value; }

        public override bool DoPre(ProjectAssessArgs args)
        {
            try
            {

                List<Tup<AssessUnit, List<decimal>>> outputList = null;
                var srcBUMPTable = args.Project.SrcBUMPTable;
                if (srcBUMPTable != null)
                {
                    // Falls back to M4DaulSideMTDMaxMin3 when AssessParameter is null or supplies
                    // no mode.
                    var mode = args.AssessParameter?.BUMPCalcMode ?? BUMPCalcMode.M4DaulSideMTDMaxMin3;
                    outputList = srcBUMPTable.StatisticsHeightDifference(args.AssessTable.AssessUnitList, mode, _statisticsSpacing);
                }

                args.ProjectShareData.IntObjectDict[AssessProjectShareDataId.PBAssessItem1] = outputList;

                return true;
            }
            catch (Exception ex)
            {

                LogHelper.WriteLogFile(string.Format("为工程{0}的做评定前处理时,执行PBAssessItem方法出现异常：{1}", args.Project.DirectoryInfo.ProjectDirectory, ex.Message));
                return false;
            }
        }
        public override bool DoUnit(ProjectAssessArgs args)
        {

            try
            {
                // A missing list fails every unit, as in MPDAssessItem.
                var indexData = args.ProjectShareData.IntObjectDict[AssessProjectShareDataId.PBAssessItem1] as List<Tup<AssessUnit, List<decimal>>> ;
                if (indexData == null)
                {
                    return false;
                }

                // Taken by position, so the list from DoPre must line up with AssessUnitList; an
                // out-of-range index is caught and returns false.
                var heightDifferences=indexData[args.UnitIndex].Item2;

                int pbValue1 = 0;
                int pbValue2 = 0;
                int pbValue3 = 0;


                // One collector serves the whole unit: Unit is registered once and HD is
                // registered again for each value before the conditions are evaluated.
                var dcollector = new ExprDataBaseCollector();
                var unit=args.AssessUnit;
                dcollector.RegisterVariable("Unit", unit);
                foreach (var d in heightDifferences)
                {
                    dcollector.RegisterVariable("HD", d);

                    // Classes are tested from PB3 down to PB1, and continue stops at the first
                    // hit, so each value counts at most once. With no expressions, 60 counts as
                    // PB2 only, 85 as PB3 only and 15 in no class.
                    if (_PB3ConditionExpr != null)
                    {
                        var expr1 = new ExprExecuteRelated(_PB3ConditionExpr, dcollector);
                        var tOperand = expr1.Eval();
                        // An expression that fails or returns non-numeric or zero does not count;
                        // the value then falls through to the next lower class.
                        if (tOperand.ExecuteStatus == ExprExecuteStatus.OK && CalcUtil.IsNumber(tOperand.Value) && Convert.ToDecimal(tOperand.Value) != 0)
                        {
                            pbValue3++;
                            continue;
                        }
                    }
                    else
                    {
                        if (d >= 80)
                        {
                            pbValue3++;
                            continue;
                        }

                    }

                    if (_PB2ConditionExpr != null)
                    {
                        var expr1 = new ExprExecuteRelated(_PB2ConditionExpr, dcollector);
                        var tOperand = expr1.Eval();
                        if (tOperand.ExecuteStatus == ExprExecuteStatus.OK && CalcUtil.IsNumber(tOperand.Value) && Convert.ToDecimal(tOperand.Value) != 0)
                        {
                            pbValue2++;
                            continue;
                        }
                    }
                    else
                    {
                        if (d >= 50)
                        {
                            pbValue2++;
                            continue;
                        }

                    }

                    // This is the last class, so no continue is needed; a value failing it goes
                    // uncounted.
                    if (_PB1ConditionExpr != null)
                    {
                        var expr1 = new ExprExecuteRelated(_PB1ConditionExpr, dcollector);
                        var tOperand = expr1.Eval();
                        if (tOperand.ExecuteStatus == ExprExecuteStatus.OK && CalcUtil.IsNumber(tOperand.Value) && Convert.ToDecimal(tOperand.Value) != 0)
                        {
                            pbValue1++;

                        }
                    }
                    else
                    {
                        if (d >= 20)
                        {
                            pbValue1++;

                        }

                    }



                }


                // The counts are ints, so the indicators hold whole numbers; a unit with no height
                // differences gets 0 in all three.
                unit.IndicatorDict[_outputPB1IndicatorDefinition] = pbValue1;
                unit.IndicatorDict[_outputPB2IndicatorDefinition] = pbValue2;
                unit.IndicatorDict[_outputPB3IndicatorDefinition] = pbValue3;
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogFile(string.Format("为工程{0}的评定单元{1}执行PBAssessItem方法出现异常：{2}", args.Project.DirectoryInfo.ProjectDirectory, args.AssessUnit.ToString(), ex.Message));
                return false;
            }
        }
        public override bool DoPost(ProjectAssessArgs args)
        {
            try
            {
                args.ProjectShareData.IntObjectDict.Remove(AssessProjectShareDataId.PBAssessItem1);

                return true;
            }
            catch (Exception ex)
            {

                LogHelper.WriteLogFile(string.Format("为工程{0}的做评定后处理时,执行PBAssessItem方法出现异常：{1}", args.Project.DirectoryInfo.ProjectDirectory, ex.Message));
                return false;
            }
        }
        public override IndicatorDefinition[] GetIndicatorDefinitions()
        {
            return new[] { _outputPB1IndicatorDefinition, _outputPB2IndicatorDefinition, _outputPB3IndicatorDefinition };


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
