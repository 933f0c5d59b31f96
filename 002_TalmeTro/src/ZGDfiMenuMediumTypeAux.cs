/*
 * Maps each menu medium type to the localization string id used for its label, with None mapped to
 * an empty string.
 */
using JalriNor.Collections;

static class ZGDfiMenuMediumTypeAux
{
	private static readonly ZBiDictionary<ZGDfiMenuMediumType, string> _typeToStringId = new ZBiDictionary<ZGDfiMenuMediumType, string>
	{
		{ ZGDfiMenuMediumType.None,		string.Empty  },
		{ ZGDfiMenuMediumType.Local,	"menu_main_local"  },
		{ ZGDfiMenuMediumType.Online,	"menu_main_online"  },
	};
	
	public static string ToStringId(ZGDfiMenuMediumType triggerViewType)
	{
		var stringId = _typeToStringId[triggerViewType];
		return stringId;
	}
}
