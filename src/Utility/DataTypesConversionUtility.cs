/*
 * Translates DTM-side enumeration values into values the frame uses. ConvertToProjectItemCategory
 * maps a DtmCategory onto the matching ProjectItemCategory through a chain of equality tests.
 * ConvertDeviceClassificationIdToString turns a device classification id into a readable label
 * through one switch. Both methods are static and keep no state. Neither throws for an unmatched
 * input: callers get the enum's zero value or an empty string instead of an exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Fdt.Dtm;


namespace FA.FrameCommon.Utility
{
    /// <summary>
    /// Holder of static conversion methods with no fields, so no call depends on an earlier one.
    /// </summary>
    public class DataTypesConversionUtility
    {
        /// <summary>
        /// Returns the corresponding FA ProjectItemCategory for the input DtmCategory.
        /// </summary>
        /// <param name="dtmCategory">The input DtmCategory.</param>
        /// <returns></returns>
        public static ProjectItemCategory ConvertToProjectItemCategory(Fdt.Dtm.DtmCategory dtmCategory)
        {
            // Starts from the enum's zero value so that a DtmCategory not tested below still
            // returns something; that value is whichever ProjectItemCategory member is numbered
            // zero, which is not necessarily Unknown.
            ProjectItemCategory result = default(ProjectItemCategory);

            // Each branch pairs one DtmCategory with the ProjectItemCategory of the same role; for
            // example DtmCategory.ChannelDtm fails the first two tests and sets result to
            // ProjectItemCategory.Channel. The tests are mutually exclusive, so their order only
            // changes how many comparisons run.
            if (dtmCategory == DtmCategory.GatewayDtm)
            {
                result = ProjectItemCategory.Gateway;
            }
            else if (dtmCategory == DtmCategory.CommunicationDtm)
            {
                result = ProjectItemCategory.Communication;
            }
            else if (dtmCategory == DtmCategory.ChannelDtm)
            {
                result = ProjectItemCategory.Channel;
            }
            else if (dtmCategory == DtmCategory.DeviceDtm)
            {
                result = ProjectItemCategory.Device;
            }
            else if (dtmCategory == DtmCategory.ModuleDtm)
            {
                result = ProjectItemCategory.Module;
            }
            else if (dtmCategory == DtmCategory.Unknown)
            {
                // Unknown is mapped explicitly, so it yields ProjectItemCategory.Unknown even if
                // that member is not the enum's zero value.
                result = ProjectItemCategory.Unknown;
            }

            // Still holds the initial zero value when no branch matched, for any DtmCategory
            // member not listed above or an integer cast to DtmCategory outside its named members.
            return result;
        }

        /// <summary>
        /// Convert from device classification ID to a string.
        /// </summary>
        /// <param name="deviceClassificationId">A device classification ID.</param>
        /// <returns></returns>
        public static string ConvertDeviceClassificationIdToString(DeviceClassification.ClassificationId deviceClassificationId)
        {
            // Maps each listed classification id to fixed English text written in the code, so the
            // label does not change with the UI culture. Most labels are the enum name split into
            // words, for example CommunicationAdapter gives "Communication Adapter".
            switch (deviceClassificationId)
            {
                case Fdt.Dtm.DeviceClassification.ClassificationId.Actuator:
                    return "Actuator";
                case Fdt.Dtm.DeviceClassification.ClassificationId.AnalogCombinedInputOutput:
                    return "Anolog Combined Input Output";
                case Fdt.Dtm.DeviceClassification.ClassificationId.AnalogInput:
                    return "Analog Input";
                case Fdt.Dtm.DeviceClassification.ClassificationId.AnalogOutput:
                    return "Analog Output";
                case Fdt.Dtm.DeviceClassification.ClassificationId.Analyzer:
                    return "Analyse";
                case Fdt.Dtm.DeviceClassification.ClassificationId.Angle:
                    return "Angle";
                case Fdt.Dtm.DeviceClassification.ClassificationId.AxisControl:
                    return "Axis Control";
                case Fdt.Dtm.DeviceClassification.ClassificationId.CircuitBreaker:
                    return "Circuit Breaker";
                case Fdt.Dtm.DeviceClassification.ClassificationId.CombinedButtonsAndLights:
                    return "Combined Buttons And Lights";
                case Fdt.Dtm.DeviceClassification.ClassificationId.CombinedInputOutput:
                    return "Combined Input Output";
                case Fdt.Dtm.DeviceClassification.ClassificationId.CommunicationAdapter:
                    return "Communication Adapter";
                case Fdt.Dtm.DeviceClassification.ClassificationId.Contactor:
                    return "Contactor";
                case Fdt.Dtm.DeviceClassification.ClassificationId.Controller:
                    return "Controller";
                case Fdt.Dtm.DeviceClassification.ClassificationId.ControlValve:
                    return "Control Valve";
                case Fdt.Dtm.DeviceClassification.ClassificationId.Converter:
                    return "Converter";
                // Measuring-instrument ids drop the device noun: Densitometer yields "Density",
                // and FlowMeter, LevelMeter, PressureMeter and the other meters below yield only
                // the measured quantity, so a label cannot be turned back into its enum name by
                // removing spaces.
                case Fdt.Dtm.DeviceClassification.ClassificationId.Densitometer:
                    return "Density";
                case Fdt.Dtm.DeviceClassification.ClassificationId.DigitalCombinedInputOutput:
                    return "Digital Combined Input Output";
                case Fdt.Dtm.DeviceClassification.ClassificationId.DigitalInput:
                    return "Digital Input";
                case Fdt.Dtm.DeviceClassification.ClassificationId.DigitalOutput:
                    return "Digital Output";
                case Fdt.Dtm.DeviceClassification.ClassificationId.Display:
                    return "Display";
                case Fdt.Dtm.DeviceClassification.ClassificationId.DistanceOrPositionPresence:
                    return "Distance or Position Presence";
                case Fdt.Dtm.DeviceClassification.ClassificationId.DistributionPanel:
                    return "Distribution Panel";
                case Fdt.Dtm.DeviceClassification.ClassificationId.Drive:
                    return "Drive";
                // DtmSpecific keeps the acronym in capitals, giving "DTM Specific".
                case Fdt.Dtm.DeviceClassification.ClassificationId.DtmSpecific:
                    return "DTM Specific";
                case Fdt.Dtm.DeviceClassification.ClassificationId.Electrical:
                    return "Electrical";
                case Fdt.Dtm.DeviceClassification.ClassificationId.ElectrochemicalAnalyzer:
                    return "Electrochemical Analyser";
                case Fdt.Dtm.DeviceClassification.ClassificationId.Encoder:
                    return "Encoder";
                case Fdt.Dtm.DeviceClassification.ClassificationId.FlowMeter:
                    return "Flow";
                case Fdt.Dtm.DeviceClassification.ClassificationId.Gateway:
                    return "Gateway";
                case Fdt.Dtm.DeviceClassification.ClassificationId.GeneralInput:
                    return "General Input";
                case Fdt.Dtm.DeviceClassification.ClassificationId.GeneralOutput:
                    return "General Output";
                case Fdt.Dtm.DeviceClassification.ClassificationId.HMI:
                    return "HMI";
                case Fdt.Dtm.DeviceClassification.ClassificationId.Joystick:
                    return "Joystick";
                case Fdt.Dtm.DeviceClassification.ClassificationId.Keypad:
                    return "Keypad";
                case Fdt.Dtm.DeviceClassification.ClassificationId.LevelMeter:
                    return "Level";
                case Fdt.Dtm.DeviceClassification.ClassificationId.LimitSwitch:
                    return "Limit Switch";
                case Fdt.Dtm.DeviceClassification.ClassificationId.Motor:
                    return "Motor";
                case Fdt.Dtm.DeviceClassification.ClassificationId.MotorControlCenter:
                    return "Motor Control Center";
                // NCRC is split with an underscore, giving "NC_RC", unlike the space-separated
                // labels elsewhere.
                case Fdt.Dtm.DeviceClassification.ClassificationId.NCRC:
                    return "NC_RC";
                case Fdt.Dtm.DeviceClassification.ClassificationId.OperationStation:
                    return "Operation Station";
                case Fdt.Dtm.DeviceClassification.ClassificationId.PilotLight:
                    return "Pilot Light";
                case Fdt.Dtm.DeviceClassification.ClassificationId.Positioner:
                    return "Positioner";
                case Fdt.Dtm.DeviceClassification.ClassificationId.PowerMonitoring:
                    return "Power Monitoring";
                case Fdt.Dtm.DeviceClassification.ClassificationId.PressureMeter:
                    return "Pressure";
                case Fdt.Dtm.DeviceClassification.ClassificationId.ProgrammableController:
                    return "Programmable Controller";
                case Fdt.Dtm.DeviceClassification.ClassificationId.ProtectionStarter:
                    return "Protection Starter";
                case Fdt.Dtm.DeviceClassification.ClassificationId.PushButton:
                    return "Push Button";
                case Fdt.Dtm.DeviceClassification.ClassificationId.QualityAnalyzer:
                    return "Quality";
                case Fdt.Dtm.DeviceClassification.ClassificationId.RadiationMeter:
                    return "Radiation";
                case Fdt.Dtm.DeviceClassification.ClassificationId.Recorder:
                    return "Recorder";
                case Fdt.Dtm.DeviceClassification.ClassificationId.Relay:
                    return "Relay";
                case Fdt.Dtm.DeviceClassification.ClassificationId.RemoteInputOutput:
                    return "Remote Input Output";
                case Fdt.Dtm.DeviceClassification.ClassificationId.Scanner:
                    return "Scanner";
                case Fdt.Dtm.DeviceClassification.ClassificationId.SoftStarter:
                    return "Soft Starter";
                case Fdt.Dtm.DeviceClassification.ClassificationId.SpeedDrive:
                    return "Speed Drive";
                case Fdt.Dtm.DeviceClassification.ClassificationId.SpeedOrRotationalFrequencyMeter:
                    return "Speed or Rotarty Frequency";
                case Fdt.Dtm.DeviceClassification.ClassificationId.StackLight:
                    return "Stack Light";
                case Fdt.Dtm.DeviceClassification.ClassificationId.Switchboard:
                    return "Switchboard";
                case Fdt.Dtm.DeviceClassification.ClassificationId.TemperatureMeter:
                    return "Temperature";
                case Fdt.Dtm.DeviceClassification.ClassificationId.Timer:
                    return "Timer";
                case Fdt.Dtm.DeviceClassification.ClassificationId.Universal:
                    return "Universal";
                case Fdt.Dtm.DeviceClassification.ClassificationId.Valve:
                    return "Valve";
                case Fdt.Dtm.DeviceClassification.ClassificationId.WeightMassMeter:
                    return "Weight Mass";
                // Any id without a case, including values outside the enum's named members, gets
                // an empty string rather than an exception, so a caller that needs a visible label
                // has to check for it.
                default:
                    return "";
            }
        }
    }
}
