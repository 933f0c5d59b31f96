/*
 * Marks a job's scene object with its job and in-use flag.
 */
using UnityEngine;

public class JalriNorJobScript : MonoBehaviour
{
    //
    // params
    
    public bool isUsed;
    public JalriNor.ZIJob job;
}
