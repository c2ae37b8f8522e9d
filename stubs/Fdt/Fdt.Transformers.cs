// Stand-in for the FDT 2.0 common components (Fdt.Transformers): the schema transformers that
// TransformerUtility loads by class name. Two of them read XML for real, in these forms:
//   CreateConnectResponseFromXml:     <ConnectResponse CommunicationReference="{guid}" />
//   CreateDatatypesFromParameterXml:  <DtmParameter><BusAddress>5</BusAddress></DtmParameter>
// Elements are matched by local name anywhere in the document, whatever their namespace.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Fdt.Communication;
using Fdt.Dtm;
using Fdt.Dtm.DataAccess;
using Fdt.Dtm.Network;

namespace Fdt.Transformers
{
    public abstract class FdtSchemaTransformer<T>
    {
        protected static XElement FindElement(string xml, string localName)
        {
            return XDocument.Parse(xml).Descendants().FirstOrDefault(e => e.Name.LocalName == localName);
        }
    }

    public class FdtCommunicationSchemaTransformer : FdtSchemaTransformer<FdtCommunicationSchemaTransformer>
    {
        /// <summary>
        /// Gives null when the XML holds no ConnectResponse element; malformed XML throws.
        /// </summary>
        public ConnectResponse CreateConnectResponseFromXml(string xml)
        {
            XElement element = FindElement(xml, "ConnectResponse");
            if (element == null)
            {
                return null;
            }

            return new ConnectResponse { CommunicationReference = (Guid)element.Attribute("CommunicationReference") };
        }
    }

    public class DtmParameterSchemaTransformer : FdtSchemaTransformer<DtmParameterSchemaTransformer>
    {
        /// <summary>
        /// Reads the bus address into addressInfo; it stays as given when the XML has none.
        /// </summary>
        public void CreateDatatypesFromParameterXml(string xml, out DeviceTypeInfo deviceTypeInfo, out bool needReScan,
            out ModificationInDtm changeType, out ModificationInDevice? changeTypeInDevice, ref NetworkDataInfo networkDataInfo,
            ref AddressInfo addressInfo, out List<Guid> iDsOfSourceAddressesInNetworkData)
        {
            deviceTypeInfo = null;
            needReScan = false;
            changeType = default(ModificationInDtm);
            changeTypeInDevice = null;
            iDsOfSourceAddressesInNetworkData = null;

            XElement element = FindElement(xml, "BusAddress");
            if (element != null)
            {
                addressInfo = new AddressInfo { Address = element.Value };
            }
        }
    }

    public class FdtScanSchemaTransformer : FdtSchemaTransformer<FdtScanSchemaTransformer>
    {
    }

    public class FdtChannelParameterSchemaTransformer : FdtSchemaTransformer<FdtChannelParameterSchemaTransformer>
    {
    }

    public class DtmTypeTransformer : FdtSchemaTransformer<DtmTypeTransformer>
    {
    }

    public class BasicDtmProtocolsSchemaTransformer : DtmTypeTransformer
    {
    }
}
