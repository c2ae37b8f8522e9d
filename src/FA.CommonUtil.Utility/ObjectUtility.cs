using System;
using System.Collections.Generic;
using System.Reflection;

namespace FA.CommonUtil.Utility
{
    /// <summary>
    /// Reflection helpers for serialization.
    /// </summary>
    public static class ObjectUtility
    {
        /// <summary>
        /// The types to declare as known types for an object of the given class: the class itself,
        /// then the types of its fields and properties, followed recursively, that the serializer
        /// does not know on its own (those outside mscorlib). Each type is listed once.
        /// </summary>
        public static List<Type> GetNonContractableTypes(Type type)
        {
            List<Type> types = new List<Type>();
            AddNonContractableTypes(type, types);
            return types;
        }

        private static void AddNonContractableTypes(Type type, List<Type> types)
        {
            if (type.Assembly == typeof(object).Assembly || types.Contains(type))
            {
                return;
            }

            types.Add(type);

            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            foreach (FieldInfo field in type.GetFields(flags))
            {
                AddNonContractableTypes(field.FieldType, types);
            }

            foreach (PropertyInfo property in type.GetProperties(flags))
            {
                AddNonContractableTypes(property.PropertyType, types);
            }
        }
    }
}
