// Stand-in for the host program's library PMUtils (not served by any registry): the host's XML
// object serialization. An object is an element named after its type, read and written by the
// serializer registered for that type.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using PMUtils.Serialization;

namespace PMUtils.Xml.ObjectSerialization
{
    public interface IObjectSerializer
    {
        Type GetObjectType();
        object Load(XmlNode node);
        void Save(XmlNode node, object value);
    }

    public static class ObjectSerializerConvert
    {
        public static decimal ToDecimal(string text)
        {
            return decimal.Parse(text, CultureInfo.InvariantCulture);
        }

        public static string ToString(decimal value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }
    }

    public class ObjectSerializerFactory
    {
        private readonly Dictionary<string, IObjectSerializer> _serializers = new Dictionary<string, IObjectSerializer>();

        public void Register(IObjectSerializer serializer)
        {
            _serializers[serializer.GetObjectType().Name] = serializer;
        }

        public IObjectSerializer GetSerializer(string typeName)
        {
            if (!_serializers.TryGetValue(typeName, out var serializer))
            {
                throw new InvalidOperationException("No serializer is registered for " + typeName);
            }
            return serializer;
        }
    }

    public class SerializerContext
    {
        public ObjectSerializerFactory Factory { get; } = new ObjectSerializerFactory();
    }

    public class SerializerManipulator
    {
        public static SerializerManipulator Instance { get; } = new SerializerManipulator();

        private SerializerManipulator()
        {
            Context.Factory.Register(new IndicatorDefinitionSerializer());
        }

        public SerializerContext Context { get; } = new SerializerContext();

        /// <summary>
        /// Loads the object that the element holds, by the element's name.
        /// </summary>
        public object Load(XmlNode node)
        {
            return Context.Factory.GetSerializer(node.Name).Load(node);
        }

        /// <summary>
        /// Adds an element named after the value's type to parent and saves the value into it.
        /// </summary>
        public XmlNode Save(XmlNode parent, object value)
        {
            var typeName = value.GetType().Name;
            var document = parent as XmlDocument ?? parent.OwnerDocument;
            var node = parent.AppendChild(document.CreateElement(typeName));
            Context.Factory.GetSerializer(typeName).Save(node, value);
            return node;
        }
    }
}
