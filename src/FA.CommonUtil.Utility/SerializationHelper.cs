using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace FA.CommonUtil.Utility
{
    /// <summary>
    /// Data contract serialization to streams and from files. Failures are thrown to the caller.
    /// </summary>
    public static class SerializationHelper
    {
        /// <summary>
        /// Serializes obj as type, with the known types, into a new stream rewound to its start.
        /// </summary>
        public static MemoryStream WriteObjectToStream(Type type, List<Type> knownTypes, object obj)
        {
            DataContractSerializer serializer = new DataContractSerializer(type, knownTypes);
            MemoryStream stream = new MemoryStream();
            serializer.WriteObject(stream, obj);
            stream.Position = 0;
            return stream;
        }

        /// <summary>
        /// Reads an object of the given type from the XML file at path.
        /// </summary>
        public static object Deserialize(string path, Type type)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                return new DataContractSerializer(type).ReadObject(stream);
            }
        }
    }
}
