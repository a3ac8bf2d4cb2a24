// Stand-in for YAXLib's attributes, which neither NuGet nor Debian serves here. It holds only the
// attributes and enums that the plate classes use; it has no serializer.
using System;

namespace YAXLib
{
    public enum YAXExceptionTypes
    {
        /// <summary>
        /// YAXLib's own YAXExceptionTypes also has Error; this stub keeps only Ignore and Warning.
        /// </summary>
        Ignore, Warning
    }

    public enum YAXNodeTypes
    {
        /// <summary>
        /// YAXLib also defines Element and Content here; this stub has only Attribute.
        /// </summary>
        Attribute
    }

    public enum YAXCollectionSerializationTypes
    {
        Recursive
    }

    public class YAXSerializeAsAttribute : Attribute
    {
        public YAXSerializeAsAttribute(string serializeAs)
        {
            SerializeAs = serializeAs;
        }

        public string SerializeAs { get; private set; }
    }

    public class YAXErrorIfMissedAttribute : Attribute
    {
        public YAXErrorIfMissedAttribute(YAXExceptionTypes treatAs)
        {
            TreatAs = treatAs;
        }

        public YAXExceptionTypes TreatAs { get; private set; }
        public object DefaultValue { get; set; }
    }

    public class YAXDontSerializeAttribute : Attribute
    {
    }

    public class YAXDictionaryAttribute : Attribute
    {
        public string EachPairName { get; set; }
        public string KeyName { get; set; }
        public string ValueName { get; set; }
        public YAXNodeTypes SerializeKeyAs { get; set; }
        public bool SerializeSizeInAttribute { get; set; }
    }

    public class YAXCollectionAttribute : Attribute
    {
        public YAXCollectionAttribute(YAXCollectionSerializationTypes serializationType)
        {
            SerializationType = serializationType;
        }

        public YAXCollectionSerializationTypes SerializationType { get; private set; }
        public string EachElementName { get; set; }
        public bool SerializeSizeInAttribute { get; set; }
    }
}
