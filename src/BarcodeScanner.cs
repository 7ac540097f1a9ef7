/*
 * Two enums list scan input sources and scanner connection states; Disconnected, at value zero, is
 * the default connection state.
 */
namespace ToolManagement
{
    public enum ScanningDevice
    {
        MXScanner,
        MobileCamera,
        MobileCameraWithAimer,
        SelectFromList
    }

    public enum BarcodeScannerConnectionState
    {
        Disconnected,
        Connecting,
        Connected,
        Disconnecting,
        Unavailable
    }
}
