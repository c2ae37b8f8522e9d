/*
 * Enumerates deserializer kinds; its single member carries the explicit value 1.
 */
namespace FA.FrameCommon
{
    public enum DeserializerType
    {
        DT_DeviceDataTypeInfo = 1,
    }
}
