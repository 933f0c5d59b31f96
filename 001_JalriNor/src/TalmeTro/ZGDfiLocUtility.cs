/*
 * Static helpers that look up localized text and font sizes through the localization manager's
 * core and wrap results as ZGDfiLocalizedString, pairing a string id with display text. When an id
 * has no entry, the id itself is used as the text and a warning is logged. The Dev helpers produce
 * text with an empty id.
 */
using System;
using UnityEngine;
using TalmeTro;
using JalriNor;
using JalriNor.DotNet;
using JalriNor.Skeleton;

namespace TalmeTro {
	public class ZLocVariantKey {
		public static string shield = "shield";
		public static string ouya = "ouya";
	}

	public static class ZLocUtility {
		public static bool HasString(string stringId) {
			return ZScriptEgoist<ZGDfiLocalizationManager>.sharedInstance.core.HasString(stringId);
		}

		public static string GetString(string stringId) {
			return ZScriptEgoist<ZGDfiLocalizationManager>.sharedInstance.core.GetString(stringId);
		}

		public static bool HasFontSize(string stringId) {
			return ZScriptEgoist<ZGDfiLocalizationManager>.sharedInstance.core.HasFontSize(stringId);
		}

		public static float GetFontSize(string stringId, int defaultFontSize) {
			return ZScriptEgoist<ZGDfiLocalizationManager>.sharedInstance.core.GetFontSize(stringId, defaultFontSize);
		}

		public static ZGDfiLocalizedString StringFormat(string stringId, params object[] parameters) {
			ZGDfiLocalizedString result;
			if (HasString(stringId)) {
				string format = GetString(stringId);
				// string.Format throws FormatException when the stored format refers to more
				// parameters than were passed.
				string text = string.Format(format, parameters);
				result = new ZGDfiLocalizedString(stringId, text);
			} else {
				// The id is shown as text, so a missing entry stays visible on screen.
				result = new ZGDfiLocalizedString(stringId, stringId);
				ZDebug.Warning(false, "Localization stringId is absent", new object[] { stringId });
			}
			return result;
		}

		public static ZGDfiLocalizedString String(string stringId) {
			ZGDfiLocalizedString result;
			if (HasString(stringId)) {
				string text = GetString(stringId);
				result = new ZGDfiLocalizedString(stringId, text);
			} else {
				result = new ZGDfiLocalizedString(stringId, stringId);
				ZDebug.Warning(false, "Localization stringId is absent: {0}", new object[] { stringId });
			}
			return result;
		}

		public static ZGDfiLocalizedString DevStringFormat(string value, params object[] parameters) {
			string text = string.Format(value, parameters);
			return new ZGDfiLocalizedString(string.Empty, text);
		}

		public static ZGDfiLocalizedString DevString(string value) {
			return new ZGDfiLocalizedString(string.Empty, value);
		}

		public static float Font(ZGDfiLocalizedString localizedString, float defaultFontSize) {
			float fontSize = defaultFontSize;
			string stringId = localizedString.stringId;
			if (HasString(stringId)) {
				// The font size is looked up only when the id has a string; the default is
				// truncated for the core, so 14.7 becomes 14 when the entry has no font size.
				fontSize = GetFontSize(stringId, (int)defaultFontSize);
			}
			return fontSize;
		}
	}
}
