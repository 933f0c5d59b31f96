/*
 * Keeps a global registry of running scripts by name, part of which is saved in the current
 * profile's running_scripts array. RunScript loads a script prefab from Resources, instantiates it
 * under this object and begins it. An ended script removes itself from the registry and is
 * destroyed. On a profile change, every running script is stopped and destroyed, and the profile's
 * saved list is started again. RemoveScript stops one script and, if it was saved, rewrites and
 * saves the list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using JalriNor.Unity3d;
using JalriNor.Data;
using JalriNor.Skeleton;

class ZGDfiHiScriptManager :
    ZScriptGlob <ZGDfiHiScriptManager>
{
    /// <summary>
    /// Maps a name to its live instance. Running a name again replaces the mapping with the newer
    /// instance.
    /// </summary>
    Dictionary <string, ZGDfiHiScript> _nameToScript = new Dictionary <string, ZGDfiHiScript> ();
    /// <summary>
    /// Names loaded from the profile. Only these are written back by SyncProfileScripts.
    /// </summary>
    List <string> _profileScripts = new List <string> ();

    protected override void DoPostLoad ()
    {
        ZScriptEgoist <ZGDfiEventDispatcher>.sharedInstance.eventProfileChanged += OnProfileChanged;
    }

    public ZGDfiHiScript RunScript (string scriptName)
    {
        var scriptAsset = Resources.Load (scriptName, typeof(ZGDfiHiScript)) as ZGDfiHiScript;
        var scriptInstance = (ZGDfiHiScript)Object.Instantiate (scriptAsset);
        // OnScriptEnd finds the registry entry by the object's name, so it must equal the script
        // name.
        scriptInstance.name = scriptName;
        scriptInstance.transform.parent = transform;
        _nameToScript [scriptName] = scriptInstance;
        scriptInstance.Begin ();

        scriptInstance.eventScriptEnd += OnScriptEnd;

        return scriptInstance;
    }

    public void RemoveScript (string scriptName)
    {
        // An unknown name throws KeyNotFoundException. Unsubscribing before End keeps OnScriptEnd
        // from destroying the object and editing the dictionary while this method does both
        // itself.
        var script = _nameToScript [scriptName];
        if (script.isBegun) {
            script.eventScriptEnd -= OnScriptEnd;
            script.End ();
        }
        Destroy (script.gameObject);

        _nameToScript.Remove (scriptName);

        if (_profileScripts.Contains (scriptName)) {
            _profileScripts.Remove (scriptName);
            SyncProfileScripts ();
        }
    }

    public ZGDfiHiScript TryFindScript (string scriptName)
    {
        ZGDfiHiScript response = null;
        _nameToScript.TryGetValue (scriptName, out response);
        return response;
    }

    private void OnProfileChanged (TalmeTro.ZProfile profile)
    {
        // A null profile leaves running scripts untouched.
        if (profile != null) {

            // Handlers are detached before End so OnScriptEnd cannot change the dictionary during
            // this loop.
            foreach (var curScript in _nameToScript.Values) {

                curScript.eventScriptEnd -= OnScriptEnd;

                curScript.End ();

                Destroy (curScript.gameObject);
            }

            _nameToScript.Clear ();

            _profileScripts.Clear ();

            // Reads the profile manager's current profile, not the profile argument.
            var coreSection = ZScriptEgoist <ZGDfiProfileManager>.sharedInstance.curProfile.coreSection;

            const string kRunningScripts = "running_scripts";

            if (coreSection.HasKey (kRunningScripts)) {

                var scriptsCount = coreSection.GetArrayLength (kRunningScripts);

                // For running_scripts [a, b], a and b start in that order and both are recorded
                // for saving.
                for (int i = 0; i < scriptsCount; i++) {

                    string scriptName = coreSection.GetArrayValue <string> (i, kRunningScripts);

                    RunScript (scriptName);

                    _profileScripts.Add (scriptName);
                }
            }
        }
    }

    private void SyncProfileScripts ()
    {
        var coreSection = ZScriptEgoist <ZGDfiProfileManager>.sharedInstance.curProfile.coreSection;
        
        const string kRunningScripts = "running_scripts";

        // The array is cleared and rebuilt from _profileScripts in order, then the whole profile
        // is saved.
        coreSection.RemoveValue (kRunningScripts);

        foreach (var scriptName in _profileScripts) {
            coreSection.SetupNextArrayValue <string> (scriptName, kRunningScripts);
        }

        ZScriptEgoist <ZGDfiProfileManager>.sharedInstance.Save ();
    }

    private void OnScriptEnd (ZGDfiHiScript script)
    {
        ZGDfiHiScript current;
        // Removes the entry only if it still points at this instance, so an older instance ending
        // cannot evict a newer one with the same name.
        if (_nameToScript.TryGetValue (script.name, out current) && current == script) {
            _nameToScript.Remove (script.name);
        }
        Destroy (script.gameObject);
    }
}
