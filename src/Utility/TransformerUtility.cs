/*
 * Creates protocol-specific schema transformers. For a protocol id it looks up an assembly path
 * and class name in the configuration held by the ConfigUtility singleton, then loads that
 * assembly and instantiates the class by reflection. The getters differ only in which
 * configuration entry they read and which type they cast the instance to; all go through
 * CreateTransformerInstance, which catches load failures and returns null. Two helpers use these
 * getters to parse DTM XML, one extracting AddressInfo from parameter XML and one the
 * communication reference from a connect response.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.IO;


using Fdt.Transformers;
using Fdt.Dtm.Network;
using Fdt.Dtm;

using Welbetor.Fa.Config.Utility;
using Logging;


namespace FA.FrameCommon.Utility
{
    /// <summary>
    /// Forlmalte for transformer utility;
    /// </summary>
    public static class TransformerUtility
    {
        /// <summary>
        /// Each getter returns null when the configured assembly or class cannot be loaded, so
        /// callers must test the result before use.
        /// </summary>
        public static FdtCommunicationSchemaTransformer GetCommunicationSchemaTransformer(Guid protocolId)
        {
            FdtCommunicationSchemaTransformer communicationSchemaTransformer = null;
            String transformerValue = String.Empty;
            String transformerClassName = String.Empty;
            // The configuration lookup fills the assembly path and full class name through ref
            // arguments; both feed straight into the reflection load below.
            ConfigUtility.GetInstance().TransformerConfigUtility.GetCommunicationSchemaTransformerInfo(protocolId, ref transformerValue, ref transformerClassName);

            // The as-cast turns an instance of an unexpected type into null rather than throwing.
            communicationSchemaTransformer = CreateTransformerInstance<FdtCommunicationSchemaTransformer>(transformerValue, transformerClassName) as FdtCommunicationSchemaTransformer;
            return communicationSchemaTransformer;
        }

        public static DtmParameterSchemaTransformer GetDtmParameterSchemaTransformer(Guid protocolId)
        {
            DtmParameterSchemaTransformer dtmParameterSchemaTransformer = null;
            String transformerValue = String.Empty;
            String transformerClassName = String.Empty;
            ConfigUtility.GetInstance().TransformerConfigUtility.GetDtmParameterSchemaTransformerInfo(protocolId, ref transformerValue, ref transformerClassName);

            dtmParameterSchemaTransformer = CreateTransformerInstance<DtmParameterSchemaTransformer>(transformerValue, transformerClassName) as DtmParameterSchemaTransformer;
            return dtmParameterSchemaTransformer;
        }

        public static FdtScanSchemaTransformer GetScanSchemaTransformer(Guid protocolId)
        {
            FdtScanSchemaTransformer fdtScanSchemaTransformer = null;
            String transformerValue = String.Empty;
            String transformerClassName = String.Empty;
            ConfigUtility.GetInstance().TransformerConfigUtility.GetScanSchemaTransformerInfo(protocolId, ref transformerValue, ref transformerClassName);

            fdtScanSchemaTransformer = CreateTransformerInstance<FdtScanSchemaTransformer>(transformerValue, transformerClassName) as FdtScanSchemaTransformer;
            return fdtScanSchemaTransformer;
        }

        public static Welbetor.Transformer.FABasicDtmProtocolsSchemaTransformer GetFABasicDtmProtocolsSchemaTransformer(Guid protocolId)
        {
            Welbetor.Transformer.FABasicDtmProtocolsSchemaTransformer basicDtmProtocolsSchemaTransformer = null;
            String transformerValue = String.Empty;
            String transformerClassName = String.Empty;
            // Reads the same configuration entry as GetBasicDtmProtocolsSchemaTransformer; the two
            // getters differ only in the type they cast the result to.
            ConfigUtility.GetInstance().TransformerConfigUtility.GetBasinDtmProtocolSchemaTransformerInfo(protocolId, ref transformerValue, ref transformerClassName);
            // Non-null only if the configured class is both an
            // FdtSchemaTransformer<DtmTypeTransformer> and the FA-specific class. Failing the
            // first cast is caught inside CreateTransformerInstance; failing the second yields
            // null here.
            basicDtmProtocolsSchemaTransformer = CreateTransformerInstance<DtmTypeTransformer>(transformerValue, transformerClassName) as Welbetor.Transformer.FABasicDtmProtocolsSchemaTransformer;
            return basicDtmProtocolsSchemaTransformer;
        }

        public static BasicDtmProtocolsSchemaTransformer GetBasicDtmProtocolsSchemaTransformer(Guid protocolId)
        {
            BasicDtmProtocolsSchemaTransformer basicDtmProtocolsSchemaTransformer = null;
            String transformerValue = String.Empty;
            String transformerClassName = String.Empty;
            ConfigUtility.GetInstance().TransformerConfigUtility.GetBasinDtmProtocolSchemaTransformerInfo(protocolId, ref transformerValue, ref transformerClassName);
            // Same two-cast rule as above, with BasicDtmProtocolsSchemaTransformer as the final
            // type.
            basicDtmProtocolsSchemaTransformer = CreateTransformerInstance<DtmTypeTransformer>(transformerValue, transformerClassName) as BasicDtmProtocolsSchemaTransformer;
            return basicDtmProtocolsSchemaTransformer;
        }

        public static FdtChannelParameterSchemaTransformer GetChannelParameterSchemaTransformer(Guid protocolId)
        {
            FdtChannelParameterSchemaTransformer fdtChannelParameterSchemaTransformer = null;
            String transformerValue = String.Empty;
            String transformerClassName = String.Empty;
            ConfigUtility.GetInstance().TransformerConfigUtility.GetChannelParameterSchemaTransformerInfo(protocolId, ref transformerValue, ref transformerClassName);

            fdtChannelParameterSchemaTransformer = CreateTransformerInstance<FdtChannelParameterSchemaTransformer>(transformerValue, transformerClassName) as FdtChannelParameterSchemaTransformer;

            return fdtChannelParameterSchemaTransformer;
        }

        public static DtmTypeTransformer GetDtmTypeTransformer(Guid protocolId)
        {
            DtmTypeTransformer dtmTypeTransformer = null;
            String transformerValue = String.Empty;
            String transformerClassName = String.Empty;
            ConfigUtility.GetInstance().TransformerConfigUtility.GetDtmTypeSchemaTransformerInfo(protocolId, ref transformerValue, ref transformerClassName);

            dtmTypeTransformer = CreateTransformerInstance<DtmTypeTransformer>(transformerValue, transformerClassName) as DtmTypeTransformer;
            return dtmTypeTransformer;
        }

        /// <summary>
        /// Runs the protocol's parameter schema transformer over a DTM parameter XML string and
        /// keeps only the AddressInfo, discarding every other output.
        /// </summary>
        public static AddressInfo GetAddressInfoFromDtmParameter(string strParameter, Guid protocolId)
        {
            AddressInfo retAddressInfo = null;

            DtmParameterSchemaTransformer parameterSchemaTransformer = GetDtmParameterSchemaTransformer(protocolId);

            if (parameterSchemaTransformer != null)
            {
                Fdt.Dtm.DeviceTypeInfo deviceTypeInfo;
                bool needReScan;
                Fdt.Dtm.DataAccess.ModificationInDtm changeType;
                Fdt.Dtm.DataAccess.ModificationInDevice? changeTypeInDevice;
                // networkDataInfo and retAddressInfo go in as null by ref; the transformer may
                // fill them, and retAddressInfo is what the method returns.
                Fdt.Dtm.Network.NetworkDataInfo networkDataInfo = null;
                List<Guid> iDsOfSourceAddressesInNetworkData;

                // Nothing here catches exceptions, so a parse error from the transformer reaches
                // the caller; a missing transformer only makes the method return null.
                parameterSchemaTransformer.CreateDatatypesFromParameterXml(strParameter, out deviceTypeInfo, out needReScan, out changeType, out changeTypeInDevice, ref networkDataInfo, ref retAddressInfo, out iDsOfSourceAddressesInNetworkData);
            }

            return retAddressInfo;
        }

        /// <summary>
        /// Get Communication reference of a particular Protocol Id
        /// </summary>
        /// <param name="protocolId">Protocol ID for which communication reference is required.</param>
        /// <param name="connectResponse">Connect Response of the communication DTM of the protocol.</param>
        /// <returns>Returns Communication Reference</returns>
        public static Guid GetCommunicationReference(Guid protocolId, String connectResponse)
        {
            // Guid.Empty is returned when no transformer exists, the response cannot be parsed, or
            // any exception occurs; the catch logs the exception.
            Guid communicationReference = Guid.Empty;
            // The try covers both the configuration lookup and the XML parsing, so a malformed
            // connect response is logged with its message alone.
            try
            {
                FdtCommunicationSchemaTransformer fdtCommunicationSchemaTransformer = TransformerUtility.GetCommunicationSchemaTransformer(protocolId);

                if (fdtCommunicationSchemaTransformer != null)
                {
                    Fdt.Communication.ConnectResponse connResponse = fdtCommunicationSchemaTransformer.CreateConnectResponseFromXml(connectResponse);

                    if (connResponse != null)
                    {
                        communicationReference = connResponse.CommunicationReference;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.LogInternalMessage(InternalLogCategory.Error, ex.Message, "TransformerUtility", "GetCommunicationReference()");
            }

            return communicationReference;
        }

        /// <summary>
        /// Create transformer instance. If the config file is not correct, dll not found error will happen. Here, Catch the error then return null.
        /// </summary>
        private static FdtSchemaTransformer<T> CreateTransformerInstance<T>(String transformerPath, String transformerClassName)
        {
            // Stays null until a load succeeds; it also decides below whether the second attempt
            // runs.
            FdtSchemaTransformer<T> fdtSchemaTransformer = null;

            try
            {
                // The first attempt uses the configured path as given; Assembly.LoadFrom resolves
                // a relative path against the current working directory.
                Assembly transformerAssembly = Assembly.LoadFrom(transformerPath);
                // Picks the first type whose full name matches exactly and that has a public
                // parameterless constructor. If none matches, classType is null,
                // Activator.CreateInstance throws, and the catch logs a warning.
                Type classType = transformerAssembly.GetTypes().Where(t => String.Equals(t.FullName, transformerClassName) && t.GetConstructor(Type.EmptyTypes) != null).
                    FirstOrDefault();
                // The cast throws InvalidCastException when the class is not an
                // FdtSchemaTransformer<T>; that also ends in the catch.
                fdtSchemaTransformer = (FdtSchemaTransformer<T>)Activator.CreateInstance(classType);
            }
            catch (Exception ex)
            {
                // Logged only as a warning because a second location is tried next.
                Logger.LogInternalMessage(InternalLogCategory.Warning, String.Format
                    ("Transformer not found in: {0}. Will try other location. Warning={1}", transformerPath, ex.Message),
                    "TransformerUtility", "CreateTransformerInstance()");
            }

            if (fdtSchemaTransformer == null)
            {
                try
                {
                    // The second attempt resolves the path against the folder of the assembly
                    // containing this code. Path.Combine returns transformerPath unchanged when it
                    // is absolute, so for an absolute path this repeats the first load.
                    String exePath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                    String transformerNewPath = Path.Combine(exePath, transformerPath);
                    Assembly transformerAssembly = Assembly.LoadFrom(transformerNewPath);
                    Type classType = transformerAssembly.GetTypes().Where(t => String.Equals(t.FullName, transformerClassName) && t.GetConstructor(Type.EmptyTypes) != null).
                        FirstOrDefault();
                    fdtSchemaTransformer = (FdtSchemaTransformer<T>)Activator.CreateInstance(classType);
                }
                catch (Exception ex)
                {
                    // An error is logged only when both attempts fail; the method still returns
                    // null instead of rethrowing.
                    Logger.LogInternalMessage(InternalLogCategory.Error, String.Format
                    ("{0} on {1}:{2} -- {3}", ex.GetType().Name, ex.Source, ex.TargetSite, ex.Message),
                    "TransformerUtility", "CreateTransformerInstance()");
                }
            }
            // Either null or a newly created instance, since each call constructs its own object.
            return fdtSchemaTransformer;
        }
    }
}
