/*
 * Each frame, snaps every registered icon transform to iconBonusHolder's position; other code adds
 * and removes icons through AddIcon and RemoveIcon.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZGDfiBonusIconsConductor : MonoBehaviour
{

    public GameObject iconBonusHolder;

    List<Transform> _iconsMesh = new List<Transform>();

    void Update()
    {
        // An empty list skips the frame without touching iconBonusHolder.
        if (_iconsMesh.Count == 0)
        {
            return;
        }
        foreach (var icon in _iconsMesh)
        {
            icon.position = iconBonusHolder.transform.position;
        }
    }

    public void AddIcon (Transform iconMesh)
    {
        _iconsMesh.Add(iconMesh);
    }

    public void RemoveIcon(Transform iconMesh)
    {
        _iconsMesh.Remove(iconMesh);
    }
}
