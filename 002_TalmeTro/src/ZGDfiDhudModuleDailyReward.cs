/*
 * Adds a Hi Service button that forces a daily reward grant through the manager's dev method; the
 * menu unlocks only while a manager instance exists.
 */
using JalriNor.Global.Dhud;
using JalriNor.Skeleton;

class ZGDfiDhudModuleDailyReward : ZDhudModule {
    protected override void DoSetup() {
        menuBuilder.AddButton("Hi Service/Daily Reward/Give daily reward", null, GiveDailyReward);
        menuBuilder.AddUnlockCondition("Hi Service/Daily Reward", () => {
            return ZScriptEgoist<ZGDfiDailyRewardManager>.hasInstance;
        });
    }

    private void GiveDailyReward(object context) {
        ZScriptEgoist<ZGDfiDailyRewardManager>.sharedInstance.DevForceGiveDailyReward();
    }
}
