/*
 * Checks that TransformerUtility maps a protocol id to concrete transformer classes and uses them
 * to read values out of XML strings. One known protocol id drives every positive case. A freshly
 * generated Guid serves as a protocol with no transformer, and it must give null instead of
 * throwing.
 */
using System;
using FA.FrameCommon.Utility;
using Fdt.Transformers;
using Welbetor.Transformer;
using Xunit;

namespace FA.FrameCommon.Tests
{
    public class TransformerUtilityTests
    {
        /// <summary>
        /// The protocol id for which every transformer getter is expected to return a class; all
        /// positive assertions depend on it.
        /// </summary>
        private static readonly Guid HartProtocolId = new Guid("036D1498-387B-11D4-86E1-00E0987270B9");

        [Fact]
        public void EachGetterLoadsTheConfiguredClass()
        {
            Assert.IsType<FdtCommunicationSchemaTransformer>(TransformerUtility.GetCommunicationSchemaTransformer(HartProtocolId));
            Assert.IsType<DtmParameterSchemaTransformer>(TransformerUtility.GetDtmParameterSchemaTransformer(HartProtocolId));
            Assert.IsType<FdtScanSchemaTransformer>(TransformerUtility.GetScanSchemaTransformer(HartProtocolId));
            Assert.IsType<FABasicDtmProtocolsSchemaTransformer>(TransformerUtility.GetFABasicDtmProtocolsSchemaTransformer(HartProtocolId));
            // The FA-prefixed and unprefixed basic-DTM-protocols getters both resolve to the same
            // class for this protocol.
            Assert.IsType<FABasicDtmProtocolsSchemaTransformer>(TransformerUtility.GetBasicDtmProtocolsSchemaTransformer(HartProtocolId));
            Assert.IsType<FdtChannelParameterSchemaTransformer>(TransformerUtility.GetChannelParameterSchemaTransformer(HartProtocolId));
            Assert.IsType<DtmTypeTransformer>(TransformerUtility.GetDtmTypeTransformer(HartProtocolId));
        }

        [Fact]
        public void UnknownProtocolGivesNoTransformer()
        {
            Assert.Null(TransformerUtility.GetCommunicationSchemaTransformer(Guid.NewGuid()));
            // The address lookup for an unknown protocol yields null even though the XML carries a
            // valid BusAddress.
            Assert.Null(TransformerUtility.GetAddressInfoFromDtmParameter("<DtmParameter><BusAddress>5</BusAddress></DtmParameter>", Guid.NewGuid()));
        }

        [Fact]
        public void CommunicationReferenceIsReadFromTheConnectResponse()
        {
            Guid reference = Guid.NewGuid();

            Assert.Equal(reference, TransformerUtility.GetCommunicationReference(HartProtocolId, "<ConnectResponse CommunicationReference=\"" + reference + "\" />"));
            // Truncated XML gives Guid.Empty rather than an exception.
            Assert.Equal(Guid.Empty, TransformerUtility.GetCommunicationReference(HartProtocolId, "<ConnectResponse"));
        }

        [Fact]
        public void AddressIsReadFromTheDtmParameter()
        {
            // The BusAddress element text comes back unchanged as the string "5".
            Assert.Equal("5", TransformerUtility.GetAddressInfoFromDtmParameter("<DtmParameter><BusAddress>5</BusAddress></DtmParameter>", HartProtocolId).Address);
        }
    }
}
