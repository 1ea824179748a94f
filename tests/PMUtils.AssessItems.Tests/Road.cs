/*
 * Test helpers that build a fixed three-unit road, run items through ProjectAssess and read
 * per-unit indicator values. They also make samples, source tables and distresses. Every test
 * starts from Args and then goes through Run or the item's own DoPre and DoUnit.
 */
using System.Collections.Generic;
using System.Linq;
using PMUtils.Models;
using PMUtils.ProjectAssesss;
using PMUtils.Templates.AssessTemplates;

namespace PMUtils.AssessItems.Tests
{
    /// <summary>
    /// A road from 1000 to 1300 cut into three 100 m units 3.75 m wide, run as the host runs it.
    /// </summary>
    internal static class Road
    {
        public static ProjectAssessArgs Args()
        {
            var table = new AssessTable();
            for (int i = 0; i < 3; i++)
            {
                // Units are 1000–1100, 1100–1200 and 1200–1300. Each is 100 m by 3.75 m, which
                // gives the 375 m² the damage ratios divide by.
                table.AssessUnitList.Add(new PropertyUnit { BeginMileage = 1000 + 100 * i, EndMileage = 1100 + 100 * i, PavementWidth = 3.75M });
            }
            var project = new Project { BeginMileage = 1000, EndMileage = 1300 };
            project.DirectoryInfo.ProjectDirectory = "road";
            return new ProjectAssessArgs { Project = project, AssessTable = table };
        }

        public static bool Run(ProjectAssessArgs args, params AssessItemBase[] items)
        {
            // Items are handed over as a list in the order given.
            return ProjectAssess.Run(args, items.ToList());
        }

        public static decimal[] Values(ProjectAssessArgs args, IndicatorDefinition indicator)
        {
            // Indexes the dictionary directly, so it throws if any unit lacks the indicator. Tests
            // expecting no output check IndicatorDict instead.
            return args.AssessTable.AssessUnitList.Select(u => u.IndicatorDict[indicator]).ToArray();
        }

        public static UnitDataItem Sample(decimal mileage, params decimal[] values)
        {
            // A point sample: begin and end mileage are equal, and the values hold one entry per
            // column.
            return new UnitDataItem { BeginMileage = mileage, EndMileage = mileage, Values = values };
        }

        /// <summary>
        /// A table of one-value samples at from, from + step, ...
        /// </summary>
        public static T Table<T>(decimal from, decimal step, params decimal[] values) where T : SrcTableBase, new()
        {
            var table = new T();
            // For example, Table(1050, 100, 5, 7, 9) puts one sample in the middle of each unit,
            // at 1050, 1150 and 1250.
            table.DataList.AddRange(values.Select((v, i) => Sample(from + step * i, v)));
            return table;
        }

        public static Disease Disease(decimal begin, decimal end, decimal area, string name = "龟裂", string levelDes = "重")
        {
            // Length is end minus begin, so a point distress has length 0. Name and level default
            // to 龟裂 and 重.
            return new Disease { BeginMileage = begin, EndMileage = end, Area = area, Length = end - begin, Name = name, LevelDes = levelDes };
        }

        public static List<string> Log()
        {
            // Returns every line of the log file, or an empty list if the file does not exist.
            // Callers only check that some line contains a message.
            return System.IO.File.Exists(PMUtils.Utils.LogHelper.LogFileName)
                ? System.IO.File.ReadAllLines(PMUtils.Utils.LogHelper.LogFileName).ToList()
                : new List<string>();
        }
    }
}
