/*
 * Checks that FDT DTM categories map to project item categories and that device classification ids
 * map to display labels. Values outside the enums fall back to Unknown and to an empty label.
 */
using FA.FrameCommon.Utility;
using Fdt.Dtm;
using Xunit;

namespace FA.FrameCommon.Tests
{
    public class DataTypesConversionUtilityTests
    {
        [Fact]
        public void FdtValuesMapToTheirCategoryAndLabel()
        {
            Assert.Equal(ProjectItemCategory.Gateway, DataTypesConversionUtility.ConvertToProjectItemCategory(DtmCategory.GatewayDtm));
            Assert.Equal(ProjectItemCategory.Module, DataTypesConversionUtility.ConvertToProjectItemCategory(DtmCategory.ModuleDtm));
            // The labels are not the enum names: FlowMeter must read "Flow" and NCRC must read
            // "NC_RC", each matched character for character.
            Assert.Equal("Flow", DataTypesConversionUtility.ConvertDeviceClassificationIdToString(DeviceClassification.ClassificationId.FlowMeter));
            Assert.Equal("Anolog Combined Input Output",
                DataTypesConversionUtility.ConvertDeviceClassificationIdToString(DeviceClassification.ClassificationId.AnalogCombinedInputOutput));
            Assert.Equal("NC_RC", DataTypesConversionUtility.ConvertDeviceClassificationIdToString(DeviceClassification.ClassificationId.NCRC));
        }

        [Fact]
        public void UnlistedValuesFallBackToUnknownAndEmpty()
        {
            // C# allows casting any integer to an enum, so 99 and 999 reach the fallback branches
            // rather than any named case.
            Assert.Equal(ProjectItemCategory.Unknown, DataTypesConversionUtility.ConvertToProjectItemCategory((DtmCategory)99));
            Assert.Equal("", DataTypesConversionUtility.ConvertDeviceClassificationIdToString((DeviceClassification.ClassificationId)999));
        }
    }
}
