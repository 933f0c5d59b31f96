/*
 * Loads a localization meta table, chooses the current language and loads string tables for both
 * it and the default language. The system language is used when the meta table lists it; otherwise
 * the default language is used. String lookups try registered variants in the current language,
 * then the current language's string, then the default language's string. Font sizes use the same
 * current-then-default fallback without variants.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using TalmeTro;
using JalriNor;
using JalriNor.DotNet;
using JalriNor.Global;

public class ZGDfiLocalizationManagerCore {
	private const string _dataKey = "Localization/localization";

	private Dictionary<string, object> _metaDict;
	private Dictionary<string, object> _curEntries;
	private Dictionary<string, object> _defaultEntries;
	private ZDataManagerCore _dataCore;
	private string _defaultLangId = string.Empty;
	private string _curLangId = string.Empty;
	private List<string> _variants = new List<string>();

	public ZGDfiLocalizationManagerCore(ZDataManagerCore core) {
		_dataCore = core;
		_metaDict = _dataCore.GetJson(_dataKey);
		Dictionary<string, object> languages = (Dictionary<string, object>)_metaDict[ZDataKey.localizationLanguages];
		_defaultLangId = (string)_metaDict[ZDataKey.localizationDefaultLanguage];
		string systemLangId = EnumExt.ToEnumId(Application.systemLanguage);
		// A system language missing from the languages table falls back to the default, and both
		// tables then hold the same entries.
		_curLangId = languages.ContainsKey(systemLangId) ? systemLangId : _defaultLangId;
		_defaultEntries = GetEntriesForLangId(_defaultLangId);
		_curEntries = GetEntriesForLangId(_curLangId);
	}

	public string FormatInt(int value) {
		// The "0,0" pattern groups thousands and pads to two digits: 1234567 gives "1,234,567" and
		// 5 gives "05".
		return value.ToString("0,0", CultureInfo.InvariantCulture);
	}

	public bool HasString(string stringId) {
		return TryGetString(stringId) != null;
	}

	public string TryGetString(string stringId) {
		string result = null;
		bool found = false;
		// Variants are tried in the order they were added; the first one found in the entry wins.
		// Variants are read only from the current language.
		if (_variants.Count > 0) {
			IDictionary<string, object> variantsDict = null;
			if (TryGetEntryValue<IDictionary<string, object>>(_curEntries, stringId, ZDataKey.localizationVariants, out variantsDict)) {
				foreach (string variant in _variants) {
					if (variantsDict.ContainsKey(variant)) {
						result = variantsDict[variant].ToString();
						found = true;
						break;
					}
				}
			}
		}
		if (!found) {
			// The default table is consulted only when the current language has no plain string.
			found = TryGetEntryValue<string>(_curEntries, stringId, ZDataKey.localizationString, out result);
			if (!found) {
				found = TryGetEntryValue<string>(_defaultEntries, stringId, ZDataKey.localizationString, out result);
			}
		}
		return result;
	}

	public string GetString(string stringId) {
		return TryGetString(stringId);
	}

	public bool HasFontSize(string stringId) {
		int fontSize = 0;
		return TryGetFontSize(stringId, out fontSize);
	}

	public bool TryGetFontSize(string stringId, out int outFontSize) {
		bool found = TryGetEntryValue<int>(_curEntries, stringId, ZDataKey.localizationFontSize, out outFontSize);
		if (!found) {
			found = TryGetEntryValue<int>(_defaultEntries, stringId, ZDataKey.localizationFontSize, out outFontSize);
		}
		return found;
	}

	public float GetFontSize(string stringId, int defaultFontSize) {
		int fontSize = 0;
		if (!TryGetFontSize(stringId, out fontSize)) {
			fontSize = defaultFontSize;
		}
		return fontSize;
	}

	public void AddVariant(string variant) {
		// Duplicates are allowed; RemoveVariant removes only the first match.
		_variants.Add(variant);
	}

	public void RemoveVariant(string variant) {
		_variants.Remove(variant);
	}

	private Dictionary<string, object> GetEntriesForLangId(string langId) {
		string stringsFile = GetLocalizationStringsFile(langId);
		return _dataCore.GetJson(stringsFile);
	}

	private string GetLocalizationStringsFile(string langId) {
		Dictionary<string, object> languages = (Dictionary<string, object>)_metaDict[ZDataKey.localizationLanguages];
		Dictionary<string, object> language = (Dictionary<string, object>)DictionaryExt.GetValueWithAssert<string, object>(languages, langId);
		return (string)DictionaryExt.GetValueWithAssert<string, object>(language, ZDataKey.localizationStringsFile);
	}

	private bool TryGetEntryValue<T>(Dictionary<string, object> dictEntries, string entryKey, string valueKey, out T outValue) {
		bool found = false;
		outValue = default(T);
		object entry = null;
		if (dictEntries.TryGetValue(entryKey, out entry)) {
			Dictionary<string, object> entryDict = (Dictionary<string, object>)entry;
			object value = null;
			if (entryDict.TryGetValue(valueKey, out value)) {
				// The cast requires the stored object to be exactly T, otherwise it throws
				// InvalidCastException.
				outValue = (T)value;
				found = true;
			}
		}
		return found;
	}
}
