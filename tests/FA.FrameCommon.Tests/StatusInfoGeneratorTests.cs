/*
 * Checks the status item built for each kind of state: device diagnosis, online state, parameter
 * summary, data source, instance dataset, communication in progress and service mode. Each kind
 * always lands in its own strip and group: connection 0, communication 1, data source 2, instance
 * dataset 3, parameter summary 4, diagnosis 5, service mode 6. Values outside an enum fall back to
 * a default indicator and keys. Inactive instance-dataset and service-mode states give a hidden
 * item.
 */
using FA.FrameCommon.Utility;
using Fdt.Dtm;
using Fdt.Dtm.Ui;
using Xunit;

namespace FA.FrameCommon.Tests
{
    public class StatusInfoGeneratorTests
    {
        /// <summary>
        /// All seven fields go into two arrays compared element by element, so a mismatch shows the
        /// whole expected and actual item at once.
        /// </summary>
        private static void AssertItem(FAStatusItem item, string stripName, int group, int indicatorIndex, bool isShown, bool isTextShown, string textKey, string descriptorKey)
        {
            Assert.Equal(new object[] { stripName, group, indicatorIndex, isShown, isTextShown, textKey, descriptorKey },
                new object[] { item.StripName, item.Group, item.IndicatorIndex, item.IsShown, item.IsTextShown, item.TextKey, item.DescriptorKey });
        }

        [Fact]
        public void EachOverloadGivesTheItemOfItsState()
        {
            // Only the connection, data source and active service mode items show text; the others
            // have an empty text key and rely on the descriptor.
            AssertItem(StatusInfoGenerator.FormulateStateInfo(new DeviceStatus { StatusFlag = StatusFlag.OutOfSpecification }),
                "DiagnosisStateStrip", 5, 2, true, false, "", "DiagnosisStatus_Descriptor_OutOfSpec");
            AssertItem(StatusInfoGenerator.FormulateStateInfo(OnlineState.HotStandby),
                "DtmConnectionStateStrip", 0, 1, true, true, "ConnectionState_Text_Standby", "ConnectionState_Descriptor_Standby");
            AssertItem(StatusInfoGenerator.FormulateStateInfo(ParametersSummaryState.Modified),
                "ParameterSummaryStateStrip", 4, 1, true, false, "", "ParameterSet_Descriptor_Modified");
            AssertItem(StatusInfoGenerator.FormulateStateInfo(DataSource.DeviceLocked),
                "DataSourceStateStrip", 2, 3, true, true, "DataSource_Text_DeviceLocked", "DataSource_Descriptor_DeviceLocked");
            AssertItem(StatusInfoGenerator.FormulateStateInfo(InstanceDataState.Equal),
                "InstanceDatasetStateStrip", 3, 1, true, false, "", "InstanceDataset_Descriptor_Equal");
            // With false, the communication item is still shown at indicator 2, with no text or
            // descriptor key.
            AssertItem(StatusInfoGenerator.FormulateStateInfo(false),
                "CommunicationInProgressStateStrip", 1, 2, true, false, "", "");
            // The service mode item has no strip name and is not shown itself. Its descriptor key
            // is the passed string as given, and only its text key comes from the table.
            AssertItem(StatusInfoGenerator.FormulateStateInfo(true, "Maintenance"),
                "", 6, 0, false, true, "ServiceModeStatus_Text_Active", "Maintenance");
        }

        [Fact]
        public void UnlistedValuesAndInactiveStatesGiveTheFallbackItem()
        {
            // An undefined flag gives indicator 5 and the NotKnown descriptor rather than
            // throwing.
            AssertItem(StatusInfoGenerator.FormulateStateInfo(new DeviceStatus { StatusFlag = (StatusFlag)99 }),
                "DiagnosisStateStrip", 5, 5, true, false, "", "DiagnosisStatus_Descriptor_NotKnown");
            AssertItem(StatusInfoGenerator.FormulateStateInfo((OnlineState)99),
                "DtmConnectionStateStrip", 0, 0, true, true, "ConnectionState_Text_Inactive", "ConnectionState_Descriptor_Inactive");
            AssertItem(StatusInfoGenerator.FormulateStateInfo((ParametersSummaryState)99),
                "ParameterSummaryStateStrip", 4, 3, true, false, "", "ParameterSet_Descriptor_NoIndication");
            AssertItem(StatusInfoGenerator.FormulateStateInfo((DataSource)99),
                "DataSourceStateStrip", 2, 0, true, true, "DataSource_Text_Dataset", "DataSource_Descriptor_Dataset");
            // Perhaps is a named value, yet it yields a hidden item with no keys.
            AssertItem(StatusInfoGenerator.FormulateStateInfo(InstanceDataState.Perhaps),
                "InstanceDatasetStateStrip", 3, 0, false, false, "", "");
            // When service mode is inactive, the passed descriptor is dropped and both keys are
            // empty.
            AssertItem(StatusInfoGenerator.FormulateStateInfo(false, "Maintenance"),
                "", 6, 0, false, false, "", "");
        }
    }
}
