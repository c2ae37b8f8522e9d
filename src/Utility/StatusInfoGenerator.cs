/*
 * Builds the FAStatusItem for each kind of DTM state through overloads of one static method,
 * FormulateStateInfo, chosen by argument type: device diagnosis, online state, parameter summary,
 * data source, instance data comparison, communication activity and service mode. Each overload
 * hard-codes a strip name, a first number fixed for that overload (5, 0, 4, 2, 3, 1 and 6 in that
 * order), a second number that changes with the state, two flags and two key strings. Nothing is
 * stored between calls, and each path returns a new item, with an explicit fallback for unlisted
 * values.
 */
using Fdt.Dtm;
using Fdt.Dtm.Ui;

namespace FA.FrameCommon.Utility
{
    /// <summary>
    /// Implements StatusItem formulation for the different types of State.
    /// </summary>
    public class StatusInfoGenerator
    {
        /// <summary>
        /// Formulates the StatusItem for the input DeviceStatus
        /// </summary>
        public static FAStatusItem FormulateStateInfo(DeviceStatus deviceStatus)
        {
            // Only the StatusFlag of the DeviceStatus is read. The second numbers do not follow
            // the case order: CheckFunction 0, Failure 1, OutOfSpecification 2,
            // MaintenanceRequired 3, NoFault 4, anything else 5.
            switch (deviceStatus.StatusFlag)
            {
                case StatusFlag.CheckFunction:
                    return new FAStatusItem("DiagnosisStateStrip", 5, 0,
                        true, false, "", "DiagnosisStatus_Descriptor_CheckFunction");

                case StatusFlag.Failure:
                    return new FAStatusItem("DiagnosisStateStrip", 5, 1,
                        true, false, "", "DiagnosisStatus_Descriptor_Failure");

                case StatusFlag.MaintenanceRequired:
                    return new FAStatusItem("DiagnosisStateStrip", 5, 3,
                        true, false, "", "DiagnosisStatus_Descriptor_MaintenanceRequired");

                // NoFault uses the Active descriptor key, not one named after NoFault.
                case StatusFlag.NoFault:
                    return new FAStatusItem("DiagnosisStateStrip", 5, 4,
                        true, false, "", "DiagnosisStatus_Descriptor_Active");

                case StatusFlag.OutOfSpecification:
                    return new FAStatusItem("DiagnosisStateStrip", 5, 2,
                        true, false, "", "DiagnosisStatus_Descriptor_OutOfSpec");

                // Unlisted flags get their own second number, 5, and the NotKnown descriptor
                // rather than sharing a listed state's item.
                default:
                    return new FAStatusItem("DiagnosisStateStrip", 5, 5,
                        true, false, "", "DiagnosisStatus_Descriptor_NotKnown");
            }
        }

        /// <summary>
        /// Formulates the StatusItem for the input OnlineState
        /// </summary>
        public static FAStatusItem FormulateStateInfo(OnlineState onlineState)
        {
            // In every branch of this overload both flags are true and a text key is passed.
            // Across this class the second flag is true exactly where a non-empty text key is
            // given.
            switch (onlineState)
            {
                case OnlineState.Active:
                    return new FAStatusItem("DtmConnectionStateStrip", 0, 3,
                        true, true, "ConnectionState_Text_Connected_Checking", "ConnectionState_Descriptor_Connected_Checking");

                // ActiveUnchanged shares second number 3 with Active; the two items differ only in
                // their text and descriptor keys.
                case OnlineState.ActiveUnchanged:
                    return new FAStatusItem("DtmConnectionStateStrip", 0, 3,
                        true, true, "ConnectionState_Text_Connected", "ConnectionState_Descriptor_Connected");

                case OnlineState.Connected:
                    return new FAStatusItem("DtmConnectionStateStrip", 0, 2,
                        true, true, "ConnectionState_Text_Connecting", "ConnectionState_Descriptor_Connecting");

                case OnlineState.ConnectedDisconnecting:
                    return new FAStatusItem("DtmConnectionStateStrip", 0, 4,
                        true, true, "ConnectionState_Text_Disconnecting", "ConnectionState_Descriptor_Disconnecting");

                // Disconnected and the default branch build identical items, so an unrecognised
                // OnlineState looks the same as being disconnected.
                case OnlineState.Disconnected:
                    return new FAStatusItem("DtmConnectionStateStrip", 0, 0,
                        true, true, "ConnectionState_Text_Inactive", "ConnectionState_Descriptor_Inactive");

                case OnlineState.DisturbedActive:
                    return new FAStatusItem("DtmConnectionStateStrip", 0, 5,
                        true, true, "ConnectionState_Text_Disturbed", "ConnectionState_Descriptor_Disturbed");

                case OnlineState.HotStandby:
                    return new FAStatusItem("DtmConnectionStateStrip", 0, 1,
                        true, true, "ConnectionState_Text_Standby", "ConnectionState_Descriptor_Standby");

                default:
                    return new FAStatusItem("DtmConnectionStateStrip", 0, 0,
                        true, true, "ConnectionState_Text_Inactive", "ConnectionState_Descriptor_Inactive");
            }
        }

        /// <summary>
        /// Formulates the StatusItem for the input ParametersSummaryState
        /// </summary>
        public static FAStatusItem FormulateStateInfo(ParametersSummaryState parameterSummaryState)
        {
            // Second numbers here: Uncertain 0, Modified 1, Invalid 2, NoIndication 3.
            switch (parameterSummaryState)
            {
                case ParametersSummaryState.Invalid:
                    return new FAStatusItem("ParameterSummaryStateStrip", 4, 2,
                        true, false, "", "ParameterSet_Descriptor_Invalid");

                case ParametersSummaryState.Modified:
                    return new FAStatusItem("ParameterSummaryStateStrip", 4, 1,
                        true, false, "", "ParameterSet_Descriptor_Modified");

                case ParametersSummaryState.NoIndication:
                    return new FAStatusItem("ParameterSummaryStateStrip", 4, 3,
                        true, false, "", "ParameterSet_Descriptor_NoIndication");

                case ParametersSummaryState.Uncertain:
                    return new FAStatusItem("ParameterSummaryStateStrip", 4, 0,
                        true, false, "", "ParameterSet_Descriptor_Uncertain");

                // The fallback reuses NoIndication's number and descriptor, so an unlisted summary
                // state cannot be told apart from NoIndication.
                default:
                    return new FAStatusItem("ParameterSummaryStateStrip", 4, 3,
                        true, false, "", "ParameterSet_Descriptor_NoIndication");
            }
        }

        /// <summary>
        /// Formulates the StatusItem for the input DataSource.
        /// </summary>
        public static FAStatusItem FormulateStateInfo(DataSource dataSource)
        {
            // Numbers pair up by source: Dataset 0 and 1, Device 2 and 3, DeviceDataset 4 and 5,
            // with the odd number in each pair being the Locked variant.
            switch (dataSource)
            {
                case DataSource.DeviceDataset:
                    return new FAStatusItem("DataSourceStateStrip", 2, 4,
                        true, true, "DataSource_Text_DeviceDataset", "DataSource_Descriptor_DeviceDataset");

                case DataSource.DeviceDatasetLocked:
                    return new FAStatusItem("DataSourceStateStrip", 2, 5,
                        true, true, "DataSource_Text_DeviceDatasetLocked", "DataSource_Descriptor_DeviceDatasetLocked");

                case DataSource.Device:
                    return new FAStatusItem("DataSourceStateStrip", 2, 2,
                        true, true, "DataSource_Text_Device", "DataSource_Descriptor_Device");

                case DataSource.DeviceLocked:
                    return new FAStatusItem("DataSourceStateStrip", 2, 3,
                        true, true, "DataSource_Text_DeviceLocked", "DataSource_Descriptor_DeviceLocked");

                case DataSource.Dataset:
                    return new FAStatusItem("DataSourceStateStrip", 2, 0,
                        true, true, "DataSource_Text_Dataset", "DataSource_Descriptor_Dataset");

                case DataSource.DatasetLocked:
                    return new FAStatusItem("DataSourceStateStrip", 2, 1,
                        true, true, "DataSource_Text_DatasetLocked", "DataSource_Descriptor_DatasetLocked");

                // Unlisted data sources are shown as the unlocked Dataset item.
                default:
                    return new FAStatusItem("DataSourceStateStrip", 2, 0,
                        true, true, "DataSource_Text_Dataset", "DataSource_Descriptor_Dataset");
            }
        }

        /// <summary>
        /// Formulates the StatusItem for the input InstanceDataState.
        /// </summary>
        public static FAStatusItem FormulateStateInfo(InstanceDataState instanceDataState)
        {
            switch (instanceDataState)
            {
                case InstanceDataState.Equal:
                    return new FAStatusItem("InstanceDatasetStateStrip", 3, 1,
                        true, false, "", "InstanceDataset_Descriptor_Equal");

                case InstanceDataState.NotEqual:
                    return new FAStatusItem("InstanceDatasetStateStrip", 3, 0,
                        true, false, "", "InstanceDataset_Descriptor_NotEqual");

                // Perhaps shares the default branch, which clears the first flag and passes empty
                // keys. Equal and NotEqual keep the first flag true, and NotEqual uses the same
                // second number 0 as this fallback.
                case InstanceDataState.Perhaps:
                default:
                    return new FAStatusItem("InstanceDatasetStateStrip", 3, 0,
                        false, false, "", "");
            }
        }

        /// <summary>
        /// Formulates the StatusItem for the is-Communicating state.
        /// </summary>
        public static FAStatusItem FormulateStateInfo(bool isCommunicating)
        {
            // Communicating picks second number 0 and not communicating picks 2; neither passes a
            // descriptor.
            if (isCommunicating)
                return new FAStatusItem("CommunicationInProgressStateStrip", 1, 0,
                        true, false, "", "");
            else
                return new FAStatusItem("CommunicationInProgressStateStrip", 1, 2,
                       true, false, "", "");
        }

        /// <summary>
        /// Builds the service-mode item. Unlike the other overloads, its descriptor comes from the
        /// caller and its strip name is empty.
        /// </summary>
        public static FAStatusItem FormulateStateInfo(bool isServiceMode, string descriptor)
        {
            // Both branches clear the first flag and use second number 0. Only the active branch
            // sets the second flag and supplies the text key and the caller's descriptor; the
            // inactive one passes empty strings.
            if (isServiceMode)
                return new FAStatusItem("", 6, 0,
                        false, true, "ServiceModeStatus_Text_Active", descriptor);
            else
                return new FAStatusItem("", 6, 0,
                        false, false, "", "");
        }
    }
}
