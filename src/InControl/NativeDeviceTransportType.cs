/*
 * Transport of a native device, stored as ushort: unknown (0), USB (1) or Bluetooth (2).
 */
namespace InControl
{
	public enum NativeDeviceTransportType : ushort
	{
		Unknown = 0,
		USB = 1,
		Bluetooth = 2
	}
}
