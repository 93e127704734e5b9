/*
 * Enumeration choosing which axis to lock: none, horizontal or vertical.
 */
namespace InControl
{
	public enum LockAxis
	{
		None,
		Horizontal,
		Vertical
	}
}
