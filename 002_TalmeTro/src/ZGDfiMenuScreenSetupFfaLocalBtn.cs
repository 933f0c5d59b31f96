/*
 * Button whose enum tells the local FFA setup screen's delegate whether Back, Next or UseDefault
 * was clicked.
 */
using UnityEngine;

using JalriNor.Skeleton;
using JalriNor.Unity3d;

using NorroRel;
using TalmeTro;

class ZGDfiMenuScreenSetupFfaLocalBtn : ZGDfiButtonT<ZGDfiMenuScreenSetupFfaLocalBtn.BtnType> {
    public enum BtnType {
        Back,
        Next,
        UseDefault
    }
}
