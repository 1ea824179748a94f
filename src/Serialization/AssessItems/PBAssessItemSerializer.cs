/*
 * Reads and writes a PBAssessItem as XML. After the base fields, the statistics spacing is stored
 * as text converted through ObjectSerializerConvert, and the three condition expressions each go
 * under their own node through LoadExprTree and SaveExprTree. Load and save use the same node
 * names in the same order.
 */
using System;
using System.Xml;
using PMUtils.Xml.ObjectSerialization;
using PMUtils.AssessItems.AssessItems;
using PMUtils.Serialization.AssessTemplates;


namespace PMUtils.AssessItems.Serialization.AssessItems
{
    /// <summary>
    /// PBAssessItem序列化控制器
    /// </summary>
    public class PBAssessItemSerializer : AssessItemBaseSerializer
    {
        protected const string NODE_STATISTICS_SPACING = "StatisticsSpacing";
        protected const string NODE_PB1_CONDITION_EXPR = "PB1ConditionExpr";
        protected const string NODE_PB2_CONDITION_EXPR = "PB2ConditionExpr";
        protected const string NODE_PB3_CONDITION_EXPR = "PB3ConditionExpr";


        public override Type GetObjectType()
        {
            return typeof(PBAssessItem);
        }

        protected override object DoLoad(XmlNode node)
        {
            var item = new PBAssessItem();
            DoLoad(node, item);
            return item;
        }

        protected override void DoLoad(XmlNode node, object value)
        {
            base.DoLoad(node, value);
            PBAssessItem item = (PBAssessItem)value;
            // The spacing is kept as a string in the XML and turned back into a decimal on load,
            // and both directions go through ObjectSerializerConvert.
            item.StatisticsSpacing = ObjectSerializerConvert.ToDecimal(LoadString(node, NODE_STATISTICS_SPACING));
            // Each condition node is read with LoadExprTree, which replaces the
            // check-for-blank-then-parse steps the other serializers here write out by hand.
            item.PB1ConditionExpr = LoadExprTree(node, NODE_PB1_CONDITION_EXPR);
            item.PB2ConditionExpr = LoadExprTree(node, NODE_PB2_CONDITION_EXPR);
            item.PB3ConditionExpr = LoadExprTree(node, NODE_PB3_CONDITION_EXPR);
        }

        protected override void DoSave(XmlNode node, object value)
        {
            base.DoSave(node, value);
            PBAssessItem item = (PBAssessItem)value;
            SaveString(node, NODE_STATISTICS_SPACING, ObjectSerializerConvert.ToString(item.StatisticsSpacing));
            SaveExprTree(node, NODE_PB1_CONDITION_EXPR, item.PB1ConditionExpr);
            SaveExprTree(node, NODE_PB2_CONDITION_EXPR, item.PB2ConditionExpr);
            SaveExprTree(node, NODE_PB3_CONDITION_EXPR, item.PB3ConditionExpr);
        }
    }
}
