/*
 * Shows a countdown label while an Ouya trial is active on the current profile. Start hides the
 * label. Only on Ouya with the profile's trial flag set does it start CoShowTime. That coroutine
 * looks up the trial process every 0.4 seconds, shows its remaining minutes and seconds, and hides
 * the label once the process is gone.
 */
using System;
using System.Collections;

using UnityEngine;

using JalriNor.Skeleton;
using JalriNor.Unity3d;

internal class ZGDfiMenuCounterOuyaFreeGame : MonoBehaviour
{
  private ZGDfiLabel _label;

  public void Start()
  {
    var transLabel = transform.Find("container_counter/lbl_counter");
    _label = transLabel.GetComponent<ZGDfiLabel>();
    _label.gameObject.SetActive(false);

    if (ZScriptEgoist<ZGDfiDeviceManager>.sharedInstance.IsOuya()
        && ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.isOuyaTrialGameActivated)
    {
      StartCoroutine(CoShowTime());
    }
  }

  public void OnDestroy()
  {
    // Stops the polling loop, which otherwise never ends.
    StopAllCoroutines();
  }

  private IEnumerator CoShowTime()
  {
    yield return null;
    _label.gameObject.SetActive(true);

    while (true) {
      var processOuyaFreeGame = ZScriptEgoist<ZGDfiProfileManager>.sharedInstance.curProfile.TryGetProcess("process_ouya_trial_game");

      if (processOuyaFreeGame != null) {
        _label.gameObject.SetActive(true);

        // Fractions are truncated. For example, 125.7 seconds becomes 125 and shows as 2 minutes 5
        // seconds. At zero or below, the label keeps its previous text.
        int timeLeftSeconds = (int)processOuyaFreeGame.timeRest.TotalSeconds;
        TimeSpan timeSpan = new TimeSpan(0, 0, 0, timeLeftSeconds);

        if (timeLeftSeconds > 0) {
          _label.SetLocalizedText(TalmeTro.ZLocUtility.StringFormat("menu_main_ouya_trial_game_time_left_ms", timeSpan.Minutes, timeSpan.Seconds));
        }
      }
      else {
        _label.gameObject.SetActive(false);
      }

      yield return new WaitForSeconds(0.4f);
    }
  }
}
