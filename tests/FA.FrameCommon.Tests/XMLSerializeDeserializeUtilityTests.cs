/*
 * Exercises XMLSerializeDeserializeUtility in two ways. An object serialized to XML text must
 * deserialize to the same property values. A file read back as text must match exactly, and a
 * missing file gives an empty string.
 */
using System.IO;
using FA.FrameCommon.Utility;
using Xunit;

namespace FA.FrameCommon.Tests
{
    public class XMLSerializeDeserializeUtilityTests
    {
        /// <summary>
        /// A public nested type with a parameterless constructor and settable properties, so the
        /// XML serializer can create and fill it.
        /// </summary>
        public class Device
        {
            public string Tag { get; set; }

            public int Address { get; set; }
        }

        [Fact]
        public void ObjectRoundTripsThroughXmlText()
        {
            string xml = XMLSerializeDeserializeUtility.XMLSerializerFromObject(typeof(Device), new Device { Tag = "PT-101", Address = 5 });

            Device device = XMLSerializeDeserializeUtility.XmlDeserializeFromString<Device>(xml);

            Assert.Equal("PT-101", device.Tag);
            Assert.Equal(5, device.Address);
        }

        [Fact]
        public void XmlFileBecomesItsTextAndMissingFileEmpty()
        {
            string path = Path.GetTempFileName();
            string xml = "<?xml version=\"1.0\"?><Device><Tag>PT-101</Tag><Address>5</Address></Device>";
            File.WriteAllText(path, xml);

            Assert.Equal(xml, XMLSerializeDeserializeUtility.XMLToString(path));
            // A path that does not exist returns an empty string, not an exception.
            Assert.Equal("", XMLSerializeDeserializeUtility.XMLToString(path + ".missing"));
            File.Delete(path);
        }
    }
}
