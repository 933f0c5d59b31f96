/*
 * Destroys its game object duration seconds after Start. The duration is read once in Start, so
 * changing it later does not move the destruction.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

internal class ZGDfiLifeTime : MonoBehaviour
{
    public float duration;

    #region Monobehaviour

    private void Start()
    {
        StartCoroutine(WaitForDuration());
    }

    #endregion

    #region Private

    private IEnumerator WaitForDuration()
    {
        yield return new WaitForSeconds(duration);
        Destroy(gameObject);
    }
    #endregion
}
