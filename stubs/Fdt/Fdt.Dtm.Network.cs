// Stand-in for the FDT 2.0 common components (Fdt.Dtm.Network): only the types FA.FrameCommon uses.
using System;
using System.Runtime.Serialization;

namespace Fdt.Dtm.Network
{
    [DataContract]
    public class DeviceAddress
    {
    }

    [DataContract]
    public class DeviceAddress<T> : DeviceAddress
    {
    }

    [DataContract]
    public class ProtocolDeviceAddress
    {
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public class DeviceAddressTypeAttribute : Attribute
    {
        public Type DeviceAddressType { get; set; }

        public Type ProtocolDeviceAddressType { get; set; }
    }

    /// <summary>
    /// The bus address that a parameter transformer read.
    /// </summary>
    public class AddressInfo
    {
        public string Address { get; set; }
    }

    public class NetworkDataInfo
    {
    }
}
