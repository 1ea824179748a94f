// Stand-in for the host program's library PMUtils (not served by any registry): the base of the
// serializers, with the helpers they call.
using System;
using System.Xml;
using BAS.Antlr4ExprEval;
using PMUtils.Enumerates;
using PMUtils.Models;
using PMUtils.Templates.AssessTemplates;
using PMUtils.Xml.ObjectSerialization;

namespace PMUtils.Serialization
{
    public abstract class PMObjectSerializerBase : IObjectSerializer
    {
        public abstract Type GetObjectType();
        protected abstract object DoLoad(XmlNode node);
        protected abstract void DoLoad(XmlNode node, object value);
        protected abstract void DoSave(XmlNode node, object value);

        public object Load(XmlNode node)
        {
            return DoLoad(node);
        }

        public void Save(XmlNode node, object value)
        {
            DoSave(node, value);
        }

        /// <summary>
        /// The text of the child element, or null when there is none.
        /// </summary>
        protected string LoadString(XmlNode node, string name)
        {
            return GetXmlNode(node, name)?.InnerText;
        }

        protected void SaveString(XmlNode node, string name, string value)
        {
            CreateXmlNode(node, name).InnerText = value;
        }

        protected XmlNode GetXmlNode(XmlNode node, string name)
        {
            return node[name];
        }

        protected XmlNode CreateXmlNode(XmlNode node, string name)
        {
            return node.AppendChild(node.OwnerDocument.CreateElement(name));
        }

        protected object LoadObject(XmlNode node)
        {
            return SerializerManipulator.Instance.Load(node);
        }

        protected void SaveObject(XmlNode parent, object value)
        {
            SerializerManipulator.Instance.Save(parent, value);
        }

        /// <summary>
        /// A blank or missing element gives null.
        /// </summary>
        protected ExprTree LoadExprTree(XmlNode node, string name)
        {
            var text = LoadString(node, name);
            return string.IsNullOrWhiteSpace(text) ? null : new ExprTree(text);
        }

        protected void SaveExprTree(XmlNode node, string name, ExprTree exprTree)
        {
            SaveString(node, name, exprTree != null ? exprTree.Expression : string.Empty);
        }
    }

    /// <summary>
    /// The host's own serializer of an indicator: type, name and default value.
    /// </summary>
    public class IndicatorDefinitionSerializer : PMObjectSerializerBase
    {
        public override Type GetObjectType()
        {
            return typeof(IndicatorDefinition);
        }

        protected override object DoLoad(XmlNode node)
        {
            var indicatorType = (IndicatorType)Enum.Parse(typeof(IndicatorType), LoadString(node, "IndicatorType"));
            var indicatorDefinition = new IndicatorDefinition(indicatorType, ObjectSerializerConvert.ToDecimal(LoadString(node, "DefaultValue")));
            DoLoad(node, indicatorDefinition);
            return indicatorDefinition;
        }

        protected override void DoLoad(XmlNode node, object value)
        {
            ((IndicatorDefinition)value).Name = LoadString(node, "Name");
        }

        protected override void DoSave(XmlNode node, object value)
        {
            var indicatorDefinition = (IndicatorDefinition)value;
            SaveString(node, "IndicatorType", indicatorDefinition.IndicatorType.ToString());
            SaveString(node, "Name", indicatorDefinition.Name);
            SaveString(node, "DefaultValue", ObjectSerializerConvert.ToString(indicatorDefinition.DefaultValue));
        }
    }
}

namespace PMUtils.Serialization.AssessTemplates
{
    /// <summary>
    /// Reads and writes the item's name; the item serializers add their own fields.
    /// </summary>
    public abstract class AssessItemBaseSerializer : PMObjectSerializerBase
    {
        protected const string NODE_ITEM_NAME = "ItemName";

        protected override void DoLoad(XmlNode node, object value)
        {
            ((AssessItemBase)value).ItemName = LoadString(node, NODE_ITEM_NAME);
        }

        protected override void DoSave(XmlNode node, object value)
        {
            SaveString(node, NODE_ITEM_NAME, ((AssessItemBase)value).ItemName);
        }
    }
}
