/*
 * Finds every concrete class in this assembly that implements IObjectSerializer, creates one
 * through its public parameterless constructor and registers it with the shared serializer
 * factory. All the serializers are created before any of them is registered.
 */
using System;
using System.Linq;
using PMUtils.Xml.ObjectSerialization;
using PMUtils.Serialization;


namespace PMUtils.AssessItems
{
    public static class RegisterSerializers
    {
        public static void Register()
        {
            var serializers = typeof(RegisterSerializers).Assembly.GetTypes()
                .Where(t => !t.IsAbstract && t.IsClass && typeof(IObjectSerializer).IsAssignableFrom(t))
                .Select(t => (IObjectSerializer)Activator.CreateInstance(t)).ToList();
            foreach (var serializer in serializers)
            {
                SerializerManipulator.Instance.Context.Factory.Register(serializer);
            }
        }
    }
}
