/*
 * Gives each job a GameObject-backed JalriNorJobScript, so the scene hierarchy mirrors the job
 * hierarchy: root jobs sit under the manager and child jobs sit under their parent's script.
 * Scripts are reused from an idle pool or newly created. Freeing marks a script unused but returns
 * it to the pool only once it has no children. Deallocation then climbs upward, releasing unused
 * parents that have become empty.
 */
using System.Collections.Generic;
using UnityEngine;
using JalriNor;
using JalriNor.Skeleton;

public class JalriNorJobManager : ZScriptGlob<JalriNorJobManager>
{
    //
    // private

    private Transform _transform;
    private GameObject _goPool;
    private Transform _trPool;
	private List<JalriNorJobScript> _pool = new List<JalriNorJobScript>();
	private Dictionary<ZIJob, JalriNorJobScript> _allocatedScripts = new Dictionary<ZIJob, JalriNorJobScript>();

	//
	// MonoBehaviour

	protected override void DoAwake()
    {
        // AllocateScript and DeallocateScript compare parents against this cached transform.
        _transform = base.transform;
        _goPool = new GameObject("_pool");
        _trPool = _goPool.transform;
        // Idle scripts are kept under the pool object so they stay out of the job hierarchy.
        _trPool.parent = _transform;
	}

    //
    // public
    
    public JalriNorJobScript AllocateScript(ZIJob job)
    {
        // The name is reassigned on every allocation, which drops any earlier "(free)" or
        // "(restored)" suffix.
        string name = job.GetType().FullName;
        
        Transform trParent = null;
        if (job.GetParentJob() == null)
            trParent = _transform;
        else
        {
            JalriNorJobScript parentScript = null;
            _allocatedScripts.TryGetValue(job.GetParentJob(), out parentScript);

            if (parentScript == null)
            {
                // automatically restore parent's link. It was freed if contains zero children
                parentScript = AllocateScript(job.GetParentJob());
                // Because the restored parent is marked unused, DeallocateScript releases it once
                // its last child is freed.
                parentScript.isUsed = false;
                parentScript.name += "(restored)";
            }

            trParent = parentScript.transform;
        }

        JalriNorJobScript jobScript = null;
        // Allocating an already-mapped job reuses its script, only re-parenting and renaming it.
        if (_allocatedScripts.ContainsKey(job))
            jobScript = _allocatedScripts[job];
        else
        {
            if (_pool.Count > 0)
            {
                jobScript = _pool[0];
                _pool.RemoveAt(0);
            }
            else
            {
                GameObject go = new GameObject();
                jobScript = go.AddComponent<JalriNorJobScript>();
			}

			_allocatedScripts[job] = jobScript;
		}
        
        jobScript.transform.parent = trParent;
        jobScript.name = name;
        jobScript.isUsed = true;
        jobScript.job = job;

        return jobScript;
    }

    public void FreeScript(JalriNorJobScript jobScript)
    {
        jobScript.isUsed = false;

        Transform trJobScript = jobScript.transform;
        // A script that still has children stays in place so those children keep their parent; the
        // last child's deallocation releases it later.
        if (trJobScript.childCount == 0)
            DeallocateScript(jobScript, trJobScript);
        else
            jobScript.name += "(free)";

    }

    private void DeallocateScript(JalriNorJobScript jobScript, Transform trJobScript)
    {
        // The parent is saved here because moving the script to the pool changes it.
        Transform trParent = trJobScript.parent; // save parent

        _allocatedScripts.Remove(jobScript.job);
        jobScript.job = null;
        jobScript.name = "idle";
        trJobScript.parent = _trPool;
        _pool.Add(jobScript);

        // Example: a parent is freed while it has one child and becomes "(free)"; when that child
        // is deallocated and moved to the pool, the parent's childCount drops to 0, so the parent
        // is released as well.
        if (trParent != _transform)
        {
            // if automatic restore was accidental then do clean up of resources
            JalriNorJobScript parentScript = trParent.GetComponent<JalriNorJobScript>();
            if (parentScript.isUsed == false && trParent.childCount == 0)
                DeallocateScript(parentScript, trParent);
        }
    }


}
