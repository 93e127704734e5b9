/*
 * Enumerations for touch controls: anchor positions, sprite shapes, and whether sizes are in
 * percent or pixels.
 */
using UnityEngine;


namespace InControl
{
	public enum TouchControlAnchor
	{
		TopLeft,
		CenterLeft,
		BottomLeft,
		TopCenter,
		Center,
		BottomCenter,
		TopRight,
		CenterRight,
		BottomRight
	}



	public enum TouchSpriteShape
	{
		Oval,
		Rectangle
	}



	public enum TouchUnitType
	{
		Percent,
		Pixels
	}
}
