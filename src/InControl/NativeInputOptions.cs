/*
 * Options struct holding an update rate as a ushort, plus flags for XInput and for preventing
 * sleep.
 */
namespace InControl
{
	public struct NativeInputOptions
	{
		public ushort updateRate;
		public bool enableXInput;
		public bool preventSleep;
	}
}
