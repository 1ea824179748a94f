/*
 * Reads and writes a DRAssessItem as XML. The base serializer handles the shared fields first;
 * then the optional filter-disease expression is stored as text under FilterDiseaseExpr, and each
 * disease info is written as a child object of an Infos node. On load, expressions are parsed
 * again from their Expression text.
 */
using System;
using System.Xml;
using PMUtils.Xml.ObjectSerialization;
using PMUtils.AssessItems.AssessItems;
using PMUtils.AssessItems.Models;
using PMUtils.Serialization.AssessTemplates;


namespace PMUtils.AssessItems.Serialization.AssessItems
{
    /// <summary>
    /// DRAssessItem序列化控制器
    /// </summary>
    public class DRAssessItemSerializer : AssessItemBaseSerializer
    {
        protected const string NODE_FILTER_DISEASE_EXPR = "FilterDiseaseExpr";
        protected const string NODE_INFOS = "Infos";


        public override Type GetObjectType()
        {
            return typeof(DRAssessItem);
        }

        protected override object DoLoad(XmlNode node)
        {
            var item = new DRAssessItem();
            DoLoad(node, item);
            return item;
        }

        protected override void DoLoad(XmlNode node, object value)
        {
            base.DoLoad(node, value);
            DRAssessItem item = (DRAssessItem)value;
            var expr = LoadString(node, NODE_FILTER_DISEASE_EXPR);
            // Empty or whitespace text leaves FilterDiseaseExpr unchanged instead of building a
            // tree. This mirrors DoSave, which writes a null tree as an empty string.
            if (!string.IsNullOrWhiteSpace(expr))
            {
                item.FilterDiseaseExpr = new BAS.Antlr4ExprEval.ExprTree(expr);
            }

            XmlNode infosNode = GetXmlNode(node, NODE_INFOS);
            foreach (XmlNode infoNode in infosNode.ChildNodes)
            {
                // Each child node becomes one info, added in document order, and the loaded object
                // is cast to DRAssessDiseaseInfo.
                DRAssessDiseaseInfo info = (DRAssessDiseaseInfo)LoadObject(infoNode);
                item.Infos.Add(info);
            }
        }

        protected override void DoSave(XmlNode node, object value)
        {
            base.DoSave(node, value);
            DRAssessItem item = (DRAssessItem)value;
            var expr = item.FilterDiseaseExpr != null ? item.FilterDiseaseExpr.Expression : string.Empty;
            SaveString(node, NODE_FILTER_DISEASE_EXPR, expr);
            XmlNode infosNode = CreateXmlNode(node, NODE_INFOS);
            foreach (var info in item.Infos)
            {
                SaveObject(infosNode, info);
            }
        }
    }
}
