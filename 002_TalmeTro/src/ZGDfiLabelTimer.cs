/*
 * Debug counter that replaces the text of the ZGDfiLabel on the same object every second with the
 * number of seconds since Start, starting at 1.
 */
using System.Collections;
using UnityEngine;

public class ZGDfiLabelTimer : MonoBehaviour
{
    private ZGDfiLabel _label = null;
    private int i = 0;

    #region mono
    private void Start()
    {
        _label = GetComponent<ZGDfiLabel>();

        StartCoroutine("CoTimer");
    }
    #endregion

    IEnumerator CoTimer()
    {
        while (true)
        {
            // Waits before the first update, so the label keeps its own text for the first second.
            yield return new WaitForSeconds(1f);
            i++;
            _label.text = i.ToString();
        }
    }
}
