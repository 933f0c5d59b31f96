/*
 * Holds the identifier of one gamepad, set once at construction and read-only afterwards.
 */
using JalriNor.Data;
using JalriNor.Skeleton;
using TalmeTro.Data;

public class ZGDfiGamepad {
    readonly string _id;

    #region Gamepad

    public ZGDfiGamepad(string id) {
        _id = id;
    }

    public string id { get { return _id; } }

    #endregion
}
