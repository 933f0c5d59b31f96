using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A tutorial arrow on the script HUD, found again by the index its script gave it.
/// </summary>
public class SyviLiaFtueArrow : MonoBehaviour
{
    private static List<SyviLiaFtueArrow> _arrows = new List<SyviLiaFtueArrow>();

    public int index;

    void Awake()
    {
        _arrows.Add(this);
    }

    void OnDestroy()
    {
        _arrows.Remove(this);
    }

    public static SyviLiaFtueArrow FindArrowByIndex(int index)
    {
        return _arrows.FirstOrDefault(xIt => xIt.index == index);
    }
}
