// Stand-in for the host program's library PMUtils (not served by any registry): a project and
// the data of its assessment.
using System.Collections.Generic;
using PMUtils.Enumerates;

namespace PMUtils.Models
{
    public class ProjectDirectoryInfo
    {
        public string ProjectDirectory { get; set; }
    }

    public class Project
    {
        public ProjectDirectoryInfo DirectoryInfo { get; set; } = new ProjectDirectoryInfo();
        public decimal BeginMileage { get; set; }
        public decimal EndMileage { get; set; }
        public List<Disease> DiseaseList { get; set; } = new List<Disease>();
        public SrcIRITableBase SrcIRITable { get; set; }
        public SrcRUTTable SrcRUTTable { get; set; }
        public SrcMTDTable SrcMTDTable { get; set; }
        public SrcBUMPTable SrcBUMPTable { get; set; }
        public List<UnitDataItem> LandscapeDiseaseList { get; set; } = new List<UnitDataItem>();
        public List<UnitDataItem> GPSList { get; set; } = new List<UnitDataItem>();
    }

    public class AssessTable
    {
        public List<AssessUnit> AssessUnitList { get; set; } = new List<AssessUnit>();
    }

    public class AssessParameter
    {
        public IRICalcMode IRICalcMode { get; set; }
        public RUTCalcMode RUTCalcMode { get; set; }
        public MTDCalcMode MTDCalcMode { get; set; }
        public BUMPCalcMode BUMPCalcMode { get; set; }
    }

    public class ProjectShareData
    {
        public Dictionary<int, object> IntObjectDict { get; } = new Dictionary<int, object>();
    }
}
