/*
 * Parses a string into enum T ignoring case; Enum.Parse throws on a name it does not know.
 */
using System;

namespace Ru.Mirefen.AirhockeyVR
{
	public class Tools
	{
		public static T ParseEnum<T>(string value)
		{
			return (T) Enum.Parse(typeof (T), value, true);
		}
	}
}
