/*
 * Builds the gameplay scene from the owner's config. DoBegin gets or creates the config, keeps the
 * owner's object alive across scene loads and saves the profile. It then starts a coroutine that
 * requests gameplay from the scene manager. The coroutine polls the job once per frame and, once
 * it is fetched, switches the owner on in the same direction the stage was entered with.
 */
using UnityEngine;
using System.Collections;

using JalriNor;
using JalriNor.Skeleton;
using JalriNor.Model;

using TalmeTro;

//--------------------------------------------------------------------------
internal class ZGDfiMatchMasterStageBuildLevel : ZGDfiMatchMasterStage
{
    //----------------------------------------------------------------------
    // FIELDS
    //----------------------------------------------------------------------
    [SerializeField]
    private bool _isInCoroutine;

    //----------------------------------------------------------------------
    // OVERRIDEN PROCEDURES
    //----------------------------------------------------------------------
    protected override void DoBegin(ZDirWay dirWay)
    {
        var gpConfig = owner.GetOrCreateGpConfig();

        // Keeps the owner's object alive through the scene load, so it still exists when the
        // coroutine calls SwitchStage afterwards.
        GameObject.DontDestroyOnLoad(owner.gameObject);

        // Need for restoration, when part is lost
        ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.Save();

        // Stays true from here until the gameplay request is fetched.
        _isInCoroutine = true;
        StartCoroutine(CoBuildGameScene(gpConfig, dirWay));
    }

    //----------------------------------------------------------------------
    protected override void DoEnd()
    {
    }

    //----------------------------------------------------------------------
    private IEnumerator CoBuildGameScene(NorroRel.ZGpConfig gpConfig, ZDirWay dirWay)
    {
        var job = ZScriptEgoist<ZGDfiSceneManager>.sharedInstance.RequestGameplay(gpConfig);
        job.Begin();

        // Waits one frame per loop with no time limit; the stage switches once the job is fetched,
        // and no result from the job is read.
        while (!job.isFetched)
        {
            yield return null;
        }

        _isInCoroutine = false;
        owner.SwitchStage(this, dirWay);
    }
}
