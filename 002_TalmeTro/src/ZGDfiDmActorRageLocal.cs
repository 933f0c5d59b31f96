/*
 * Drives enrage from rage changes. When rage reaches 100, the actor becomes enraged, gets a clone
 * of the enrage impact attached and starts the enrage action; when rage falls to 0 or below, all
 * of this is undone. While the actor is enraged and alive, DoUpdate drains rage so that a full bar
 * empties over enrageDuration seconds. Subclasses hook DoOnRageChange, which runs after every
 * change.
 */
using UnityEngine;
using ZGDf;
using JalriNor.Skeleton;

internal class ZGDfiDmActorRageLocal : ZGDfiDmActor
{
    ZGDfiImpactState _enrageImpactPrototype;
    ZGDfiImpactState _enrageImpact;

    public ZGDfiDmActorRageLocal(ZGDfiDriver driver, ZGDfiActor actor) : base(driver, actor) { }

    protected override void DoBegin()
    {
        actor.aspectRage.eventRageChange += OnRageChange;
        _enrageImpactPrototype = actor.aspectImpact.GetActionImpactByPath<ZGDfiImpactState>(actor.aspectRage.enrageImpactName);
    }

    protected override void DoEnd()
    {
        actor.aspectRage.eventRageChange -= OnRageChange;
        _enrageImpactPrototype = null;
    }

    protected override void DoUpdate()
    {
        if (actor.aspectRage.isEnrage && actor.isAlive)
            actor.aspectRage.ReduceRage(100f * Time.deltaTime / actor.enrageDuration);
    }

    protected ZGDfiActorAspectRage aspectRage { get { return actor.aspectRage; } }

    protected virtual void DoOnRageChange(float rageCount, bool isEnrage) { }

    void OnRageChange(float rageCount)
    {
        if (!actor.aspectRage.isEnrage)
        {
            if (rageCount >= 100f)
            {
                actor.aspectRage.isEnrage = true;
                // The clone is attached rather than the prototype, so the prototype stays
                // available for the next enrage.
                _enrageImpact = (ZGDfiImpactState)_enrageImpactPrototype.SmartClone();
                _enrageImpact.AttachWithOwnage(actor.aspectImpact);
                actor.aspectAction.BeginActionAsync(actor.aspectRage.enrageActionName);

                ZScriptEgoist<ZGDfiEventDispatcher>.sharedInstance.eventActorEnrage(actor);
            }
        }
        else
        {
            if (rageCount <= 0f)
            {
                actor.aspectRage.isEnrage = false;
                if (_enrageImpact.isAttached)
                {
                    _enrageImpact.ForceDetach();
                    Object.Destroy(_enrageImpact.gameObject);
                }
                _enrageImpact = null;
                actor.aspectAction.EndActionAsync(actor.aspectRage.enrageActionName);
            }
        }

        DoOnRageChange(rageCount, actor.aspectRage.isEnrage);
    }
}
