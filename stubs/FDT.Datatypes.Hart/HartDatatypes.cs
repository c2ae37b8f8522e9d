// Stand-in for the HART protocol datatypes assembly: a few HART data contracts on the FDT bases,
// named by the assembly attributes that FrameSerializationHelper reads.
using System.Runtime.Serialization;
using Fdt.Communication;
using Fdt.Dtm;
using Fdt.Dtm.Network;

[assembly: DeviceIdentInfoType(DeviceIdentInfoType = typeof(FDT.Datatypes.Hart.HartDeviceIdentInfo),
    ProtocolDeviceIdentInfoType = typeof(FDT.Datatypes.Hart.HartProtocolDeviceIdentInfo))]
[assembly: CommunicationType(ConnectRequestType = typeof(FDT.Datatypes.Hart.HartConnectRequest),
    ConnectResponseType = typeof(FDT.Datatypes.Hart.HartConnectResponse))]
[assembly: DeviceAddressType(DeviceAddressType = typeof(FDT.Datatypes.Hart.HartDeviceAddress))]

namespace FDT.Datatypes.Hart
{
    [DataContract]
    public class HartProtocolDeviceIdentInfo : ProtocolDeviceIdentInfo
    {
        [DataMember]
        public string Tag { get; set; }
    }

    [DataContract]
    public class HartDeviceIdentInfo : DeviceIdentInfo<HartProtocolDeviceIdentInfo>
    {
        [DataMember]
        public HartProtocolDeviceIdentInfo ProtocolPart { get; set; }
    }

    [DataContract]
    public class HartConnectRequest : ConnectRequest
    {
    }

    [DataContract]
    public class HartConnectResponse : ConnectResponse
    {
    }

    [DataContract]
    public class HartDeviceAddress : DeviceAddress
    {
    }
}
