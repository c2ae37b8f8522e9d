// Stand-in for the FDT 2.0 common components (Fdt.Deployment): the manifests that FrameSerializationHelper reads.
using System.Runtime.Serialization;

namespace Fdt.Deployment
{
    public class AssemblyInfo
    {
        public string Name { get; set; }

        public string Version { get; set; }

        public string PublicKeyToken { get; set; }
    }

    public class ProtocolManifest
    {
        public AssemblyInfo AssemblyInfo { get; set; }
    }

    [DataContract]
    public class DtmManifest
    {
        [DataMember]
        public string Name { get; set; }
    }

    [DataContract]
    public class DtmUiManifest
    {
        [DataMember]
        public string Name { get; set; }
    }
}
