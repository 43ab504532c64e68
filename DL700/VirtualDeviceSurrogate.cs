/*
 * Stores a device as two byte arrays, its configuration and model information, under fixed keys.
 * On reading, it rebuilds the device through Device.CreateVirtualDevice.
 */
using System.Runtime.Serialization;
using VelleNix;

namespace LORRIRIA;

/// <summary>
/// Serializes a device as its configuration and model information, and restores it as a virtual device.
/// </summary>
internal sealed class VirtualDeviceSurrogate : ISerializationSurrogate
{
    private const string ConfigurationKey = "Configuration";
    private const string ModelInformationKey = "ModelInformation";

    public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
    {
        info.AddValue(ConfigurationKey, (obj as Device).Configuration);
        info.AddValue(ModelInformationKey, (obj as Device).ModelInformation.Bytes);
    }

    /// <summary>
    /// The keys read here must match those written in GetObjectData. The obj argument is ignored
    /// and a newly created virtual device is returned in its place.
    /// </summary>
    public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
    {
        byte[] modelInformation = (byte[])info.GetValue(ModelInformationKey, typeof(byte[]));
        byte[] configuration = (byte[])info.GetValue(ConfigurationKey, typeof(byte[]));

        return Device.CreateVirtualDevice(modelInformation, configuration);
    }
}
