// The callers of the JalriNor-side name ZEnum reach the same helper.
global using ZEnum = FF.Utility.ZEnumUtility;

using System;
using System.Collections.Generic;
using System.Linq;
using JalriNor.DotNet;

namespace FF.Utility
{
	/// <summary>
	/// Enum values and their ids: the value name written lower case with underscores (BundleStarter1 is
	/// "bundle_starter1").
	/// </summary>
	public static class ZEnumUtility
	{
		public static string ToEnumId(this Enum value)
		{
			return value.ToString().ToUnderscoreDelimitted();
		}

		public static int ToInt(this Enum value)
		{
			return Convert.ToInt32(value);
		}

		public static Enum FromEnumId(Type enumType, string enumId)
		{
			foreach (Enum it in GetValues(enumType))
			{
				if (ToEnumId(it) == enumId)
				{
					return it;
				}
			}
			throw new ArgumentException(string.Format("{0} has no value with id '{1}'", enumType.Name, enumId));
		}

		public static Enum TryFromEnumId(Type enumType, string enumId, Enum defaultValue)
		{
			Enum value = GetValues(enumType).FirstOrDefault(xIt => ToEnumId(xIt) == enumId);
			return value ?? defaultValue;
		}

		public static Enum FromString(Type enumType, string name)
		{
			return (Enum)Enum.Parse(enumType, name);
		}

		public static IEnumerable<Enum> GetValues(Type enumType)
		{
			return Enum.GetValues(enumType).Cast<Enum>();
		}

		/// <summary>
		/// The number of distinct values; names that share a value count once.
		/// </summary>
		public static int Count(Type enumType)
		{
			return GetValues(enumType).Distinct().Count();
		}
	}
}
