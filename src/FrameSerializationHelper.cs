/*
 * Wraps DataContractSerializer reads and writes for device and communication data whose concrete
 * types live in separately loaded assemblies, and builds the known-type lists that serializer
 * needs. ReadObjectFromStreamEx and WriteObjectToStreamEx first try with the caller's known types.
 * On any failure they rebuild the list by scanning an assembly for classes derived from a fixed
 * set of base types, then retry once. The GenerateKnownTypes overloads that take a path or a
 * protocol id instead read type properties from four assembly-level attributes. The class has no
 * fields, every method is static, and each call builds its lists from scratch.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using FA.CommonUtil.Utility;
using Fdt.Dtm;
using Fdt.Communication;
using Fdt.Dtm.IO;
using Fdt.Dtm.Network;
using Fdt.Deployment;

namespace FA.FrameCommon
{
    /// <summary>
    /// Frame共通で利用するSerializeHelperクラス
    /// </summary>
    public class FrameSerializationHelper
    {
        /// <summary>
        /// Returns null for a null type or stream. Otherwise it makes at most two reads from the
        /// same starting position. The second read uses known types found by scanning the assembly
        /// at assemblyPath, and its exception goes to the caller.
        /// </summary>
        public static object ReadObjectFromStreamEx(Type type, List<Type> knownTypeList, MemoryStream stream, string assemblyPath)
        {
            try
            {
                if (type == null || stream == null)
                {
                    return null;
                }
                // The position is saved because a failed read has already consumed bytes. For
                // example, if a read starting at 0 fails after 120 bytes, the retry must start
                // again at 0, not at 120.
                long startPosition = stream.Position;
                try
                {
                    DataContractSerializer ser = new DataContractSerializer(type, knownTypeList);
                    return ser.ReadObject(stream);
                }
                catch 
                {
                    // The caller's list is discarded rather than merged. If assemblyPath does not
                    // exist, GenerateKnownTypesEx returns an empty list and the retry runs with no
                    // known types.
                    knownTypeList = GenerateKnownTypesEx(assemblyPath);

                    stream.Position = startPosition;
                    DataContractSerializer ser = new DataContractSerializer(type, knownTypeList);
                    return ser.ReadObject(stream);
                }
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Returns null for a null type or object. If both serialization attempts fail, the
        /// exception of the second goes to the caller.
        /// </summary>
        public static MemoryStream WriteObjectToStreamEx(Type type, List<Type> knownTypeList, object obj)
        {
            if (type == null || obj == null)
            {
                return null;
            }

            // This stream is replaced by the one SerializationHelper returns whenever either
            // attempt succeeds.
            MemoryStream stream = new MemoryStream();

            try
            {
                stream = SerializationHelper.WriteObjectToStream(type, knownTypeList, obj);
            }
            catch
            {
                try
                {
                    // The fallback list comes from the assembly of obj, or of its first element
                    // when obj is of a generic type. When that assembly cannot be found, the list
                    // is empty and the retry runs without known types.
                    knownTypeList = GenerateKnownTypes(obj);
                    stream = SerializationHelper.WriteObjectToStream(type, knownTypeList, obj);
                }
                catch
                {
                    throw;
                }
            }

            return stream;
        }

        /// <summary>
        /// Streamのデータを対象の型としてDeserializeする
        /// </summary>
        public static object DeserializeDataFromManifest(DeserializerType deserializerType, ProtocolManifest manifest, MemoryStream stream)
        {
            try
            {
                //Assemblyの情報
                String asmInfo = manifest.AssemblyInfo.Name + ", " +
                                 String.Format("Version={0}, ", manifest.AssemblyInfo.Version) +
                                 String.Format("PublicKeyToken={0}", manifest.AssemblyInfo.PublicKeyToken);
                // The display name built above has the form "Name, Version=v, PublicKeyToken=t"
                // with no culture part. Assembly.Load throws if it cannot resolve that name, and
                // the exception reaches the caller.
                Assembly asm = Assembly.Load(asmInfo);
                // GetSerializer returns null for any deserializerType other than
                // DT_DeviceDataTypeInfo, so the ReadObject call below then throws for those
                // values.
                DataContractSerializer ser = GetSerializer(deserializerType, asm);
                return ser.ReadObject(stream);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// Only DT_DeviceDataTypeInfo is handled. It builds a serializer for the
        /// DeviceIdentInfoType named by the assembly's DeviceIdentInfoTypeAttribute, with no extra
        /// known types.
        /// </summary>
        private static DataContractSerializer GetSerializer(DeserializerType deserializerType, Assembly assembly)
        {
            switch (deserializerType)
            {
                case DeserializerType.DT_DeviceDataTypeInfo:
                    // Indexing [0] throws when the assembly carries no
                    // DeviceIdentInfoTypeAttribute; nothing here checks IsDefined first.
                    DeviceIdentInfoTypeAttribute attr = (DeviceIdentInfoTypeAttribute)assembly.GetCustomAttributes(typeof(DeviceIdentInfoTypeAttribute), false)[0];
                    return new DataContractSerializer(attr.DeviceIdentInfoType);

                default:
                    return null;
            }
        }

        /// <summary>
        /// Builds known types from the attributes on the assembly at filePath, not from scanning
        /// its classes. Only the first instance of each attribute is read. The four groups are
        /// added in a fixed order: device ident, communication, IO signal, then device address.
        /// </summary>
        public static List<Type> GenerateKnownTypes(string filePath)
        {
            List<Type> knownTypeList = new List<Type>();

            try
            {
                //Attribute
                Assembly assembly = Assembly.LoadFrom(filePath);
                Type attrType;

                // Each block adds only the non-null type properties of its attribute. For example,
                // an assembly whose only attribute is CommunicationTypeAttribute, with 2 of its 11
                // properties null, yields a list of 9 types.
                attrType = typeof(DeviceIdentInfoTypeAttribute);
                if (assembly.IsDefined(attrType, false))
                {
                    DeviceIdentInfoTypeAttribute di = (DeviceIdentInfoTypeAttribute)assembly.GetCustomAttributes(attrType, false)[0];
                    AddKnownType(ref knownTypeList, di.DeviceIdentInfoType);
                    AddKnownType(ref knownTypeList, di.DeviceScanInfoType);
                    AddKnownType(ref knownTypeList, di.ProtocolDeviceIdentInfoType);
                    AddKnownType(ref knownTypeList, di.ProtocolDeviceScanInfoType);
                }

                attrType = typeof(CommunicationTypeAttribute);
                if (assembly.IsDefined(attrType, false))
                {
                    CommunicationTypeAttribute ct = (CommunicationTypeAttribute)assembly.GetCustomAttributes(attrType, false)[0];
                    AddKnownType(ref knownTypeList, ct.AbortMessageType);
                    AddKnownType(ref knownTypeList, ct.ConnectRequestType);
                    AddKnownType(ref knownTypeList, ct.ConnectResponseType);
                    AddKnownType(ref knownTypeList, ct.DisconnectRequestType);
                    AddKnownType(ref knownTypeList, ct.DisconnectResponseType);
                    AddKnownType(ref knownTypeList, ct.SubscribeRequestType);
                    AddKnownType(ref knownTypeList, ct.SubscribeResponseType);
                    AddKnownType(ref knownTypeList, ct.TransactionRequestType);
                    AddKnownType(ref knownTypeList, ct.TransactionResponseType);
                    AddKnownType(ref knownTypeList, ct.UnsubscribeRequestType);
                    AddKnownType(ref knownTypeList, ct.UnsubscribeResponseType);
                }

                attrType = typeof(IOSignalInfoTypeAttribute);
                if (assembly.IsDefined(attrType, false))
                {
                    IOSignalInfoTypeAttribute at = (IOSignalInfoTypeAttribute)assembly.GetCustomAttributes(attrType, false)[0];
                    AddKnownType(ref knownTypeList, at.IOSignalInfoType);
                    AddKnownType(ref knownTypeList, at.ProtocolIOSignalInfoType);
                }

                attrType = typeof(DeviceAddressTypeAttribute);
                if (assembly.IsDefined(attrType, false))
                {
                    DeviceAddressTypeAttribute at = (DeviceAddressTypeAttribute)assembly.GetCustomAttributes(attrType, false)[0];
                    AddKnownType(ref knownTypeList, at.DeviceAddressType);
                    AddKnownType(ref knownTypeList, at.ProtocolDeviceAddressType);
                }

                return knownTypeList;
            }
            catch
            {
                // Any failure, such as a load error, returns the types gathered before it, so the
                // result can be partial or empty rather than an exception.
                return knownTypeList;
            }
        }

        /// <summary>
        /// Unlike the attribute-based overloads, this scans every type in the assembly file. It
        /// returns an empty list when the file is missing or when loading or enumerating fails.
        /// </summary>
        public static List<Type> GenerateKnownTypesEx(string assemblyPath)
        {

            List<Type> knownTypeList = new List<Type>();

            try
            {
                if (!File.Exists(assemblyPath))
                {
                    return knownTypeList;
                }
                Assembly assembly = Assembly.LoadFrom(assemblyPath);
                // GetTypes throws if any type in the assembly cannot be loaded. The catch below
                // then returns the list still empty, because nothing has been added yet.
                Type[] typeList = assembly.GetTypes();
                foreach (Type type in typeList)
                {
                    if (type.IsClass)
                    {
                        // IsSubclassOf is strict, so the base types themselves are never added,
                        // only classes derived from them. For the closed generic bases, only
                        // classes deriving from exactly that type argument match, for example
                        // DeviceIdentInfo<ProtocolDeviceIdentInfo>.
                        if (type.IsSubclassOf(typeof(DeviceIdentInfo))
                        || type.IsSubclassOf(typeof(DeviceScanInfo))
                        || type.IsSubclassOf(typeof(DeviceIdentInfo<ProtocolDeviceIdentInfo>))
                        || type.IsSubclassOf(typeof(DeviceScanInfo<ProtocolDeviceScanInfo>))
                        || type.IsSubclassOf(typeof(ProtocolDeviceIdentInfo))
                        || type.IsSubclassOf(typeof(ProtocolDeviceScanInfo))
                        || type.IsSubclassOf(typeof(AbortMessage))
                        || type.IsSubclassOf(typeof(ConnectRequest))
                        || type.IsSubclassOf(typeof(ConnectResponse))
                        || type.IsSubclassOf(typeof(DisconnectRequest))
                        || type.IsSubclassOf(typeof(DisconnectResponse))
                        || type.IsSubclassOf(typeof(SubscribeRequest))
                        || type.IsSubclassOf(typeof(SubscribeResponse))
                        || type.IsSubclassOf(typeof(TransactionRequest))
                        || type.IsSubclassOf(typeof(TransactionResponse))
                        || type.IsSubclassOf(typeof(UnsubscribeRequest))
                        || type.IsSubclassOf(typeof(UnsubscribeResponse))
                        || type.IsSubclassOf(typeof(IOSignalInfo))
                        || type.IsSubclassOf(typeof(IOSignalInfo<ProtocolIOSignalInfo>))
                        || type.IsSubclassOf(typeof(ProtocolIOSignalInfo))
                        || type.IsSubclassOf(typeof(DeviceAddress))
                        || type.IsSubclassOf(typeof(DeviceAddress<ProtocolDeviceAddress>))
                        || type.IsSubclassOf(typeof(ProtocolDeviceAddress)))
                        {
                            // Whatever ObjectUtility.GetNonContractableTypes returns for the class
                            // is appended. Nothing here removes duplicates across classes.
                            knownTypeList.AddRange(ObjectUtility.GetNonContractableTypes(type));
                        }
                    }
                }

                return knownTypeList;
            }
            catch
            {
                // Returns the types gathered up to the failure.
                return knownTypeList;
            }
        }

        /// <summary>
        /// Uses the same base-type scan as GenerateKnownTypesEx, but the assembly is taken from a
        /// live object instead of a file path.
        /// </summary>
        public static List<Type> GenerateKnownTypes(object obj)
        {
            List<Type> knownTypeList = new List<Type>();

            try
            {
                Assembly assembly = null;

                //AssemblyInfoを取得
                if (obj != null)
                {
                    Type objType = obj.GetType();
                    // For a generic object, obj is treated as an IList and the assembly of its
                    // first element is used, so element types defined elsewhere than the list type
                    // are found. A generic object that is not an IList, or an empty list, throws
                    // here and ends in an empty result.
                    if (objType.IsGenericType)
                    {
                        assembly = (obj as System.Collections.IList)[0].GetType().Assembly;
                    }
                    else
                    {
                        assembly = objType.Assembly;
                    }
                }

                // If obj was null, assembly is still null here. The call then throws and the catch
                // returns an empty list.
                Type[] typeList = assembly.GetTypes();
                foreach (Type type in typeList)
                {
                    if (type.IsClass)
                    {
                        if (type.IsSubclassOf(typeof(DeviceIdentInfo))
                        || type.IsSubclassOf(typeof(DeviceScanInfo))
                        || type.IsSubclassOf(typeof(DeviceIdentInfo<ProtocolDeviceIdentInfo>))
                        || type.IsSubclassOf(typeof(DeviceScanInfo<ProtocolDeviceScanInfo>))
                        || type.IsSubclassOf(typeof(ProtocolDeviceIdentInfo))
                        || type.IsSubclassOf(typeof(ProtocolDeviceScanInfo))
                        || type.IsSubclassOf(typeof(AbortMessage))
                        || type.IsSubclassOf(typeof(ConnectRequest))
                        || type.IsSubclassOf(typeof(ConnectResponse))
                        || type.IsSubclassOf(typeof(DisconnectRequest))
                        || type.IsSubclassOf(typeof(DisconnectResponse))
                        || type.IsSubclassOf(typeof(SubscribeRequest))
                        || type.IsSubclassOf(typeof(SubscribeResponse))
                        || type.IsSubclassOf(typeof(TransactionRequest))
                        || type.IsSubclassOf(typeof(TransactionResponse))
                        || type.IsSubclassOf(typeof(UnsubscribeRequest))
                        || type.IsSubclassOf(typeof(UnsubscribeResponse))
                        || type.IsSubclassOf(typeof(IOSignalInfo))
                        || type.IsSubclassOf(typeof(IOSignalInfo<ProtocolIOSignalInfo>))
                        || type.IsSubclassOf(typeof(ProtocolIOSignalInfo))
                        || type.IsSubclassOf(typeof(DeviceAddress))
                        || type.IsSubclassOf(typeof(DeviceAddress<ProtocolDeviceAddress>))
                        || type.IsSubclassOf(typeof(ProtocolDeviceAddress)))
                        {
                            knownTypeList.AddRange(ObjectUtility.GetNonContractableTypes(type));
                        }
                    }
                }
                return knownTypeList;
            }
            catch
            {
                // Returns the types gathered up to the failure.
                return knownTypeList;
            }
        }

        /// <summary>
        /// Uses the same attribute reading as the filePath overload. The path comes from
        /// GetProtocolAssemblyPath, which returns the same relative file name for any protocolId,
        /// and Assembly.LoadFrom resolves that name against the current directory.
        /// </summary>
        public static List<Type> GenerateKnownTypes(Guid protocolId)
        {
            List<Type> knownTypeList = new List<Type>();

            try
            {
                //Attribute
                Assembly assembly = Assembly.LoadFrom(GetProtocolAssemblyPath(protocolId));
                Type attrType;

                attrType = typeof(DeviceIdentInfoTypeAttribute);
                if (assembly.IsDefined(attrType, false))
                {
                    DeviceIdentInfoTypeAttribute di = (DeviceIdentInfoTypeAttribute)assembly.GetCustomAttributes(attrType, false)[0];
                    AddKnownType(ref knownTypeList, di.DeviceIdentInfoType);
                    AddKnownType(ref knownTypeList, di.DeviceScanInfoType);
                    AddKnownType(ref knownTypeList, di.ProtocolDeviceIdentInfoType);
                    AddKnownType(ref knownTypeList, di.ProtocolDeviceScanInfoType);
                }

                attrType = typeof(CommunicationTypeAttribute);
                if (assembly.IsDefined(attrType, false))
                {
                    CommunicationTypeAttribute ct = (CommunicationTypeAttribute)assembly.GetCustomAttributes(attrType, false)[0];
                    AddKnownType(ref knownTypeList, ct.AbortMessageType);
                    AddKnownType(ref knownTypeList, ct.ConnectRequestType);
                    AddKnownType(ref knownTypeList, ct.ConnectResponseType);
                    AddKnownType(ref knownTypeList, ct.DisconnectRequestType);
                    AddKnownType(ref knownTypeList, ct.DisconnectResponseType);
                    AddKnownType(ref knownTypeList, ct.SubscribeRequestType);
                    AddKnownType(ref knownTypeList, ct.SubscribeResponseType);
                    AddKnownType(ref knownTypeList, ct.TransactionRequestType);
                    AddKnownType(ref knownTypeList, ct.TransactionResponseType);
                    AddKnownType(ref knownTypeList, ct.UnsubscribeRequestType);
                    AddKnownType(ref knownTypeList, ct.UnsubscribeResponseType);
                }

                attrType = typeof(IOSignalInfoTypeAttribute);
                if (assembly.IsDefined(attrType, false))
                {
                    IOSignalInfoTypeAttribute at = (IOSignalInfoTypeAttribute)assembly.GetCustomAttributes(attrType, false)[0];
                    AddKnownType(ref knownTypeList, at.IOSignalInfoType);
                    AddKnownType(ref knownTypeList, at.ProtocolIOSignalInfoType);
                }

                attrType = typeof(DeviceAddressTypeAttribute);
                if (assembly.IsDefined(attrType, false))
                {
                    DeviceAddressTypeAttribute at = (DeviceAddressTypeAttribute)assembly.GetCustomAttributes(attrType, false)[0];
                    AddKnownType(ref knownTypeList, at.DeviceAddressType);
                    AddKnownType(ref knownTypeList, at.ProtocolDeviceAddressType);
                }

                return knownTypeList;
            }
            catch
            {
                return knownTypeList;
            }
        }

        /// <summary>
        /// Returns a new empty list on each call.
        /// </summary>
        public static List<Type> GenerateKnownTypes()
        {
            List<Type> knownTypeList = new List<Type>();

            return knownTypeList;
        }

        /// <summary>
        /// Null properties are skipped, so attributes with unset types add nothing. Duplicates are
        /// not checked.
        /// </summary>
        private static void AddKnownType(ref List<Type> knownTypes, Type type)
        {
            if (type != null)
            {
                knownTypes.Add(type);
            }
        }

        /// <summary>
        /// Returns the same file name whatever protocolId is passed.
        /// </summary>
        public static string GetProtocolAssemblyPath(Guid protocolId)
        {
            
            return "FDT.Datatypes.Hart.dll";
            
        }

        /// <summary>
        /// DtmManifestファイルの読み込み
        /// </summary>
        public static Fdt.Deployment.DtmManifest DeserializeDtmManifest(string dtmManifestPath)
        {
            

            // The `as` cast yields null if SerializationHelper.Deserialize returns something other
            // than a DtmManifest.
            return SerializationHelper.Deserialize(dtmManifestPath, typeof(DtmManifest)) as DtmManifest;
        }

        /// <summary>
        /// DtmUiManifestファイルの読み込み
        /// </summary>
        public static Fdt.Deployment.DtmUiManifest DeserializeDtmUiManifest(string dtmUiManifestPath)
        {
            // The `as` cast yields null if the deserialized object is not a DtmUiManifest.
            return SerializationHelper.Deserialize(dtmUiManifestPath, typeof(DtmUiManifest)) as DtmUiManifest;
        }
    }
}
