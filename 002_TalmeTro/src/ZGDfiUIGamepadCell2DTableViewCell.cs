/*
 * Ties a gamepad cell to the ZGDfi2DTableViewCell on the same object. It copies the cell's initial
 * lock, subscribes to its lock and index events, and stores column as x and row as y in
 * gamepadCellPos.
 */
using UnityEngine;
using TalmeTro;
using TalmeTro.Quest;

class ZGDfiUiGamepadCell2DTableViewCell : ZGDfiUiGamepadCellBase {
    ZGDfi2DTableViewCell _cell;

    protected override void DoAwake() {
        _cell = GetComponent<ZGDfi2DTableViewCell>();
        if (_cell.isLocked) {
            Lock();
        }
        _cell.eventLockChange += OnLockChange;
        _cell.eventIndexChange += OnIndexChange;
    }

    protected override void DoOnDestroy() {
        if (_cell != null) {
            _cell.eventLockChange -= OnLockChange;
            _cell.eventIndexChange -= OnIndexChange;
        }
    }

    void OnIndexChange(IndexPath indexPath) {
        gamepadCellPos = new Vector2(indexPath.column,indexPath.row);
    }
}
