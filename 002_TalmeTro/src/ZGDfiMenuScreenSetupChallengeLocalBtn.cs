/*
 * A button whose clicks report Back or Next for the local challenge setup screen.
 */
using JalriNor.Unity3d;

internal class ZGDfiMenuScreenSetupChallengeLocalBtn : ZGDfiButtonT<ZGDfiMenuScreenSetupChallengeLocalBtn.BtnType> {
    public enum BtnType {
        Back,
        Next
    }
}
