/*
 * Holds the character the upgrade step works on. It is set from the current gamer's default
 * character when the module begins and can be changed through characterType.
 */
using UnityEngine;
using JalriNor.DotNet;

class ZGDfiCharacterManageMasterModuleUpgrade : ZGDfiCharacterManageMasterModule
{
    // Visible in Inpsector for debugging
    [SerializeField]
    ZGDfiMenuCharacterType _characterType = ZGDfiMenuCharacterType.None;

    protected override void DoBegin()
    {
        base.DoBegin();

        // Overwrites any value set before Begin.
        _characterType = ZGDfiProfileUtility.GetCurGamerCharacterDefault();
    }

    protected override void DoEnd()
    {
 	     base.DoEnd();
    }

    protected override void DoCancel()
    {
        base.DoCancel();
    }

    #region Properties

    public ZGDfiMenuCharacterType characterType
    {
        get { return _characterType; }
        set { _characterType = value; }
    }

    #endregion
}
