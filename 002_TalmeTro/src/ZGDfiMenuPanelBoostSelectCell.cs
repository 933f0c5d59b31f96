/*
 * A selectable table cell that shows one boost. It shows the boost's price with a coin icon, or a
 * free label when the price is zero or below. It shows either the boost's own sprite or a fixed
 * locked sprite. Child widgets are found by name in DoAwake, so SetDataBoost only works after
 * awake. Selecting or deselecting the cell only shows or hides the frame sprite.
 */
using JalriNor.Unity3d;

internal class ZGDfiMenuPanelBoostSelectCell : ZGDfiTableViewCell {
    private const string _sptBoostLocked = "spt_icon_boost_locked";
    private ZGDfiMenuDataStorageBoost.DataBoost _dataBoost;
    private ZGDfiLabel _lblPrice;
    private UnityEngine.Transform _trlblFree;
    private UnityEngine.Transform _trSptCoin;
    private UISprite _sptBoost;
    private UISprite _sptFrame;

    public ZGDfiMenuDataStorageBoost.DataBoost dataBoost {
        get { return _dataBoost; }
    }

    protected override void DoAwake() {
        var trSptBoost = gameObject.transform.Find("spt_boost");
        _sptBoost = trSptBoost.GetComponent<UISprite>();
        var trLblPrice = transform.Find("lbl_price");
        _lblPrice = trLblPrice.GetComponent<ZGDfiLabel>();
        _trlblFree = transform.Find("lbl_free");
        var trSptFrame = transform.Find("spt_frame");
        _sptFrame = trSptFrame.GetComponent<UISprite>();
        _trSptCoin = transform.Find("spt_coin");
        // The frame starts hidden, so a new cell looks deselected until DoSelect runs.
        ChangeBtnState(false);
    }

    /// <summary>
    /// The price is read from the boost itself, but the sprite name is read from its data member.
    /// Whether the boost is locked depends on the character type passed in.
    /// </summary>
    public void SetDataBoost(NorroRel.ZCharacterType characterType, ZGDfiMenuDataStorageBoost.DataBoost dataBoost) {
        _dataBoost = dataBoost;
        var price = _dataBoost.GetValue<int>(TalmeTro.ZDataKey.boostPrice);
        _lblPrice.text = price.ToString();
        // For example, a price of 0 hides the price label and coin and shows the free label. A
        // price of 150 shows "150" next to the coin.
        SetPriceControlsState(price > 0);
        if (ZGDfiMenuBoostUtility.IsBoostLocked(characterType, dataBoost)) {
            _sptBoost.spriteName = _sptBoostLocked;
        }
        else {
            _sptBoost.spriteName = _dataBoost.data.GetValue<string>(TalmeTro.ZDataKey.boostSpt);
        }
    }


    private void ChangeBtnState(bool isEnabled) {
        _sptFrame.gameObject.SetActive(isEnabled);
    }

    private void SetPriceControlsState(bool shouldShowPrice) {
        _lblPrice.gameObject.SetActive(shouldShowPrice);
        _trSptCoin.gameObject.SetActive(shouldShowPrice);
        _trlblFree.gameObject.SetActive(!shouldShowPrice);
    }

    protected override void DoDeselect() {
        ChangeBtnState(false);
    }

    protected override void DoSelect() {
        ChangeBtnState(true);
    }

    private enum CellState {
        Locked,
        Normal
    }
}
