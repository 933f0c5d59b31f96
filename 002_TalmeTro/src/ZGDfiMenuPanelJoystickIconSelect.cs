/*
 * Updates four per-player slots of a gamepad panel, picking the slot object from characterIcon by
 * player type. Each public method finds a named child in that slot and changes its sprite, label
 * text or active state. A colour becomes a sprite name by appending the ColorLine member name, and
 * DisableColor deactivates the same child that SetColor reactivates.
 */
using UnityEngine;

using JalriNor.Skeleton;
using JalriNor.Unity3d;

using NorroRel;
using TalmeTro;

class ZGDfiMenuPanelJoystickIconSelect : MonoBehaviour {
    const string containerCharacterName = "container_character";
    public GameObject[] characterIcon;


    void Awake() {
    }

    /// <summary>
    /// The icon sprite sits at container_character/spt_icon inside the slot, and its name is the
    /// character's characterIconLarge1 value.
    /// </summary>
    public void SetCharacterIcon(ZGDfiMenuDataStorageCharacter.DataCharacter dataCharacter, ZGDfiMenuPlayerType playerType) {
        ChangeSprite(GetGoForIcon(playerType), string.Format("{0}/spt_icon", containerCharacterName), dataCharacter.GetValue<string>(ZDataKey.characterIconLarge1));
    }

    public void SetCharacterName(ZGDfiMenuPlayerType playerType, string playerName) {
        GameObject go = GetGoForIcon(playerType);
        Transform container = go.transform.Find("lbl_player");
        ZGDfiLabel label = container.GetComponent<ZGDfiLabel>();
        label.text = playerName;
    }

    public void SetColor(ZGDfiMenuPlayerType playerType, ColorLine color) {
        GameObject go = GetGoForIcon(playerType);
        EnableChild(go, "spt_color", true);
        // The child is activated before its sprite changes, undoing any earlier DisableColor; for
        // example, red gives the sprite name spt_back3_red.
        ChangeSprite(go, "spt_color", "spt_back3_" + color.ToString());
    }

    public void DisableColor(ZGDfiMenuPlayerType playerType) {
        GameObject go = GetGoForIcon(playerType);
        EnableChild(go, "spt_color", false);
    }

    /// <summary>
    /// Player0 to Player3 map to elements 0 to 3, so characterIcon needs at least four entries; any
    /// other player type returns null.
    /// </summary>
    private GameObject GetGoForIcon(ZGDfiMenuPlayerType playerType) {
        GameObject result = null;

        switch (playerType) {
            case ZGDfiMenuPlayerType.Player0:
                result = characterIcon[0];
                break;

            case ZGDfiMenuPlayerType.Player1:
                result = characterIcon[1];
                break;

            case ZGDfiMenuPlayerType.Player2:
                result = characterIcon[2];
                break;

            case ZGDfiMenuPlayerType.Player3:
                result = characterIcon[3];
                break;
        }

        return result;
    }

    private void ChangeSprite(GameObject parent, string childName, string spriteName) {
        Transform container = parent.transform.Find(childName);
        UISprite sprite = container.GetComponent<UISprite>();
        sprite.spriteName = spriteName;
    }

    private void EnableChild(GameObject parent, string childName, bool enable) {
        Transform container = parent.transform.Find(childName);
        container.gameObject.SetActive(enable);
    }

    /// <summary>
    /// Member names are used as sprite name suffixes, so renaming one changes which sprite SetColor
    /// asks for.
    /// </summary>
    public enum ColorLine {
        blue,
        red,
        green,
        orange
    }
}
