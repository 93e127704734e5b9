/*
 * Enumeration of value ranges a control can report; None is explicitly zero, so it is the default.
 */
namespace InControl
{
	public enum InputRangeType
	{
		None = 0,
		MinusOneToOne,
		OneToMinusOne,
		ZeroToOne,
		ZeroToMinusOne,
		OneToZero,
		MinusOneToZero,
		ZeroToNegativeInfinity,
		ZeroToPositiveInfinity,
		Everything
	}
}
