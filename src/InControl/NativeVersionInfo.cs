/*
 * Version number struct with four unsigned parts: major, minor, patch and build.
 */
namespace InControl
{
	public struct NativeVersionInfo
	{
		public uint major;
		public uint minor;
		public uint patch;
		public uint build;
	}
}
