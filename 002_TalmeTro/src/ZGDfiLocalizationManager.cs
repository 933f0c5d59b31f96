/*
 * Resolves localized strings and font sizes from JSON data. The manager creates its core in
 * DoLoad, so core is null before that. The core reads the meta JSON for the language list and
 * default language. The system language becomes the current language if it is listed, otherwise
 * the default is used. The core then loads entry dictionaries for both languages. Lookups try a
 * matching variant in the current language first, then the plain string in the current language,
 * then in the default one.
 */
using System.Collections.Generic;
using System.Globalization;
using TalmeTro;
using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Global;
using JalriNor.DotNet;

public class ZGDfiLocalizationManager : ZScriptGlob<ZGDfiLocalizationManager>
{
	public ZGDfiLocalizationManager()
	{
	}

	public ZGDfiLocalizationManagerCore core
	{
		get
		{
			return _core;
		}
	}

	#region Implementation

	private ZGDfiLocalizationManagerCore _core;

	protected override void DoLoad()
	{
		_core = new ZGDfiLocalizationManagerCore(ZScriptEgoist<ZDataManager>.sharedInstance.core);
	}

	#endregion
}

public class ZGDfiLocalizationManagerCore
{
	#region Public members

	public ZGDfiLocalizationManagerCore(ZDataManagerCore core)
	{
		_dataCore = core;
		// _metaDict must be set before GetEntriesForLangId runs, because that method resolves the
		// strings file through it.
		_metaDict = _dataCore.GetJson(_dataKey);

		var dictLanguages = (Dictionary<string, object>)_metaDict[TalmeTro.ZDataKey.localizationLanguages];
		_defaultLangId = (string)_metaDict[TalmeTro.ZDataKey.localizationDefaultLanguage];

		string systemLangId = FF.Utility.ZEnumUtility.ToEnumId(UnityEngine.Application.systemLanguage);
		// For example, a system language id that has no key under the languages dictionary makes
		// both current and default entries come from the default language.
		_curLangId = dictLanguages.ContainsKey(systemLangId) ? systemLangId : _defaultLangId;

		_defaultEntries = GetEntriesForLangId(_defaultLangId);
		_curEntries = GetEntriesForLangId(_curLangId);
	}

	public string FormatInt(int value)
	{
		// The "0,0" pattern groups thousands with commas and keeps at least two digits: 1234567
		// gives "1,234,567", 5 gives "05" and 0 gives "00".
		string ret = value.ToString("0,0", CultureInfo.InvariantCulture);
		return ret;
	}

	public bool HasString(string stringId)
	{
		bool hasString = TryGetString(stringId) != null;
		return hasString;
	}

	/// <summary>
	/// Returns null when the id is found nowhere. Variants are tried in the order they were added,
	/// and the first one present in the entry's variants dictionary wins. Variants are only checked
	/// in the current language, never in the default one, and their values are turned to text with
	/// ToString.
	/// </summary>
	public string TryGetString(string stringId)
	{
		string ret = null;
		bool hasString = false;

		// Use dictionary variant for stringId
		if (_variants.Count > 0)
		{
			IDictionary<string, object> dictValue = null;
			bool hasDictEntryValue = TryGetEntryValue<IDictionary<string, object>>(_curEntries, stringId, TalmeTro.ZDataKey.localizationVariants, out dictValue);
			if (hasDictEntryValue)
			{
				foreach (string it in _variants)
				{
					if (dictValue.ContainsKey(it))
					{
						ret = dictValue[it].ToString();
						hasString = true;

						break;
					}
				}
			}
		}

		if (!hasString)
		{
			hasString = TryGetEntryValue<string>(_curEntries, stringId, TalmeTro.ZDataKey.localizationString, out ret);
			if (!hasString)
			{
				hasString = TryGetEntryValue<string>(_defaultEntries, stringId, TalmeTro.ZDataKey.localizationString, out ret);
			}
		}

		return ret;
	}

	public string GetString(string stringId)
	{
		string ret = TryGetString(stringId);
		return ret;
	}

	public bool HasFontSize(string stringId)
	{
		int fontSize = 0;
		bool ret = TryGetFontSize(stringId, out fontSize);
		return ret;
	}

	/// <summary>
	/// The second lookup overwrites outFontSize. When neither language has the property, it is left
	/// at default(int), which is 0.
	/// </summary>
	public bool TryGetFontSize(string stringId, out int outFontSize)
	{
		var hasProperty = TryGetEntryValue(_curEntries, stringId, TalmeTro.ZDataKey.localizationFontSize, out outFontSize);
		if (!hasProperty)
		{
			hasProperty = TryGetEntryValue(_defaultEntries, stringId, TalmeTro.ZDataKey.localizationFontSize, out outFontSize);
		}

		return hasProperty;
	}

	/// <summary>
	/// A missing size falls back to defaultFontSize; the int is returned widened to float.
	/// </summary>
	public float GetFontSize(string stringId, int defaultFontSize)
	{
		int fontSize = 0;
		bool hasFontSize = TryGetFontSize(stringId, out fontSize);

		if (!hasFontSize)
		{
			fontSize = defaultFontSize;
		}

		return fontSize;
	}

	/// <summary>
	/// Duplicates are kept, and RemoveVariant removes only the first matching occurrence.
	/// </summary>
	public void AddVariant(string variant)
	{
		_variants.Add(variant);
	}

	public void RemoveVariant(string variant)
	{
		_variants.Remove(variant);
	}

	#endregion

	#region Implementation

	private const string _dataKey = @"Localization/localization";
	private Dictionary<string, object> _metaDict;

	private string _defaultLangId = string.Empty;
	private string _curLangId = string.Empty;

	private Dictionary<string, object> _curEntries;
	private Dictionary<string, object> _defaultEntries;

	private ZDataManagerCore _dataCore;
	private List<string> _variants = new List<string>();

	private Dictionary<string, object> GetEntriesForLangId(string langId)
	{
		string curLocalizationStringsFile = GetLocalizationStringsFile(langId);
		Dictionary<string, object> ret = _dataCore.GetJson(curLocalizationStringsFile);
		return ret;
	}

	private string GetLocalizationStringsFile(string langId)
	{
		var dictLangs = (Dictionary<string, object>)_metaDict[TalmeTro.ZDataKey.localizationLanguages];
		var dictLang = (Dictionary<string, object>)dictLangs.GetValueWithAssert(langId);
		var ret = (string)dictLang.GetValueWithAssert(TalmeTro.ZDataKey.localizationStringsFile);
		return ret;
	}

	/// <summary>
	/// An entry found under entryKey must be a Dictionary&lt;string, object&gt;, or the cast throws
	/// an InvalidCastException. (T)value needs the stored value to be exactly of type T; a boxed
	/// long, for example, cannot be unboxed as int.
	/// </summary>
	private bool TryGetEntryValue<T>(Dictionary<string, object> dictEntries, string entryKey, string valueKey, out T outValue)
	{
		bool ret = false;
		outValue = default (T);

		object valueInfo = null;
		bool hasEntry = dictEntries.TryGetValue(entryKey, out valueInfo);
		if (hasEntry)
		{
			var valueInfoDict = (Dictionary<string, object>)valueInfo;

			object value = null;
			bool hasValue = valueInfoDict.TryGetValue(valueKey, out value);
			if (hasValue)
			{
				outValue = (T)value;
				ret = true;
			}
		}

		return ret;
	}

	#endregion
}

/// <summary>
/// Pairs an id with its text and cannot be changed after construction; the parameterless
/// constructor leaves both values empty.
/// </summary>
public class ZGDfiLocalizedString
{
	#region Public members

	public ZGDfiLocalizedString()
	{
	}

	public ZGDfiLocalizedString(string stringId, string text)
	{
		_stringId = stringId;
		_text = text;
	}

	public string stringId
	{
		get
		{
			return _stringId;
		}
	}

	public string text
	{
		get
		{
			return _text;
		}
	}

	#endregion

	#region Implementation

	private string _stringId = string.Empty;
	private string _text = string.Empty;

	#endregion
}
