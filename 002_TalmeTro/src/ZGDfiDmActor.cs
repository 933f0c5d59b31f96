/// <summary>
/// Driver module that holds one actor and exposes it, plus the slot index read through that actor's
/// player.
/// </summary>
internal class ZGDfiDmActor : ZGDfiDriverModule {
    private ZGDfiActor _actor;
    public ZGDfiDmActor(ZGDfiDriver driver, ZGDfiActor actor) : base(driver) {
        this._actor = actor;
    }
    public ZGDfiActor actor {
        get {
            return this._actor;
        }
    }
    public int slotIndex {
        get {
            return this._actor.player.slotIndex;
        }
    }
}
