// Stand-in for the host program's library PMUtils (not served by any registry): assessment
// templates and the base of the assessment items.
using System;
using System.Collections.Generic;
using PMUtils.Models;
using PMUtils.ProjectAssesss;

namespace PMUtils.Templates.AssessTemplates
{
    public class AssessTemplate
    {
        public string Name { get; set; }
    }

    public class AssessMatchTemplate
    {
        public string Name { get; set; }
        public List<IndicatorDefinition> IndicatorDefinitions { get; } = new List<IndicatorDefinition>();
    }

    /// <summary>
    /// The per-unit survey lists an item asks the host to prepare.
    /// </summary>
    public class UnitDataItemListDefinition
    {
        public bool IRIList { get; set; }
        public bool RUTList { get; set; }
        public bool BUMPList { get; set; }
        public bool MTDList { get; set; }
        public bool DiseaseList { get; set; }
        public bool LandscapeDiseaseList { get; set; }
        public bool GPSList { get; set; }
    }

    public abstract class AssessItemBase
    {
        protected string _itemName;

        public string ItemName { get => _itemName; set => _itemName = value; }

        public abstract bool DoPre(ProjectAssessArgs args);
        public abstract bool DoUnit(ProjectAssessArgs args);
        public abstract bool DoPost(ProjectAssessArgs args);
        public abstract IndicatorDefinition[] GetIndicatorDefinitions();
        public abstract UnitDataItemListDefinition GetUnitDataItemListDefinition();
        protected abstract void PostProcess(AssessTemplate template, AssessMatchTemplate matchTemplate);

        /// <summary>
        /// Called by the host once, after the template is loaded.
        /// </summary>
        public void DoPostProcess(AssessTemplate template, AssessMatchTemplate matchTemplate)
        {
            PostProcess(template, matchTemplate);
        }

        public virtual List<AssessItemBase> GetReferenceAssessItemList(List<AssessItemBase> allAssessItemList)
        {
            return new List<AssessItemBase>();
        }

        public virtual List<T> GetReferenceAssessItemList<T>(List<T> allAssessItemList, Func<T, AssessItemBase> getAssessItemFunc)
        {
            return new List<T>();
        }
    }
}
