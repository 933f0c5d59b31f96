/*
 * Spawns bonus pickups at a portal on the deciding side. When auto-generation is on, DoBegin
 * schedules a first spawn after the portal's initial interval. Each spawn picks a prefab, has the
 * portal create it, then calls a hook. When the portal reports a new unit, the module handles that
 * unit's pickup once: it applies the bonus to the picking actor and restarts the timer with the
 * regular interval. Subclasses can override the two hooks to add behaviour around spawning and
 * pickup.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using ZGDfi;
using JalriNor;
using JalriNor.Global;
using JalriNor.Skeleton;


internal class ZGDfiDmBonusLocal : ZGDfiDriverModule
{
    #region Fields
    private bool _couldAutogenerate;

    private ZGDfiBonusPortal _portal;

    private ZGDfiImpact _forceBonus;

    private ZScheduleManager _scheduleManager;
    #endregion

    #region Constructor/Destructor
    public ZGDfiDmBonusLocal(ZGDfiDriver driver, bool couldAutogenerate)
        : base(driver)
    {
        _couldAutogenerate = couldAutogenerate;

        _portal = driver.GetComponent<ZGDfiBonusPortal>();
        _scheduleManager = ZScriptEgoist<ZScheduleManager>.sharedInstance;
    }
    #endregion

    #region Properties
    protected ZGDfiBonusPortal portal { get { return _portal; } }

    protected bool couldAutogenerate { get { return _couldAutogenerate; } }

    public ZGDfiImpact forceBonus
    {
        get { return _forceBonus; }
        set { _forceBonus = value; }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Replaces any current bonus at once, without waiting for the schedule and without touching a
    /// pending timer.
    /// </summary>
    public void ForceGenerateBonus()
    {
        _portal.TryDestroyBonus();

        GenerateBonus();
    }

    #region Virtual methods

    protected virtual void DoHandleBonusGenerate(GameObject goPrefab)
    { }

    protected virtual void DoHandleBonusPickUp(ZGDfiBonusUnit unit, ZGDfiActor actor)
    {
        unit.Apply(actor);

        TryRegenerateBonus();
    }

    #endregion

    #region Result/write-only methods

    protected void RegenerateBonus()
    {
        _portal.TryDestroyBonus();

        // Unlike TryRegenerateBonus, this schedules a spawn even when auto-generation is off, and
        // it does not end a timer already running.
        _scheduleManager.BeginFiber(CoGenerateBonus, _portal.bonusGenerateInterval);
    }

    protected void TryRegenerateBonus()
    {
        _portal.TryDestroyBonus();

        if (_couldAutogenerate)
        {
            // Ending the running fiber first leaves only one pending spawn, so a pickup restarts
            // the countdown instead of adding a second one.
            _scheduleManager.TryEndFiber(CoGenerateBonus);

            _scheduleManager.BeginFiber(CoGenerateBonus, _portal.bonusGenerateInterval);
        }
    }

    #endregion

    #region Handlers
    private void OnBonusCreated(ZGDfiBonusUnit unit)
    {
        unit.eventPickedUp += OnBonusPickUp;
    }

    private void OnBonusPickUp(ZGDfiBonusUnit unit, ZGDfiActor actor)
    {
        // Unsubscribing first means each unit is handled at most once per subscription made in
        // OnBonusCreated.
        unit.eventPickedUp -= OnBonusPickUp;

        DoHandleBonusPickUp(unit, actor);
    }
    #endregion

    #endregion

    #region Abstract functions
    protected override void DoBegin()
    {
        _portal.eventBonusCreated += OnBonusCreated;

        if (_couldAutogenerate)
        {
            _scheduleManager.BeginFiber(CoGenerateBonus, _portal.bonusInitialInterval);
        }
    }

    protected override void DoEnd()
    {
        _portal.eventBonusCreated -= OnBonusCreated;

        _scheduleManager.TryEndFiber(CoGenerateBonus);
    }
    #endregion

    #region Coroutines
    private IEnumerator CoGenerateBonus(object oDelay)
    {
        // The parameter is unboxed, so the delay passed to BeginFiber must be a boxed float.
        float fDelay = (float)oDelay;

        yield return new WaitForSeconds(fDelay);

        GenerateBonus();
    }
    #endregion

    #region Helper methods
    private GameObject GetNextBonusPrefab()
    {
        GameObject goPrefab = null;
        // A forced bonus takes priority over the weighted table and is not cleared here, so every
        // later spawn uses it until forceBonus is set back to null.
        if (_forceBonus != null)
        {
            goPrefab = _forceBonus.gameObject;
        }
        else
        {
            // Otherwise a resource key is drawn from the portal's weight table, its prefab path is
            // read from the bonus data, and the prefab is loaded from Resources.
            Dictionary<string, float> weightBlock_Dict = _portal.weightBlock.ToDictionary();
            string strResource = JalriNor.ZMath.RandomValue(weightBlock_Dict);
            string strPrefab = ZDataUtility.GetValue<string>(TalmeTro.ZDataKey.dataBonuses, strResource, TalmeTro.ZDataKey.bonusPrefab);
            goPrefab = (GameObject)Resources.Load(strPrefab);
        }

        return goPrefab;
    }

    private void GenerateBonus()
    {
        GameObject goPrefab = GetNextBonusPrefab();

        _portal.GenerateBonus(goPrefab);

        DoHandleBonusGenerate(goPrefab);
    }
    #endregion
}
