/*
 * Declares a job that can begin on its own or under a parent job. It signals completion through
 * eventFetch and can check its ancestry against one job or a set of jobs.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace JalriNor
{
  public interface ZIJob
  {
   event Action< ZIJob > eventFetch;
   
   bool isBegun { get; }
   bool isFetched { get; }
   bool isSuccessful { get; }
   
   ZIJob GetParentJob();
   
   void Begin( ZIJob parentJob);
   void Begin();
   
   bool IsAncestor( ZIJob job);
   bool IsAnyAncestor( HashSet< ZIJob > setJobs);
  }
}
