/*
 * Creates the localization core on load from the shared data manager's core and exposes it for
 * lookups.
 */
using UnityEngine;
using TalmeTro;
using JalriNor.Skeleton;

public class ZGDfiLocalizationManager: ZScriptGlob<ZGDfiLocalizationManager> {
	private ZGDfiLocalizationManagerCore _core;

	protected override void DoLoad() {
		_core = new ZGDfiLocalizationManagerCore(ZScriptEgoist<JalriNorDataManager>.sharedInstance.core);
	}

	public ZGDfiLocalizationManagerCore core {
		get { return _core; }
	}
}
