/*
 * Adds a Match debug menu, unlocked only while a gameplay controller exists. It has a button that
 * ends the match by calling the controller's end-condition handler with null, and a toggle that
 * pauses or resumes its timer module.
 */
using JalriNor.Global;
using JalriNor.Global.Dhud;
using JalriNor.Skeleton;
using JalriNorGlob = JalriNor.Global;

class ZGDfiDhudModuleMatch : ZDhudModule {
    // Private members
    private ZGDfiGpModuleTimer _gpModuleTimer;

    protected override void DoSetup() {
        menuBuilder.AddButton("Match/End match", null, TryEndMatch);
        menuBuilder.AddEditBool("Match/Pause timer", null, GetIsTimerPaused, SetIsTimerPaused);
        menuBuilder.AddUnlockCondition("Match", () => {
            return ZGDfiGpController.isExist;
        });
    }

    private void TryEndMatch(object context) {
        ZGDfiGpController.Find().OnEgConditionReach(null);
    }

    private bool GetIsTimerPaused(object context) {
        var result = false;
        // A controller without a timer module reads as not paused, and the setter below then does
        // nothing.
        var gpModuleTimerEgo = ZGDfiGpController.Find().TryGetModule<ZGDfiGpModuleTimer>();
        if(gpModuleTimerEgo != null) {
            result = gpModuleTimerEgo.isTimerPaused;
        }
        return result;
    }

    private void SetIsTimerPaused(object context, bool isPaused) {
        var gpModuleTimerEgo = ZGDfiGpController.Find().TryGetModule<ZGDfiGpModuleTimer>();
        if(gpModuleTimerEgo != null) {
            if(isPaused) {
                gpModuleTimerEgo.PauseTimer();
            } else {
                gpModuleTimerEgo.ResumeTimer();
            }
        }
    }
}
