// Stand-in for the FDT 2.0 common components (Fdt.Dtm.Ui): the state enums that StatusInfoGenerator reads.
namespace Fdt.Dtm.Ui
{
    public enum OnlineState
    {
        Disconnected,
        Connected,
        Active,
        ActiveUnchanged,
        ConnectedDisconnecting,
        DisturbedActive,
        HotStandby,
    }

    public enum ParametersSummaryState
    {
        NoIndication,
        Uncertain,
        Modified,
        Invalid,
    }

    public enum DataSource
    {
        Dataset,
        DatasetLocked,
        Device,
        DeviceLocked,
        DeviceDataset,
        DeviceDatasetLocked,
    }

    public enum InstanceDataState
    {
        Perhaps,
        Equal,
        NotEqual,
    }
}
