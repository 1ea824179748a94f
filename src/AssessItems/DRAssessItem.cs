/*
 * Computes the DR indicator for each assess unit from the project's distress list in three phases
 * that share one slot of ProjectShareData.IntObjectDict. DoPre selects distresses once per
 * project: an optional FilterDiseaseExpr, an overlap test when the units' span differs from the
 * project's, then each Infos row's MatchDiseaseExpr, storing one array per row under
 * DRAssessItem1. DoUnit must run after DoPre. It weighs each stored distress with the unit's
 * CalcEquallySpacedWeight, sums area or expression results and writes the sum as a percentage of
 * the unit's pavement area, capped at 100. DoPost removes the slot.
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
using System.Linq;

namespace PMUtils.AssessItems.AssessItems
{
    public class DRAssessItem : AssessItemBase
    {

        /// <summary>
        /// Project-wide distress filter applied in DoPre before any row matching. A distress passes
        /// only when evaluation returns OK with a numeric, non-zero value; any other outcome
        /// silently excludes it. Null means no filter.
        /// </summary>
        protected ExprTree _filterDiseaseExpr;
        /// <summary>
        /// The same instance is returned by GetIndicatorDefinitions and used as the key into each
        /// unit's IndicatorDict, so the DR value is stored under this object.
        /// </summary>
        protected IndicatorDefinition _outputIndicatorDefinition = new IndicatorDefinition(IndicatorType.DR,
          0M);
        /// <summary>
        /// Row i of the array DoPre stores belongs to _infos[i] when DoUnit runs, so this list must
        /// keep its count and order between the two calls. If it grows, DoUnit indexes past the
        /// stored array, the exception is caught and the unit fails.
        /// </summary>
        protected List<DRAssessDiseaseInfo> _infos = new List<DRAssessDiseaseInfo>();
        public DRAssessItem()
        {
            _itemName = GetType().Name;
        }


        public ExprTree FilterDiseaseExpr { get => _filterDiseaseExpr; set => _filterDiseaseExpr = value; }
        public List<DRAssessDiseaseInfo> Infos => _infos;

        /// <summary>
        /// Clears the array DoPre stored so that a later run starts without this run's selection.
        /// </summary>
        public override bool DoPost(ProjectAssessArgs args)
        {
            try
            {
                args.ProjectShareData.IntObjectDict.Remove(AssessProjectShareDataId.DRAssessItem1);



                return true;
            }
            catch (Exception ex)
            {

                LogHelper.WriteLogFile(string.Format("为工程{0}的做评定后处理时,执行DRAssessItem方法出现异常：{1}", args.Project.DirectoryInfo.ProjectDirectory, ex.Message));
                return false;
            }
        }
        public override bool DoPre(ProjectAssessArgs args)
        {
            try
            {
                Disease[][] outputList = null;
                // With no distresses outputList stays null and is still stored at the end; DoUnit
                // then returns true without writing DR for any unit.
                if (args.Project.DiseaseList.Count > 0)
                {

                    var rowCount = _infos.Count;
                    outputList = new Disease[rowCount][];

                    // First and Last throw on an empty unit list; the catch below logs it and
                    // DoPre returns false.
                    var unitBeginMileage = args.AssessTable.AssessUnitList.First().BeginMileage;


                    var unitEndMileage = args
                        .AssessTable
                        .AssessUnitList.Last().EndMileage;

                    // Min/Max make the comparison independent of direction: units running from
                    // 1200 down to 200 give the range 200..1200.
                    var minUnitMileage = Math.Min(unitBeginMileage, unitEndMileage);
                    var maxUnitMileage = Math.Max(unitBeginMileage, unitEndMileage);

                    var projectBeginMileage = Math.Min(args.Project.BeginMileage, args.Project.EndMileage);
                    var projectEndMileage = Math.Max(args.Project.BeginMileage, args.Project.EndMileage);


                    List<Disease> diseases;

                    // When the units cover exactly the project's range, no overlap test is needed
                    // and every distress is a candidate.
                    if (minUnitMileage == projectBeginMileage && maxUnitMileage == projectEndMileage)
                    {
                        if (_filterDiseaseExpr != null)
                        {
                            diseases = new List<Disease>();
                            foreach (var d in args.Project.DiseaseList)
                            {
                                var dcollector = new ExprDataBaseCollector();
                                dcollector.RegisterVariable("Disease", d);
                                dcollector.RegisterVariable("Name", d.Name);
                                dcollector.RegisterVariable("LevelDes", d.LevelDes);

                                var expr1 = new ExprExecuteRelated(_filterDiseaseExpr, dcollector);
                                var tOperand = expr1.Eval();
                                if (tOperand.ExecuteStatus == ExprExecuteStatus.OK && CalcUtil.IsNumber(tOperand.Value) && Convert.ToDecimal(tOperand.Value) != 0)
                                {
                                    diseases.Add(d);
                                }

                            }



                        }
                        else
                        {
                            // Shares the project's own list; nothing is added to it, and each row
                            // later gets its own copy through ToArray.
                            diseases = args.Project.DiseaseList;
                        }

                    }
                    else
                    {

                        if (_filterDiseaseExpr != null)
                        {
                            diseases = new List<Disease>();
                            foreach (var d in args.Project.DiseaseList)
                            {
                                // Normalised the same way as the unit span so that reversed
                                // distress mileages still compare correctly.
                                var diseaseBeginMileage = Math.Min(d.BeginMileage, d.EndMileage);
                                var diseaseEndMileage = Math.Max(d.BeginMileage, d.EndMileage);



                                // Overlap test: a distress that only touches the span at its
                                // end is left out; one ending where the span starts is kept, as
                                // a point distress there lies in the first unit (DoUnit weighs a
                                // longer one 0).
                                if (minUnitMileage <= diseaseEndMileage &&
                                    diseaseBeginMileage < maxUnitMileage)
                                {
                                    var dcollector = new ExprDataBaseCollector();
                                    dcollector.RegisterVariable("Disease", d);
                                    dcollector.RegisterVariable("Name", d.Name);
                                    dcollector.RegisterVariable("LevelDes", d.LevelDes);

                                    var expr1 = new ExprExecuteRelated(_filterDiseaseExpr, dcollector);
                                    var tOperand = expr1.Eval();
                                    if (tOperand.ExecuteStatus == ExprExecuteStatus.OK && CalcUtil.IsNumber(tOperand.Value) && Convert.ToDecimal(tOperand.Value) != 0)
                                    {
                                        diseases.Add(d);
                                    }
                                }

                            }


                        }
                        else
                        {
                            diseases = new List<Disease>();
                            foreach (var d in args.Project.DiseaseList)
                            {
                                var diseaseBeginMileage = Math.Min(d.BeginMileage, d.EndMileage);
                                var diseaseEndMileage = Math.Max(d.BeginMileage, d.EndMileage);

                                if (minUnitMileage <= diseaseEndMileage &&
                                    diseaseBeginMileage < maxUnitMileage)
                                {
                                    diseases.Add(d);
                                }

                            }

                        }

                    }


                    // Rows are filled independently, so a distress that matches several rows
                    // appears in each row's array and is counted once per row in DoUnit.
                    for (int i = 0; i < rowCount; i++)
                    {
                        var info = _infos[i];
                        List<Disease> diseasesFiltered;

                        // The row filter narrows the set already chosen above, using the same OK,
                        // numeric and non-zero rule; a null expression gives the row the whole
                        // set.
                        if (info.MatchDiseaseExpr != null)
                        {
                            diseasesFiltered = new List<Disease>();
                            foreach (var d in diseases)
                            {
                                var dcollector = new ExprDataBaseCollector();
                                dcollector.RegisterVariable("Disease", d);
                                dcollector.RegisterVariable("Name", d.Name);
                                dcollector.RegisterVariable("LevelDes", d.LevelDes);

                                var expr1 = new ExprExecuteRelated(info.MatchDiseaseExpr, dcollector);
                                var tOperand = expr1.Eval();
                                if (tOperand.ExecuteStatus == ExprExecuteStatus.OK && CalcUtil.IsNumber(tOperand.Value) && Convert.ToDecimal(tOperand.Value) != 0)
                                {
                                    diseasesFiltered.Add(d);
                                }

                            }


                        }
                        else
                        {
                            diseasesFiltered = diseases;
                        }

                        outputList[i] = diseasesFiltered.ToArray();
                    }


                }

                // Written even when null, replacing whatever an earlier DoPre left in the slot.
                args.ProjectShareData.IntObjectDict[AssessProjectShareDataId.DRAssessItem1] = outputList;

                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogFile(string.Format("为工程{0}的做评定前处理时,执行DRAssessItem方法出现异常：{1}", args.Project.DirectoryInfo.ProjectDirectory, ex.Message));
                return false;
            }
        }
       
        public override bool DoUnit(ProjectAssessArgs args)
        {

            try
            {
                // A missing or null entry counts as "nothing to assess": the method succeeds and
                // leaves DR unset on the unit.
                var dataDiseases =
                    args.ProjectShareData.IntObjectDict[AssessProjectShareDataId.DRAssessItem1] as Disease[][];
                if (dataDiseases == null)
                {
                    return true;
                }

                var rowCount = _infos.Count;

                var unit = args.AssessUnit;

                var unitMeter = 0M;

                for (int i = 0; i < rowCount; i++)
                {

                    var diseases = dataDiseases[i];
                    var info = _infos[i];
                    foreach (var d in diseases)
                    {



                        // A weight of 0 drops the distress for this unit, so distresses kept by
                        // DoPre but lying elsewhere add nothing here.
                        var mileageWeight = unit.CalcEquallySpacedWeight(d);
                        if (mileageWeight == 0)
                        {
                            continue;

                        }


                        // With neither expression set, the contribution falls through to the plain
                        // mileageWeight × Area below.
                        if (info.WeightExpr != null || info.MeterExpr != null)
                        {
                            // Expressions here also see Length, Area and MileageWeight, which the
                            // DoPre filters do not.
                            var dcollector = new ExprDataBaseCollector();
                            dcollector.RegisterVariable("Disease", d);
                            dcollector.RegisterVariable("Name", d.Name);
                            dcollector.RegisterVariable("LevelDes", d.LevelDes);
                            dcollector.RegisterVariable("Length", d.Length);
                            dcollector.RegisterVariable("Area", d.Area);
                            dcollector.RegisterVariable("MileageWeight", mileageWeight);

                            decimal weight, diseaseMeter;


                            // Unlike the filters in DoPre, a failed or non-numeric WeightExpr or
                            // MeterExpr aborts the whole unit with false instead of skipping the
                            // distress.
                            if (info.WeightExpr != null)
                            {
                                var expr1 = new ExprExecuteRelated(info.WeightExpr, dcollector);
                                var tOperand = expr1.Eval();
                                if (tOperand.ExecuteStatus == ExprExecuteStatus.OK && CalcUtil.IsNumber(tOperand.Value))
                                {
                                    weight = Convert.ToDecimal(tOperand.Value);

                                }
                                else
                                {
                                    LogHelper.WriteLogFile("为工程："+args.Project.DirectoryInfo.ProjectDirectory + "执行DRAssessItem方法过程中，单元："+unit.ToString() + "的WeightExpr执行错误!");
                                    return false;
                                }
                            }
                            else
                            {
                                weight = 1M;

                            }


                            if (info.MeterExpr != null)
                            {
                                var expr1 = new ExprExecuteRelated(info.MeterExpr, dcollector);
                                var tOperand = expr1.Eval();
                                if (tOperand.ExecuteStatus == ExprExecuteStatus.OK && CalcUtil.IsNumber(tOperand.Value))
                                {
                                    diseaseMeter = Convert.ToDecimal(tOperand.Value);

                                }
                                else
                                {
                                    LogHelper.WriteLogFile("为工程：" + args.Project.DirectoryInfo.ProjectDirectory + "执行DRAssessItem方法过程中，单元：" + unit.ToString() + "的MeterExpr执行错误!");
                                    return false;
                                }


                            }
                            else
                            {
                                diseaseMeter = mileageWeight * d.Area;

                            }


                            // Example with no MeterExpr: Area 2.5, mileageWeight 0.4 and
                            // WeightExpr 1.5 give 2.5 × 0.4 × 1.5 = 1.5 added to unitMeter.
                            unitMeter += diseaseMeter * weight;


                        }
                        else
                        {
                            unitMeter += mileageWeight * d.Area;

                        }



                    }
                }


                // Abs keeps the area positive for units whose mileage runs downward.
                var pavementAssessArea = unit.PavementWidth * Math.Abs(unit.EndMileage - unit.BeginMileage);
                // Example: unitMeter 3, width 7.5 and length 100 give 3 × 100 / 750 = 0.4. Zero
                // pavement area yields 0 instead of dividing by zero, and results above 100 are
                // clamped to 100.
                var value = pavementAssessArea != 0 ? Math.Min(unitMeter * 100 / pavementAssessArea, 100) : 0;

                unit.IndicatorDict[_outputIndicatorDefinition] = value;
                return true;
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogFile(string.Format("为工程{0}的评定单元{1}执行DRAssessItem方法出现异常：{2}", args.Project.DirectoryInfo.ProjectDirectory, args.AssessUnit.ToString(), ex.Message));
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

        /// <summary>
        /// Returns a new empty definition, where the other items here return null.
        /// </summary>
        public override UnitDataItemListDefinition GetUnitDataItemListDefinition()
        {
            return new UnitDataItemListDefinition();
        }
    }
}
