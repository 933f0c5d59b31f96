/*
 * Provides static helpers that forward lookups to the localization manager's core. They wrap the
 * results in ZGDfiLocalizedString, which pairs a string id with its text. When an id is missing,
 * the id itself is used as the text and a warning is logged. The Dev variants skip lookup entirely
 * and leave the id empty.
 */
using System;
using System.Text;
using TalmeTro;
using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Global;

namespace TalmeTro
{
	public static class ZLocUtility
	{
		public static bool HasString(string stringId)
		{
			return ZScriptEgoist<ZGDfiLocalizationManager>.sharedInstance.core.HasString(stringId);
		}

		public static string GetString(string stringId)
		{
			return ZScriptEgoist<ZGDfiLocalizationManager>.sharedInstance.core.GetString(stringId);
		}

		public static bool HasFontSize(string stringId)
		{
			return ZScriptEgoist<ZGDfiLocalizationManager>.sharedInstance.core.HasFontSize(stringId);
		}

		public static float GetFontSize(string stringId, int defaultFontSize)
		{
			float ret = ZScriptEgoist<ZGDfiLocalizationManager>.sharedInstance.core.GetFontSize(stringId, defaultFontSize);
			return ret;
		}

		/// <summary>
		/// The looked-up text is used as a composite format. For example, the format "{0} wins"
		/// with 3 gives "3 wins". A placeholder index beyond the supplied parameters makes
		/// string.Format throw a FormatException.
		/// </summary>
		public static ZGDfiLocalizedString StringFormat(string stringId, params object[] parameters)
		{
			ZGDfiLocalizedString ret;

			if (HasString(stringId))
			{
				string format = GetString(stringId);
				string text = string.Format(format, parameters);
				ret = new ZGDfiLocalizedString(stringId, text);
			}
			else
			{
				// In the missing-id case the parameters are dropped and the raw id is shown
				// unformatted.
				ret = new ZGDfiLocalizedString(stringId, stringId);
				ZDebug.Warning(false, "Localization stringId is absent", stringId);
			}
			return ret;
		}

		public static ZGDfiLocalizedString String(string stringId)
		{
			ZGDfiLocalizedString ret;

			if (HasString(stringId))
			{
				string text = GetString(stringId);
				ret = new ZGDfiLocalizedString(stringId, text);
			}
			else
			{
				ret = new ZGDfiLocalizedString(stringId, stringId);
				ZDebug.Warning(false, "Localization stringId is absent: {0}", stringId);
			}

			return ret;
		}

		/// <summary>
		/// Formats text that is not looked up; the empty id marks the result as not coming from a
		/// localization entry.
		/// </summary>
		public static ZGDfiLocalizedString DevStringFormat(string value, params object[] parameters)
		{
			string text = string.Format(value, parameters);
			return new ZGDfiLocalizedString(string.Empty, text);
		}

		public static ZGDfiLocalizedString DevString(string value)
		{
			return new ZGDfiLocalizedString(string.Empty, value);
		}

		/// <summary>
		/// This checks HasString, not HasFontSize, before asking for a size. The default is cast to
		/// int only on that path. For example, with a default of 14.7, an id whose entry has text
		/// but no font size yields 14, while an id without text returns 14.7 unchanged.
		/// </summary>
		public static float Font(ZGDfiLocalizedString localizedString, float defaultFontSize)
		{
			float ret = defaultFontSize;
			string stringId = localizedString.stringId;
			if (HasString(stringId))
			{
				ret = GetFontSize(stringId, (int)defaultFontSize);
			}

			return ret;
		}
	}

	/// <summary>
	/// These are variant names as plain strings; the core matches added variants against keys of an
	/// entry's variants dictionary by exact text.
	/// </summary>
	public class ZLocVariantKey
	{
		public static string shield = "shield";
		public static string ouya = "ouya";
		public static string controlButtons = "controlbuttons";
	}
}
