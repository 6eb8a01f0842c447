namespace Ralvorix.PassiveScanning.Domain;

/// <summary>How a device's data was captured.</summary>
public enum CaptureProtocol
{
    DeviceInfo,
    MacScan,
    WmiScanning,
}
