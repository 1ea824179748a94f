/*
 * Evaluates a formula for each assessment unit and stores the numeric result under one output
 * indicator. After the template is loaded, PostProcess sorts each external variable of the
 * expression. It binds the variable either to an indicator of the match template, kept in
 * _varIndicatorList, or to a preset name recorded in a v_ field, and ResetRegActionList then turns
 * the recorded presets into registration closures. DoUnit needs that setup: for each unit it fills
 * a fresh collector from those closures and the unit's indicator values, evaluates the formula and
 * writes the decimal result. The reference lookups and GetUnitDataItemListDefinition read the same
 * state to report which other items and per-unit data lists the formula depends on.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using BAS.Antlr4ExprEval;
using BAS.Antlr4ExprEval.ConstructableObjects;
using BAS.Antlr4ExprEval.Interfaces;
using BAS.Antlr4ExprEval.Utils;
using PMUtils.Enumerates;
using PMUtils.Templates.AssessTemplates;
using PMUtils.Models;
using PMUtils.Utils;
using PMUtils.ProjectAssesss;

namespace PMUtils.AssessItems.AssessItems
{
    /// <summary>
    /// 公式指标项类
    /// </summary>
    public class FormulaAssessItem : AssessItemBase
    {
        /// <summary>
        /// Sole output of the item: GetIndicatorDefinitions returns it in a one-element array, and
        /// DoUnit writes the result into the unit's IndicatorDict under it as the key.
        /// </summary>
        protected IndicatorDefinition _outputIndicatorDefinition;
        /// <summary>
        /// Parsed formula; PostProcess reads its ExternalVariableNames and DoUnit evaluates it, so
        /// it must be set before either runs.
        /// </summary>
        protected ExprTree _expr;

        /// <summary>
        /// Each v_ field holds the variable name exactly as written in the formula, such as "#Unit"
        /// or "__IRIList", and stays null when the formula does not use that preset.
        /// ResetRegActionList registers a value under each non-null name, and the list fields also
        /// drive GetUnitDataItemListDefinition.
        /// </summary>
        protected string v_Unit;
        protected string v_BeginMileage;
        protected string v_EndMileage;
        protected string v_RouteGrade;
        protected string v_PavementType;
        protected string v_Project;
        protected string v_AssessVersion;
        protected string v_ParameterTable;
        protected string v_Template;
        protected string v_MatchTemplate;
        protected string v_AssessTable;
        protected string v_ProjectShareData;
        protected string v_GloballyShareData;
        protected string v_UnitIndex;
        protected string v_IRIList;
        protected string v_RUTList;
        protected string v_BUMPList;
        protected string v_MTDList;
        protected string v_DiseaseList;
        protected string v_LandscapeDiseaseList;
        protected string v_GPSList;

        /// <summary>
        /// 输出指标定义
        /// </summary>
        public IndicatorDefinition OutputIndicatorDefinition
        {
            get { return _outputIndicatorDefinition; }
            set { _outputIndicatorDefinition = value; }
        }
        /// <summary>
        /// 公式
        /// </summary>
        public ExprTree Expr
        {
            get { return _expr; }
            set { _expr = value; }
        }

        /// <summary>
        /// 依赖的变量名与指标定义的键值对
        /// </summary>
        protected List<Tup<string, IndicatorDefinition>> _varIndicatorList = new List<Tup<string, IndicatorDefinition>>();
        /// <summary>
        /// 预置变量注册函数列表
        /// </summary>
        protected List<Action<ProjectAssessArgs, ExprDataBaseCollector>> _regActionList = new List<Action<ProjectAssessArgs, ExprDataBaseCollector>>();

        /// <summary>
        /// 构造方法
        /// </summary>
        public FormulaAssessItem()
        {
            // Uses the runtime type name, so a subclass's log lines in DoUnit carry the subclass
            // name rather than FormulaAssessItem.
            _itemName = this.GetType().Name;
        }

        /// <summary>
        /// 取依赖的全部指标列表
        /// </summary>
        /// <returns></returns>
        public List<IndicatorDefinition> GetReferenceIndicatorList()
        {
            // Distinct relies on IndicatorDefinition's own equality, so two formula variables
            // bound to the same indicator, say "IRI#Left" and "iri_left", yield one entry.
            return _varIndicatorList.Select(t => t.Item2).Distinct().ToList();
        }

        /// <summary>
        /// 取依赖的全部评定项目列表
        /// </summary>
        /// <param name="allAssessItemList">所有评定项目的列表</param>
        /// <returns></returns>
        public override List<AssessItemBase> GetReferenceAssessItemList(List<AssessItemBase> allAssessItemList)
        {
            List<IndicatorDefinition> referenceIndicatorList = GetReferenceIndicatorList();
            // A formula made only of presets and constants references no indicator and gets a
            // fresh empty list.
            if (referenceIndicatorList.Count == 0)
            {
                return new List<AssessItemBase>();
            }
            List<AssessItemBase> referenceAssessItemList = new List<AssessItemBase>();
            foreach (var referenceIndicator in referenceIndicatorList)
            {
                // An unmatched indicator gives null and is skipped, so the result can be shorter
                // than the indicator list. Several indicators may belong to one item, so
                // duplicates are filtered with List.Contains.
                var referenceAssessItem = FindAssessItemByReferenceIndicator(referenceIndicator, allAssessItemList);
                if (referenceAssessItem != null && !referenceAssessItemList.Contains(referenceAssessItem))
                {
                    referenceAssessItemList.Add(referenceAssessItem);
                }
            }
            return referenceAssessItemList;
        }

        /// <summary>
        /// 取依赖的全部评定项目列表，泛型版
        /// </summary>
        /// <typeparam name="T">容器类型</typeparam>
        /// <param name="allAssessItemList">所有评定项目的列表</param>
        /// <param name="getAssessItemFunc">取评定项目方法</param>
        /// <returns></returns>
        public override List<T> GetReferenceAssessItemList<T>(List<T> allAssessItemList,
            Func<T, AssessItemBase> getAssessItemFunc)
        {
            List<IndicatorDefinition> referenceIndicatorList = GetReferenceIndicatorList();
            if (referenceIndicatorList.Count == 0)
            {
                return new List<T>();
            }
            List<T> referenceIndicatorContainerList = new List<T>();
            foreach (var referenceIndicator in referenceIndicatorList)
            {
                var referenceIndicatorContainer = FindAssessItemByReferenceIndicator(referenceIndicator, allAssessItemList, getAssessItemFunc);
                // Containers are deduplicated by the identity of the item they wrap, not by the
                // container itself, so two different wrappers around the same item count once.
                if (referenceIndicatorContainer != null && !referenceIndicatorContainerList.Exists(t => ReferenceEquals(getAssessItemFunc(t), getAssessItemFunc(referenceIndicatorContainer))))
                {
                    referenceIndicatorContainerList.Add(referenceIndicatorContainer);
                }
            }
            return referenceIndicatorContainerList;
        }

        /// <summary>
        /// 以参考指标为关键字，从评定项目列表中找到指标定义匹配的评定项目的方法
        /// </summary>
        /// <param name="referenceIndicator">参考指标</param>
        /// <param name="allAssessItemList">所有评定项目的列表</param>
        /// <returns></returns>
        private AssessItemBase FindAssessItemByReferenceIndicator(IndicatorDefinition referenceIndicator, List<AssessItemBase> allAssessItemList)
        {
            // The first item in list order whose definitions match wins; a later item with the
            // same indicator is never returned.
            foreach (var assessItem in allAssessItemList)
            {
                IndicatorDefinition[] indicatorDefinitions = assessItem.GetIndicatorDefinitions();
                foreach (var indicatorDefinition in indicatorDefinitions)
                {
                    // Indicators are compared by their ToString text ignoring case, not by object
                    // equality, so a separately built definition still matches when its text
                    // agrees.
                    if (string.Equals(indicatorDefinition.ToString(), referenceIndicator.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        return assessItem;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// 以参考指标为关键字 ，从评定项目列表中找到指标定义匹配的评定项目的方法，泛型版
        /// </summary>
        /// <param name="referenceIndicator">参考指标</param>
        /// <param name="allAssessItemList">所有评定项目的列表</param>
        /// <param name="getAssessItemFunc">取评定项目方法</param>
        /// <typeparam name="T">容器类型</typeparam>
        /// <returns></returns>
        private T FindAssessItemByReferenceIndicator<T>(IndicatorDefinition referenceIndicator, List<T> allAssessItemList, Func<T, AssessItemBase> getAssessItemFunc)
        {
            foreach (var assessItemContainer in allAssessItemList)
            {
                // Same matching as the non-generic overload, applied to the item taken out of each
                // container; default(T), which is null for reference types, means no match.
                IndicatorDefinition[] indicatorDefinitions = getAssessItemFunc(assessItemContainer).GetIndicatorDefinitions();
                foreach (var indicatorDefinition in indicatorDefinitions)
                {
                    if (string.Equals(indicatorDefinition.ToString(), referenceIndicator.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        return assessItemContainer;
                    }
                }
            }
            return default(T);
        }
        /// <summary>
        /// 返回指标定义项列表
        /// </summary>
        /// <returns></returns>
        public override IndicatorDefinition[] GetIndicatorDefinitions()
        {
            // The array holds a null element if OutputIndicatorDefinition was never set.
            return new[] { _outputIndicatorDefinition };
        }
        /// <summary>
        /// 做评定后处理
        /// </summary>
        /// <param name="args">工程评定参数</param>
        /// <returns></returns>
        public override bool DoPost(ProjectAssessArgs args)
        {
            // No project-level step; all work happens per unit in DoUnit.
            return true;
        }
        /// <summary>
        /// 做评定前处理
        /// </summary>
        /// <param name="args">工程评定参数</param>
        /// <returns></returns>
        public override bool DoPre(ProjectAssessArgs args)
        {
            return true;
        }
        /// <summary>
        /// 做单元评定
        /// </summary>
        /// <param name="args">工程评定参数</param>
        /// <returns></returns>
        public override bool DoUnit(ProjectAssessArgs args)
        {
            try
            {
                AssessUnit assessUnit = args.AssessUnit;
                // A new collector for each unit keeps one unit's variables out of the next
                // evaluation.
                ExprDataBaseCollector dataCollector = new ExprDataBaseCollector();
                // Presets are registered first, then indicator variables. The closures read args
                // when called, so they pick up the current unit's values.
                foreach (var regAction in _regActionList)
                {
                    regAction(args, dataCollector);
                }
                foreach (var varIndicator in _varIndicatorList)
                {
                    // If this lookup or a preset closure throws, for instance when mileage is used
                    // on a unit that is not a PropertyUnit, the catch below logs the exception and
                    // returns false.
                    var value = assessUnit.IndicatorDict[varIndicator.Item2];
                    dataCollector.RegisterVariable(varIndicator.Item1, value);
                }
                var result = new ExprExecuteRelated(_expr, dataCollector).Eval();
                // The output is written only when evaluation ends normally and CalcUtil accepts
                // the value as a number. Otherwise any earlier value under the output indicator is
                // left untouched and false is returned.
                if (result.ExecuteStatus == ExprExecuteStatus.Normal && CalcUtil.IsNumber(result.Value))
                {
                    decimal value = Convert.ToDecimal(result.Value);
                    assessUnit.IndicatorDict[_outputIndicatorDefinition] = value;
                    return true;
                }
                else
                {
                    LogHelper.WriteLogFile(string.Format("为工程{0}的评定单元{1}执行FormulaAssessItem方法({2}.{3})出现错误，执行表达式失败!",
                        args.Project.DirectoryInfo.ProjectDirectory, args.AssessUnit, args.MatchTemplate.Name, _itemName));
                    return false;
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLogFile(string.Format("为工程{0}的评定单元{1}执行FormulaAssessItem方法({2}.{3})出现异常：{4}",
                    args.Project.DirectoryInfo.ProjectDirectory, args.AssessUnit, args.MatchTemplate.Name, _itemName, ex.Message));
                return false;
            }
        }

        /// <summary>
        /// 后处理
        /// </summary>
        /// <param name="template">评定模板</param>
        /// <param name="matchTemplate">匹配的模板</param>
        protected override void PostProcess(AssessTemplate template, AssessMatchTemplate matchTemplate)
        {
            // Each external variable is bound once, and an indicator match takes precedence: only
            // names that match no indicator are tried as presets. A template indicator named
            // "Unit" would therefore take the Unit variable away from the preset.
            foreach (var externalVariableName in _expr.ExternalVariableNames)
            {
                var indicatorDefinition = FindIndicatorByVariableName(matchTemplate, externalVariableName);
                if (indicatorDefinition != null)
                {
                    _varIndicatorList.Add(new Tup<string, IndicatorDefinition>(externalVariableName, indicatorDefinition));
                }
                else
                {
                    // A name that matches neither an indicator nor a preset pattern is dropped
                    // here and gets no value from this class.
                    FindPrefabVariables(externalVariableName);
                }
            }
            // Must come after the loop, because closures are built only for the v_ fields set
            // during it.
            ResetRegActionList();
        }
        /// <summary>
        /// 搜索预置变量
        /// </summary>
        /// <param name="variableName">待搜索的变量</param>
        /// <returns></returns>
        private bool FindPrefabVariables(string variableName)
        {
            // Each pattern is anchored and allows only leading '#' or '_' characters before the
            // keyword, ignoring case. So "##unit" and "_Unit" match Unit while "UnitIndex" or
            // "MyUnit" do not, and at most one pattern can match a given name. If two variables
            // map to the same preset, such as "#Unit" and "_Unit", the later one overwrites the
            // field and only it gets registered.
            if (Regex.IsMatch(variableName, "^(#|_)*Unit$", RegexOptions.IgnoreCase))
            {
                v_Unit = variableName;
                return true;
            }
            if (Regex.IsMatch(variableName, "^(#|_)*BeginMileage$", RegexOptions.IgnoreCase))
            {
                v_BeginMileage = variableName;
                return true;
            }
            if (Regex.IsMatch(variableName, "^(#|_)*EndMileage$", RegexOptions.IgnoreCase))
            {
                v_EndMileage = variableName;
                return true;
            }
            if (Regex.IsMatch(variableName, "^(#|_)*RouteGrade$", RegexOptions.IgnoreCase))
            {
                v_RouteGrade = variableName;
                return true;
            }
            if (Regex.IsMatch(variableName, "^(#|_)*PavementType$", RegexOptions.IgnoreCase))
            {
                v_PavementType = variableName;
                return true;
            }
            if (Regex.IsMatch(variableName, "^(#|_)*Project$", RegexOptions.IgnoreCase))
            {
                v_Project = variableName;
                return true;
            }
            if (Regex.IsMatch(variableName, "^(#|_)*AssessVersion$", RegexOptions.IgnoreCase))
            {
                v_AssessVersion = variableName;
                return true;
            }
            if (Regex.IsMatch(variableName, "^(#|_)*ParameterTable$", RegexOptions.IgnoreCase))
            {
                v_ParameterTable = variableName;
                return true;
            }
            if (Regex.IsMatch(variableName, "^(#|_)*Template$", RegexOptions.IgnoreCase))
            {
                v_Template = variableName;
                return true;
            }
            if (Regex.IsMatch(variableName, "^(#|_)*MatchTemplate$", RegexOptions.IgnoreCase))
            {
                v_MatchTemplate = variableName;
                return true;
            }
            if (Regex.IsMatch(variableName, "^(#|_)*AssessTable$", RegexOptions.IgnoreCase))
            {
                v_AssessTable = variableName;
                return true;
            }
            if (Regex.IsMatch(variableName, "^(#|_)*ProjectShareData$", RegexOptions.IgnoreCase))
            {
                v_ProjectShareData = variableName;
                return true;
            }
            if (Regex.IsMatch(variableName, "^(#|_)*GloballyShareData$", RegexOptions.IgnoreCase))
            {
                v_GloballyShareData = variableName;
                return true;
            }
            if (Regex.IsMatch(variableName, "^(#|_)*UnitIndex$", RegexOptions.IgnoreCase))
            {
                v_UnitIndex = variableName;
                return true;
            }
            if (Regex.IsMatch(variableName, "^(#|_)*IRIList$", RegexOptions.IgnoreCase))
            {
                v_IRIList = variableName;
                return true;
            }
            if (Regex.IsMatch(variableName, "^(#|_)*RUTList$", RegexOptions.IgnoreCase))
            {
                v_RUTList = variableName;
                return true;
            }
            if (Regex.IsMatch(variableName, "^(#|_)*BUMPList$", RegexOptions.IgnoreCase))
            {
                v_BUMPList = variableName;
                return true;
            }
            if (Regex.IsMatch(variableName, "^(#|_)*MTDList$", RegexOptions.IgnoreCase))
            {
                v_MTDList = variableName;
                return true;
            }
            if (Regex.IsMatch(variableName, "^(#|_)*DiseaseList$", RegexOptions.IgnoreCase))
            {
                v_DiseaseList = variableName;
                return true;
            }
            if (Regex.IsMatch(variableName, "^(#|_)*LandscapeDiseaseList$", RegexOptions.IgnoreCase))
            {
                v_LandscapeDiseaseList = variableName;
                return true;
            }
            if (Regex.IsMatch(variableName, "^(#|_)*GPSList$", RegexOptions.IgnoreCase))
            {
                v_GPSList = variableName;
                return true;
            }
            // Returns true whether or not any pattern matched.
            return true;
        }
        /// <summary>
        /// 从指标列表中找到名称匹配的指标的方法
        /// </summary>
        /// <param name="matchTemplate">匹配的评定模板</param>
        /// <param name="variableName">待查找的变量名称</param>
        /// <returns></returns>
        private IndicatorDefinition FindIndicatorByVariableName(AssessMatchTemplate matchTemplate, string variableName)
        {
            // Pass one skips the Key and Custom types. For every other type, the variable may be
            // the type's text followed by the name, joined directly or by '#' or '_', ignoring
            // case. For type IRI and name "Left" this accepts "IRILeft", "IRI#Left" and
            // "iri_left", and such a match beats the bare-name match of pass two.
            foreach (var indicatorDefinition in matchTemplate.IndicatorDefinitions)
            {
                if (indicatorDefinition.IndicatorType != IndicatorType.Key && indicatorDefinition.IndicatorType != IndicatorType.Custom)
                {
                    // With a null name the concatenation reduces to the type's text, so a variable
                    // "IRI" can already match in this pass.
                    if (string.Equals(variableName, indicatorDefinition.IndicatorType + indicatorDefinition.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        return indicatorDefinition;
                    }
                    else if (string.Equals(variableName, indicatorDefinition.IndicatorType + "#" + indicatorDefinition.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        return indicatorDefinition;
                    }
                    else if (string.Equals(variableName, indicatorDefinition.IndicatorType + "_" + indicatorDefinition.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        return indicatorDefinition;
                    }
                }
            }
            // Runs only if pass one found nothing. A bare indicator name matches here for any
            // type, Key and Custom included, and empty names are skipped.
            foreach (var indicatorDefinition in matchTemplate.IndicatorDefinitions)
            {
                if (!string.IsNullOrEmpty(indicatorDefinition.Name))
                {
                    if (string.Equals(variableName, indicatorDefinition.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        return indicatorDefinition;
                    }
                }
            }
            // Pass three takes the bare type name, so "IRI" binds to the first non-Key, non-Custom
            // IRI indicator in template order; null means the variable is not an indicator.
            foreach (var indicatorDefinition in matchTemplate.IndicatorDefinitions)
            {
                if (indicatorDefinition.IndicatorType != IndicatorType.Key && indicatorDefinition.IndicatorType != IndicatorType.Custom)
                {
                    if (string.Equals(variableName, indicatorDefinition.IndicatorType.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        return indicatorDefinition;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Clearing first means repeated calls never stack closures. Each closure reads its v_
        /// field and the args only when DoUnit invokes it, not when it is added. The mileage, route
        /// grade and pavement type closures cast the unit to PropertyUnit and throw for any other
        /// unit type. Being virtual, the method can be replaced or extended by a subclass.
        /// </summary>
        public virtual void ResetRegActionList()
        {
            _regActionList.Clear();
            if (v_Unit != null)
            {
                _regActionList.Add((a, b) => { b.RegisterVariable(v_Unit, a.AssessUnit); });
            }
            if (v_BeginMileage != null)
            {
                _regActionList.Add((a, b) => { b.RegisterVariable(v_BeginMileage, ((PropertyUnit) a.AssessUnit).BeginMileage); });
            }
            if (v_EndMileage != null)
            {
                _regActionList.Add((a, b) => { b.RegisterVariable(v_EndMileage, ((PropertyUnit) a.AssessUnit).EndMileage); });
            }
            if (v_RouteGrade != null)
            {
                _regActionList.Add((a, b) => { b.RegisterVariable(v_RouteGrade, ((PropertyUnit) a.AssessUnit).RouteGrade); });
            }
            if (v_PavementType != null)
            {
                _regActionList.Add((a, b) => { b.RegisterVariable(v_PavementType, ((PropertyUnit) a.AssessUnit).PavementType); });
            }
            if (v_Project != null)
            {
                _regActionList.Add((a, b) => { b.RegisterVariable(v_Project, a.Project); });
            }
            if (v_AssessVersion != null)
            {
                _regActionList.Add((a, b) => { b.RegisterVariable(v_AssessVersion, a.AssessVersion); });
            }
            if (v_ParameterTable != null)
            {
                _regActionList.Add((a, b) => { b.RegisterVariable(v_ParameterTable, a.ParameterTable); });
            }
            if (v_Template != null)
            {
                _regActionList.Add((a, b) => { b.RegisterVariable(v_Template, a.Template); });
            }
            if (v_MatchTemplate != null)
            {
                _regActionList.Add((a, b) => { b.RegisterVariable(v_MatchTemplate, a.MatchTemplate); });
            }
            if (v_AssessTable != null)
            {
                _regActionList.Add((a, b) => { b.RegisterVariable(v_AssessTable, a.AssessTable); });
            }
            if (v_ProjectShareData != null)
            {
                _regActionList.Add((a, b) => { b.RegisterVariable(v_ProjectShareData, a.ProjectShareData); });
            }
            if (v_GloballyShareData != null)
            {
                _regActionList.Add((a, b) => { b.RegisterVariable(v_GloballyShareData, a.GloballyShareData); });
            }
            if (v_UnitIndex != null)
            {
                _regActionList.Add((a, b) => { b.RegisterVariable(v_UnitIndex, a.UnitIndex); });
            }
            if (v_IRIList != null)
            {
                // The shared-data entry must be an array of per-unit lists indexed by UnitIndex.
                // This item only declares the need through GetUnitDataItemListDefinition, and
                // ProjectShareData must already hold the array when DoUnit runs.
                _regActionList.Add((a, b) => { b.RegisterVariable(v_IRIList, ((List<UnitDataItem>[])a.ProjectShareData.IntObjectDict[AssessProjectShareDataId.IRIList])[a.UnitIndex]); });
            }
            if (v_RUTList != null)
            {
                _regActionList.Add((a, b) => { b.RegisterVariable(v_RUTList, ((List<UnitDataItem>[])a.ProjectShareData.IntObjectDict[AssessProjectShareDataId.RUTList])[a.UnitIndex]); });
            }
            if (v_BUMPList != null)
            {
                _regActionList.Add((a, b) => { b.RegisterVariable(v_BUMPList, ((List<UnitDataItem>[])a.ProjectShareData.IntObjectDict[AssessProjectShareDataId.BUMPList])[a.UnitIndex]); });
            }
            if (v_MTDList != null)
            {
                _regActionList.Add((a, b) => { b.RegisterVariable(v_MTDList, ((List<UnitDataItem>[])a.ProjectShareData.IntObjectDict[AssessProjectShareDataId.MTDList])[a.UnitIndex]); });
            }
            if (v_DiseaseList != null)
            {
                _regActionList.Add((a, b) => { b.RegisterVariable(v_DiseaseList, ((List<UnitDataItem>[])a.ProjectShareData.IntObjectDict[AssessProjectShareDataId.DiseaseList])[a.UnitIndex]); });
            }
            if (v_LandscapeDiseaseList != null)
            {
                _regActionList.Add((a, b) => { b.RegisterVariable(v_LandscapeDiseaseList, ((List<UnitDataItem>[])a.ProjectShareData.IntObjectDict[AssessProjectShareDataId.LandscapeDiseaseList])[a.UnitIndex]); });
            }
            if (v_GPSList != null)
            {
                _regActionList.Add((a, b) => { b.RegisterVariable(v_GPSList, ((List<UnitDataItem>[])a.ProjectShareData.IntObjectDict[AssessProjectShareDataId.GPSList])[a.UnitIndex]); });
            }
        }

        /// <summary>
        /// 取单元数据项列表定义
        /// </summary>
        /// <returns></returns>
        public override UnitDataItemListDefinition GetUnitDataItemListDefinition()
        {
            // Each flag is true exactly when the formula uses the matching list preset; a formula
            // using only "#RUTList" sets only RUTList.
            return new UnitDataItemListDefinition
            {
                IRIList = v_IRIList != null,
                RUTList = v_RUTList != null,
                BUMPList = v_BUMPList != null,
                MTDList = v_MTDList != null,
                DiseaseList = v_DiseaseList != null,
                LandscapeDiseaseList = v_LandscapeDiseaseList != null,
                GPSList = v_GPSList != null
            };
        }
    }
}
