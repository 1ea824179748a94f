// Example host: does the host program's part for the plug-in. It registers the serializers, loads
// the items from an assessment template XML file (template.xml beside it, or the path given), builds
// a small project and runs the items over it through the stand-in host's ProjectAssess.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using PMUtils.AssessItems;
using PMUtils.Models;
using PMUtils.ProjectAssesss;
using PMUtils.Templates.AssessTemplates;
using PMUtils.Xml.ObjectSerialization;

// Each child element of the template root becomes one item; the project then gets 300 m of sample
// data and four distresses, the items run over three units, and each unit's value for every
// indicator the items declare is printed. Serializers are registered first because loading picks
// one by each element's name. The exit code is 0 when the run succeeds, else 1.
RegisterSerializers.Register();

var document = new XmlDocument();
// AppContext.BaseDirectory is the application's folder, so the default template is found whatever
// the working directory is.
document.Load(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "template.xml"));
var items = new List<AssessItemBase>();
foreach (XmlNode node in document.DocumentElement.ChildNodes)
{
    // A child element that does not load as an AssessItemBase throws InvalidCastException at this
    // cast.
    items.Add((AssessItemBase)SerializerManipulator.Instance.Load(node));
}

// A road from 1000 to 1300, cut into three 100 m units 3.75 m wide.
var project = new Project
{
    BeginMileage = 1000,
    EndMileage = 1300,
    SrcIRITable = new SrcIRITableBase(),
    SrcRUTTable = new SrcRUTTable(),
    SrcMTDTable = new SrcMTDTable(),
    SrcBUMPTable = new SrcBUMPTable()
};
project.DirectoryInfo.ProjectDirectory = "example";
// One point sample every 10 m from 1000 to 1290 gives 30 samples, with k from 0 to 29. At m =
// 1050, k = 5 gives IRI 1.5 + 5 * 0.3 = 3.0, RUT 4 + 0 = 4, MTD 0.8 and 0.75, and BUMP 35 % 95 =
// 35.
for (decimal m = 1000; m < 1300; m += 10)
{
    var k = (m - 1000) / 10;
    project.SrcIRITable.DataList.Add(Sample(m, 1.5M + k % 7 * 0.3M));
    project.SrcRUTTable.DataList.Add(Sample(m, 4M + k % 5));
    project.SrcMTDTable.DataList.Add(Sample(m, 0.6M + k % 3 * 0.1M, 0.7M + k % 4 * 0.05M));
    project.SrcBUMPTable.DataList.Add(Sample(m, k * 7 % 95M));
}
// The distress from 1090 to 1110 straddles the boundary at 1100 between the first two units.
project.DiseaseList.AddRange(new[]
{
    new Disease { BeginMileage = 1020, EndMileage = 1020, Name = "龟裂", LevelDes = "重", Length = 0, Area = 6 },
    new Disease { BeginMileage = 1090, EndMileage = 1110, Name = "龟裂", LevelDes = "中", Length = 20, Area = 10 },
    new Disease { BeginMileage = 1150, EndMileage = 1160, Name = "横向裂缝", LevelDes = "重", Length = 10, Area = 2 },
    new Disease { BeginMileage = 1250, EndMileage = 1250, Name = "龟裂", LevelDes = "轻", Length = 0, Area = 8 }
});
var table = new AssessTable();
// This builds the units 1000-1100, 1100-1200 and 1200-1300.
for (int i = 0; i < 3; i++)
{
    table.AssessUnitList.Add(new PropertyUnit { BeginMileage = 1000 + 100 * i, EndMileage = 1100 + 100 * i, PavementWidth = 3.75M, RouteGrade = "一级", PavementType = "沥青" });
}

var assessArgs = new ProjectAssessArgs { Project = project, AssessTable = table };
assessArgs.Template.Name = assessArgs.MatchTemplate.Name = document.DocumentElement.GetAttribute("Name");
var ok = ProjectAssess.Run(assessArgs, items);

foreach (var unit in table.AssessUnitList)
{
    Console.WriteLine("Unit " + unit);
    foreach (var indicator in assessArgs.MatchTemplate.IndicatorDefinitions)
    {
        Console.WriteLine("  " + indicator + " = " + (unit.IndicatorDict.TryGetValue(indicator, out var value) ? Math.Round(value, 3).ToString() : "missing"));
    }
}
// A relative log file name is resolved against the current working directory, not the
// application's folder.
Console.WriteLine(ok ? "The run succeeded." : "The run failed: see " + Path.GetFullPath(PMUtils.Utils.LogHelper.LogFileName));
return ok ? 0 : 1;

// Builds a point record, with begin and end both at the mileage. MTD samples pass two values and
// the other tables one.
static UnitDataItem Sample(decimal mileage, params decimal[] values)
{
    return new UnitDataItem { BeginMileage = mileage, EndMileage = mileage, Values = values };
}
