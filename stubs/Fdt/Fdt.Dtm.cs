// Stand-in for the FDT 2.0 common components (Fdt.Dtm): only the types and members FA.FrameCommon uses.
using System;
using System.Runtime.Serialization;

namespace Fdt.Dtm
{
    public enum DtmCategory
    {
        Unknown,
        GatewayDtm,
        CommunicationDtm,
        ChannelDtm,
        DeviceDtm,
        ModuleDtm,
    }

    public class DeviceClassification
    {
        public enum ClassificationId
        {
            Actuator,
            AnalogCombinedInputOutput,
            AnalogInput,
            AnalogOutput,
            Analyzer,
            Angle,
            AxisControl,
            CircuitBreaker,
            CombinedButtonsAndLights,
            CombinedInputOutput,
            CommunicationAdapter,
            Contactor,
            Controller,
            ControlValve,
            Converter,
            Densitometer,
            DigitalCombinedInputOutput,
            DigitalInput,
            DigitalOutput,
            Display,
            DistanceOrPositionPresence,
            DistributionPanel,
            Drive,
            DtmSpecific,
            Electrical,
            ElectrochemicalAnalyzer,
            Encoder,
            FlowMeter,
            Gateway,
            GeneralInput,
            GeneralOutput,
            HMI,
            Joystick,
            Keypad,
            LevelMeter,
            LimitSwitch,
            Motor,
            MotorControlCenter,
            NCRC,
            OperationStation,
            PilotLight,
            Positioner,
            PowerMonitoring,
            PressureMeter,
            ProgrammableController,
            ProtectionStarter,
            PushButton,
            QualityAnalyzer,
            RadiationMeter,
            Recorder,
            Relay,
            RemoteInputOutput,
            Scanner,
            SoftStarter,
            SpeedDrive,
            SpeedOrRotationalFrequencyMeter,
            StackLight,
            Switchboard,
            TemperatureMeter,
            Timer,
            Universal,
            Valve,
            WeightMassMeter,
        }
    }

    public enum StatusFlag
    {
        CheckFunction,
        Failure,
        MaintenanceRequired,
        NoFault,
        OutOfSpecification,
    }

    public class DeviceStatus
    {
        public StatusFlag StatusFlag { get; set; }
    }

    public class DeviceTypeInfo
    {
    }

    [DataContract]
    public class DeviceIdentInfo
    {
    }

    [DataContract]
    public class DeviceIdentInfo<T> : DeviceIdentInfo
    {
    }

    [DataContract]
    public class DeviceScanInfo
    {
    }

    [DataContract]
    public class DeviceScanInfo<T> : DeviceScanInfo
    {
    }

    [DataContract]
    public class ProtocolDeviceIdentInfo
    {
    }

    [DataContract]
    public class ProtocolDeviceScanInfo
    {
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public class DeviceIdentInfoTypeAttribute : Attribute
    {
        public Type DeviceIdentInfoType { get; set; }

        public Type DeviceScanInfoType { get; set; }

        public Type ProtocolDeviceIdentInfoType { get; set; }

        public Type ProtocolDeviceScanInfoType { get; set; }
    }
}
