/*
 * Maps IRIAssessItem to and from XML with no fields of its own. DoLoad(node) builds a new item and
 * fills it through DoLoad(node, value), and both that method and DoSave only pass the call to the
 * base serializer, so only the shared base fields are stored.
 */
using System;
using System.Xml;
using PMUtils.Xml.ObjectSerialization;
using PMUtils.AssessItems.AssessItems;
using PMUtils.Serialization.AssessTemplates;


namespace PMUtils.AssessItems.Serialization.AssessItems
{
    /// <summary>
    /// IRIAssessItem序列化控制器
    /// </summary>
    public class IRIAssessItemSerializer : AssessItemBaseSerializer
    {
        public override Type GetObjectType()
        {
            return typeof(IRIAssessItem);
        }

        protected override object DoLoad(XmlNode node)
        {
            var item = new IRIAssessItem();
            DoLoad(node, item);
            return item;
        }

        protected override void DoLoad(XmlNode node, object value)
        {
            base.DoLoad(node, value);
        }

        protected override void DoSave(XmlNode node, object value)
        {
            base.DoSave(node, value);
        }
    }
}
