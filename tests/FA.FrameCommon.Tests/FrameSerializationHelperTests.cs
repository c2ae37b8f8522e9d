/*
 * Covers the serialization helper with the HART datatypes assembly, which is copied next to the
 * test binaries. It checks round trips of the HART ident info with a known-types list and with an
 * empty one. It also checks every way of generating known types, including what each gives on
 * empty or missing input, and the reading of DTM, DTM UI and protocol manifests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using FDT.Datatypes.Hart;
using Fdt.Deployment;
using Fdt.Dtm;
using Xunit;

namespace FA.FrameCommon.Tests
{
    public class FrameSerializationHelperTests
    {
        /// <summary>
        /// The read fallback and the path-based known-type generators all load this file; the same
        /// path with ".missing" appended serves as the case of an absent assembly.
        /// </summary>
        private static readonly string HartPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FDT.Datatypes.Hart.dll");

        private static HartDeviceIdentInfo NewIdentInfo()
        {
            return new HartDeviceIdentInfo { ProtocolPart = new HartProtocolDeviceIdentInfo { Tag = "PT-101" } };
        }

        [Fact]
        public void IdentInfoRoundTripsWithTheKnownTypesOfTheProtocolAssembly()
        {
            List<Type> knownTypes = FrameSerializationHelper.GenerateKnownTypes(HartPath);

            MemoryStream stream = FrameSerializationHelper.WriteObjectToStreamEx(typeof(DeviceIdentInfo), knownTypes, NewIdentInfo());
            object read = FrameSerializationHelper.ReadObjectFromStreamEx(typeof(DeviceIdentInfo), knownTypes, stream, HartPath);

            Assert.Equal("PT-101", ((HartDeviceIdentInfo)read).ProtocolPart.Tag);
        }

        [Fact]
        public void WithoutKnownTypesWriteAndReadRetryWithScannedTypes()
        {
            // An empty list and no path go to the write, yet the stream it returns still reads
            // back below, so the write copes with the HART subtype on its own.
            MemoryStream stream = FrameSerializationHelper.WriteObjectToStreamEx(typeof(DeviceIdentInfo), new List<Type>(), NewIdentInfo());
            // The position is recorded so the second read can restart at the same point.
            long start = stream.Position;

            // With an empty list, the read can only get the HART types through the assembly path.
            object read = FrameSerializationHelper.ReadObjectFromStreamEx(typeof(DeviceIdentInfo), new List<Type>(), stream, HartPath);
            Assert.Equal("PT-101", ((HartDeviceIdentInfo)read).ProtocolPart.Tag);

            // The first read has moved the stream forward, so it is put back before reading again.
            stream.Position = start;
            // A path to no file leaves the read no HART types, so reading the subtype against
            // DeviceIdentInfo fails. ThrowsAny also accepts exceptions derived from
            // SerializationException.
            Assert.ThrowsAny<SerializationException>(() =>
                FrameSerializationHelper.ReadObjectFromStreamEx(typeof(DeviceIdentInfo), new List<Type>(), stream, HartPath + ".missing"));
        }

        [Fact]
        public void KnownTypesComeFromAttributesOrFromScanningTheAssembly()
        {
            Type[] attributeTypes = { typeof(HartDeviceIdentInfo), typeof(HartProtocolDeviceIdentInfo), typeof(HartConnectRequest), typeof(HartConnectResponse), typeof(HartDeviceAddress) };
            // The working directory is set to the binaries' folder before the Guid overload runs,
            // and that overload relies on it here.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            // Assert.Equal compares order too. The list must hold the ident and protocol ident
            // types from DeviceIdentInfoType, then the connect request and response from
            // CommunicationType, then the device address.
            Assert.Equal(attributeTypes, FrameSerializationHelper.GenerateKnownTypes(new Guid("036D1498-387B-11D4-86E1-00E0987270B9")));

            // xUnit's Subset takes the superset first. Both the types found from the object and
            // those from scanning the assembly must therefore lie within the five attribute types.
            Assert.Subset(new HashSet<Type>(FrameSerializationHelper.GenerateKnownTypes(NewIdentInfo())), new HashSet<Type>(attributeTypes));
            Assert.Subset(new HashSet<Type>(FrameSerializationHelper.GenerateKnownTypesEx(HartPath)), new HashSet<Type>(attributeTypes));
            // For a list, the elements' contents are searched, so the protocol part type of the
            // one element turns up.
            Assert.Contains(typeof(HartProtocolDeviceIdentInfo), FrameSerializationHelper.GenerateKnownTypes(new List<HartDeviceIdentInfo> { NewIdentInfo() }));

            // Empty input, a missing file and no arguments each give an empty list rather than
            // throwing.
            Assert.Empty(FrameSerializationHelper.GenerateKnownTypes(new List<HartDeviceIdentInfo>()));
            Assert.Empty(FrameSerializationHelper.GenerateKnownTypesEx(HartPath + ".missing"));
            Assert.Empty(FrameSerializationHelper.GenerateKnownTypes());
        }

        [Fact]
        public void ManifestsAreRead()
        {
            ProtocolManifest manifest = new ProtocolManifest { AssemblyInfo = new AssemblyInfo { Name = "FDT.Datatypes.Hart", Version = "1.0.0.0", PublicKeyToken = "null" } };
            // With the concrete HART type as the declared type, no known types are needed, so null
            // is passed.
            MemoryStream stream = FrameSerializationHelper.WriteObjectToStreamEx(typeof(HartDeviceIdentInfo), null, NewIdentInfo());

            // The manifest carries only the assembly identity of the HART datatypes, and that is
            // enough for the helper to read the HART object back from the stream.
            object read = FrameSerializationHelper.DeserializeDataFromManifest(DeserializerType.DT_DeviceDataTypeInfo, manifest, stream);
            Assert.Equal("PT-101", ((HartDeviceIdentInfo)read).ProtocolPart.Tag);

            string path = Path.GetTempFileName();
            File.WriteAllText(path, "<DtmManifest xmlns=\"http://schemas.datacontract.org/2004/07/Fdt.Deployment\"><Name>Pressure DTM</Name></DtmManifest>");
            Assert.Equal("Pressure DTM", FrameSerializationHelper.DeserializeDtmManifest(path).Name);
            File.WriteAllText(path, "<DtmUiManifest xmlns=\"http://schemas.datacontract.org/2004/07/Fdt.Deployment\"><Name>Pressure UI</Name></DtmUiManifest>");
            Assert.Equal("Pressure UI", FrameSerializationHelper.DeserializeDtmUiManifest(path).Name);
            File.Delete(path);
        }
    }
}
