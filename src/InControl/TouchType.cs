/*
 * Enumeration of touch sources: direct, indirect, stylus or mouse.
 */
namespace InControl
{
	public enum TouchType
	{
		Direct,
		Indirect,
		Stylus,
		Mouse
	}
}
