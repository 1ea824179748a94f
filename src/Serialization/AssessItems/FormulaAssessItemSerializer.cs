/*
 * Reads and writes a FormulaAssessItem as XML. After the base fields, the output indicator
 * definition is stored as the single child object of an OutputIndicatorDefinition node, and the
 * formula expression is stored as text under Expr. On load that text is parsed back into an
 * expression tree.
 */
using System;
using System.Xml;
using PMUtils.Xml.ObjectSerialization;
using PMUtils.AssessItems.AssessItems;
using PMUtils.Models;
using PMUtils.Serialization.AssessTemplates;


namespace PMUtils.AssessItems.Serialization.AssessItems
{
    /// <summary>
    /// FormulaAssessItem序列化控制器
    /// </summary>
    public class FormulaAssessItemSerializer : AssessItemBaseSerializer
    {
        protected const string NODE_OUTPUT_INDICATOR_DEFINITION = "OutputIndicatorDefinition";
        protected const string NODE_EXPR = "Expr";


        public override Type GetObjectType()
        {
            return typeof(FormulaAssessItem);
        }

        protected override object DoLoad(XmlNode node)
        {
            var item = new FormulaAssessItem();
            DoLoad(node, item);
            return item;
        }

        protected override void DoLoad(XmlNode node, object value)
        {
            base.DoLoad(node, value);
            FormulaAssessItem item = (FormulaAssessItem)value;
            XmlNode indicatorNode = GetXmlNode(node, NODE_OUTPUT_INDICATOR_DEFINITION);
            // Only the first child of the indicator node is read, because DoSave writes the
            // definition as that node's one child object.
            item.OutputIndicatorDefinition = (IndicatorDefinition)LoadObject(indicatorNode.FirstChild);
            var expr = LoadString(node, NODE_EXPR);
            // Blank text leaves Expr as it was; this is the load-side match for saving a null Expr
            // as an empty string.
            if (!string.IsNullOrWhiteSpace(expr))
            {
                item.Expr = new BAS.Antlr4ExprEval.ExprTree(expr);
            }
        }

        protected override void DoSave(XmlNode node, object value)
        {
            base.DoSave(node, value);
            FormulaAssessItem item = (FormulaAssessItem)value;
            XmlNode indicatorNode = CreateXmlNode(node, NODE_OUTPUT_INDICATOR_DEFINITION);
            SaveObject(indicatorNode, item.OutputIndicatorDefinition);
            var expr = item.Expr != null ? item.Expr.Expression : string.Empty;
            SaveString(node, NODE_EXPR, expr);
        }
    }
}
