/*
 * A button whose clicks report Back or Next for the boost-select screen.
 */
using JalriNor.Unity3d;

internal class ZGDfiMenuScreenBoostSelectBtn : ZGDfiButtonT<ZGDfiMenuScreenBoostSelectBtn.BtnType> {
    public enum BtnType { 
        Back,
        Next
    }
}
