/*
 * Reads and writes one DRAssessDiseaseInfo as XML, storing its match, weight and meter expressions
 * as text under three named nodes. Unlike the item serializers, it derives from
 * PMObjectSerializerBase and has no base fields to load or save first.
 */
using System;
using System.Xml;
using PMUtils.AssessItems.Models;
using PMUtils.Serialization;


namespace PMUtils.AssessItems.Serialization.Models
{
    /// <summary>
    /// DRAssessDiseaseInfo序列化控制器
    /// </summary>
    public class DRAssessDiseaseInfoSerializer : PMObjectSerializerBase
    {
        protected const string NODE_MATCH_DISEASE_EXPR = "MatchDiseaseExpr";
        protected const string NODE_WEIGHT_EXPR = "WeightExpr";
        protected const string NODE_METER_EXPR = "MeterExpr";


        public override Type GetObjectType()
        {
            return typeof(DRAssessDiseaseInfo);
        }

        protected override object DoLoad(XmlNode node)
        {
            DRAssessDiseaseInfo info = new DRAssessDiseaseInfo();
            DoLoad(node, info);
            return info;
        }

        protected override void DoLoad(XmlNode node, object value)
        {
            DRAssessDiseaseInfo info = (DRAssessDiseaseInfo)value;
            // Each expression is read the same way. Blank text leaves the property null on a newly
            // created info; otherwise the text is parsed into a fresh tree. So an empty string
            // that was saved loads back as no expression.
            var expr = LoadString(node, NODE_MATCH_DISEASE_EXPR);
            if (!string.IsNullOrWhiteSpace(expr))
            {
                info.MatchDiseaseExpr = new BAS.Antlr4ExprEval.ExprTree(expr);
            }

            expr = LoadString(node, NODE_WEIGHT_EXPR);
            if (!string.IsNullOrWhiteSpace(expr))
            {
                info.WeightExpr = new BAS.Antlr4ExprEval.ExprTree(expr);
            }

            expr = LoadString(node, NODE_METER_EXPR);
            if (!string.IsNullOrWhiteSpace(expr))
            {
                info.MeterExpr = new BAS.Antlr4ExprEval.ExprTree(expr);
            }
        }

        protected override void DoSave(XmlNode node, object value)
        {
            DRAssessDiseaseInfo info = (DRAssessDiseaseInfo)value;
            // A null expression is written as an empty string, which the load side reads back as
            // no expression. A non-null tree is saved as its Expression text.
            var expr = info.MatchDiseaseExpr != null ? info.MatchDiseaseExpr.Expression : string.Empty;
            SaveString(node, NODE_MATCH_DISEASE_EXPR, expr);
            expr = info.WeightExpr != null ? info.WeightExpr.Expression : string.Empty;
            SaveString(node, NODE_WEIGHT_EXPR, expr);
            expr = info.MeterExpr != null ? info.MeterExpr.Expression : string.Empty;
            SaveString(node, NODE_METER_EXPR, expr);
        }
    }
}
