// Stand-in for the host program's library PMUtils (not served by any registry): the arguments of
// an assessment and the host's run of the items over a project.
using System.Collections.Generic;
using System.Linq;
using PMUtils.Models;
using PMUtils.Templates.AssessTemplates;
using PMUtils.Utils;

namespace PMUtils.ProjectAssesss
{
    public class ProjectAssessArgs
    {
        public Project Project { get; set; }
        public AssessTable AssessTable { get; set; }
        public AssessUnit AssessUnit { get; set; }
        public int UnitIndex { get; set; }
        public ProjectShareData ProjectShareData { get; set; } = new ProjectShareData();
        public ProjectShareData GloballyShareData { get; set; } = new ProjectShareData();
        public AssessParameter AssessParameter { get; set; }
        public string AssessVersion { get; set; }
        public Dictionary<string, decimal> ParameterTable { get; set; } = new Dictionary<string, decimal>();
        public AssessTemplate Template { get; set; } = new AssessTemplate();
        public AssessMatchTemplate MatchTemplate { get; set; } = new AssessMatchTemplate();
    }

    public static class ProjectAssess
    {
        /// <summary>
        /// Runs the items over the units of args.AssessTable; returns whether every call returned
        /// true.
        /// </summary>
        public static bool Run(ProjectAssessArgs args, List<AssessItemBase> items)
        {
            args.MatchTemplate.IndicatorDefinitions.AddRange(items.SelectMany(t => t.GetIndicatorDefinitions()));
            foreach (var item in items)
            {
                item.DoPostProcess(args.Template, args.MatchTemplate);
            }
            var ordered = new List<AssessItemBase>();
            var visiting = new HashSet<AssessItemBase>();
            foreach (var item in items)
            {
                if (!Visit(item, items, ordered, visiting))
                {
                    LogHelper.WriteLogFile("评定项目" + item.ItemName + "的依赖关系存在循环!");
                    return false;
                }
            }
            ShareUnitDataLists(args, items);

            var units = args.AssessTable.AssessUnitList;
            bool result = true;
            foreach (var item in ordered)
            {
                result &= item.DoPre(args);
            }
            for (int i = 0; i < units.Count; i++)
            {
                args.UnitIndex = i;
                args.AssessUnit = units[i];
                foreach (var item in ordered)
                {
                    result &= item.DoUnit(args);
                }
            }
            foreach (var item in ordered)
            {
                result &= item.DoPost(args);
            }
            return result;
        }

        /// <summary>
        /// Adds the item after the items it reads; false on a cycle.
        /// </summary>
        private static bool Visit(AssessItemBase item, List<AssessItemBase> items, List<AssessItemBase> ordered, HashSet<AssessItemBase> visiting)
        {
            if (ordered.Contains(item))
            {
                return true;
            }
            if (!visiting.Add(item))
            {
                return false;
            }
            foreach (var reference in item.GetReferenceAssessItemList(items))
            {
                if (!Visit(reference, items, ordered, visiting))
                {
                    return false;
                }
            }
            ordered.Add(item);
            return true;
        }

        /// <summary>
        /// Puts, for each survey list an item asks for, one list per unit of the records that lie
        /// in that unit, under the keys -1 to -7.
        /// </summary>
        private static void ShareUnitDataLists(ProjectAssessArgs args, List<AssessItemBase> items)
        {
            var definitions = items.Select(t => t.GetUnitDataItemListDefinition()).Where(t => t != null).ToList();
            var project = args.Project;
            var sources = new (int Key, bool Wanted, IEnumerable<UnitDataItem> List)[]
            {
                (-1, definitions.Any(t => t.IRIList), project.SrcIRITable?.DataList),
                (-2, definitions.Any(t => t.RUTList), project.SrcRUTTable?.DataList),
                (-3, definitions.Any(t => t.BUMPList), project.SrcBUMPTable?.DataList),
                (-4, definitions.Any(t => t.MTDList), project.SrcMTDTable?.DataList),
                (-5, definitions.Any(t => t.DiseaseList), project.DiseaseList),
                (-6, definitions.Any(t => t.LandscapeDiseaseList), project.LandscapeDiseaseList),
                (-7, definitions.Any(t => t.GPSList), project.GPSList)
            };
            foreach (var source in sources.Where(t => t.Wanted))
            {
                args.ProjectShareData.IntObjectDict[source.Key] = args.AssessTable.AssessUnitList
                    .Select(u => u.ItemsIn(source.List ?? new List<UnitDataItem>())).ToArray();
            }
        }
    }
}
