/*
 * Gives seven tags explicit codes 1 to 7; default value 0 names none.
 */
#region Header
using System;

namespace SimpleJSON 
{
	public enum JSONBinaryTag
	{
		Array         = 1,
		Class         = 2,
		Value         = 3,
		IntValue      = 4,
		DoubleValue   = 5,
		BoolValue     = 6,
		FloatValue    = 7,
	}
}
#endregion Header
