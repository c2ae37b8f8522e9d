// Stand-in for the FDT 2.0 common components (Fdt.Dtm.IO): only the types FA.FrameCommon uses.
using System;
using System.Runtime.Serialization;

namespace Fdt.Dtm.IO
{
    [DataContract]
    public class IOSignalInfo
    {
    }

    [DataContract]
    public class IOSignalInfo<T> : IOSignalInfo
    {
    }

    [DataContract]
    public class ProtocolIOSignalInfo
    {
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public class IOSignalInfoTypeAttribute : Attribute
    {
        public Type IOSignalInfoType { get; set; }

        public Type ProtocolIOSignalInfoType { get; set; }
    }
}
