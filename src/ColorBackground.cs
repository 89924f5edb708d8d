/*
 * Inspector attribute holding a color category, a material color and line and spacing sizes; the
 * constructor sets only the category, and other fields keep their defaults unless given as named
 * arguments.
 */
using UnityEngine;

public class ColorBackground : PropertyAttribute
{
	public enum ColorType
	{
		None,
		DebugOnly,
		ModelDependent,
		GUI,
		Susla
	}

	public enum MaterialColor
	{
		None,
		RED,
		PINK,
		PURPLE,
		DEEP_PURPLE,
		INDIGO,
		BLUE,
		LIGHT_BLUE,
		CYAN,
		TEAL,
		GREEN,
		LIGHT_GREEN,
		LIME,
		YELLOW,
		AMBER,
		ORANGE,
		DEEP_ORANGE,
		BROWN,
		GREY,
		BLUE_GREY
	}

	public Color lineColor = Color.red;

	public MaterialColor materialColor;

	public ColorType type;

	public float spaceHeight;

	public float lineHeight;

	public float lineWidth;

	public ColorBackground(ColorType _type)
	{
		type = _type;
	}
}
