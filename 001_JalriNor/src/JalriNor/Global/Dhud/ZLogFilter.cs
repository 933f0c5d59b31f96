/*
 * Picks which of a parser's stream glossaries are active, using stream names to include or ignore.
 * It answers slice queries across all active glossaries through one combined slice index. Each
 * change to the name sets, and each glossary the parser adds, rebuilds the active set from
 * scratch. Offset lookups ask every active glossary and merge the answers. GetSliceAtIndex builds
 * on the forward and backward lookup to reach a slice by its combined index.
 */
using System;

using System.Linq;

using System.Collections.Generic;

using JalriNor.DotNet;
using JalriNor.Model;

using UnityEngine;

namespace JalriNor.Global.Dhud
{
  public class ZLogFilter
  {
    public ZLogFilter(ZLogParser parser)
    {
      _parser = parser;
      _parser.eventGlossaryAdd += OnGlossaryAdd;
    }

    //-

    ZLogParser _parser;

    //-

    public ZLogParser parser
    {
      get {
        return _parser;
      }
    }

    //--

    HashSet<string> _activeStreams = new HashSet<string>();
    HashSet<string> _ignoredStreams = new HashSet<string>();
    HashSet<ZLogStreamGlossary> _activeGlossaries = new HashSet<ZLogStreamGlossary>();

    //-

    public int minOffset
    {
      get {
        // Folds each active glossary's maxOffset with Math.Min from a seed of 0; with no active
        // glossaries the result is 0.
        int minOffset = _activeGlossaries.Aggregate(0, (xAcc, xIt) => Math.Min(xIt.maxOffset, xAcc));
        return minOffset;
      }
    }

    public int maxOffset
    {
      get {
        // Largest last-slice offset among active glossaries, or 0 when none are active.
        int maxOffset = _activeGlossaries.Aggregate(0, (xAcc, xIt) => Math.Max(xIt.maxOffset, xAcc));
        return maxOffset;
      }
    }

    public int sliceCount
    {
      get {
        // Recomputed by summing on every read, so loops that call it pay one pass over the active
        // set each time.
        int sliceCount = _activeGlossaries.Aggregate(0, (xAcc, xIt) => xAcc + xIt.sliceCount);
        return sliceCount;
      }
    }

    //-

    public void TryAddActiveStream(string stream)
    {
      // The HashSet ignores a duplicate name, but the active set is rebuilt anyway.
      _activeStreams.Add(stream);
      ResetupActiveGlossaries();
    }

    public void TryRemoveActiveStream(string stream)
    {
      _activeStreams.Remove(stream);
      ResetupActiveGlossaries();
    }

    public void TryAddIgnoredStream(string stream)
    {
      _ignoredStreams.Add(stream);
      ResetupActiveGlossaries();
    }

    public void TryRemoveIgnoredStream(string stream)
    {
      _ignoredStreams.Remove(stream);
      ResetupActiveGlossaries();
    }

    //-

    public ZLogSlice GetSliceAtIndex(int index)
    {
      // With no active slices, a default slice (offset 0, length 0) is returned.
      ZLogSlice slice = new ZLogSlice();

      if(sliceCount > 0)
      {
        // Bisection.
        
        ZRange<int> idxRange = new ZRange<int>();
        idxRange.min = minOffset;
        idxRange.max = maxOffset;

        ZRange<int> indexRange = new ZRange<int>();
        indexRange.min = 0;
        indexRange.max = sliceCount;

        int bestSliceIndex = -1;
        ZLogSlice bestSlise = new ZLogSlice();

        // The loop exits only when a lookup lands exactly on the requested index, so callers keep
        // index between 0 and sliceCount - 1.
        while(bestSliceIndex != index)
        {
          // Interpolation step: the target offset is placed in proportion between the offset
          // bounds. Index 50 within 0..100 over offsets 0..10000 gives 5000.
          float bsIndexPerOffset = (float)(index - indexRange.min) / (indexRange.max - indexRange.min);
          int itBestSearchOffset = idxRange.min + (int)(bsIndexPerOffset * (idxRange.max - idxRange.min));

          bool found = false;
          // Tries each ZDirWay value in enum order and takes the first hit whose offset passes
          // ZMath.BoundII against the current offset bounds.
          foreach(ZDirWay dw in Enum.GetValues(typeof(ZDirWay)))
          {
            found = TryGetSliceNextToOffset(itBestSearchOffset - dw.ToIndexOffset(), dw, 
                                            out bestSliceIndex, out bestSlise);
            if(found && ZMath.BoundII(bestSlise.offset, idxRange.min, idxRange.max))
            {
              // A hit before the target raises both lower bounds and a hit after it lowers both
              // upper bounds, so each pass narrows the window.
              if(bestSliceIndex < index)
              {
                idxRange.min = bestSlise.offset + 1;
                indexRange.min = bestSliceIndex;
              }
              else if(bestSliceIndex > index)
              {
                idxRange.max = bestSlise.offset - 1;
                indexRange.max = bestSliceIndex;
              }

              break;
            }
            found = false;
          }
        }

        slice = bestSlise;
      }
      
      return slice;
    }

    public bool TryGetSliceNearestToOffset(int offset, out ZLogSlice outSlice)
    {
      bool found = false;
      outSlice = new ZLogSlice();

      foreach(ZLogStreamGlossary it in _activeGlossaries)
      {
        int itIndex;
        ZLogSlice itSlice;
        bool itFound = it.TryGetSliceNearestToOffset(offset, out itIndex, out itSlice);
        if(itFound)
        {
          // The strict comparison keeps the first equally distant slice met, and HashSet
          // enumeration order decides which one that is.
          if( !found || itSlice.DstFrom(offset) < outSlice.DstFrom(offset) )
          {
            found = true;
            outSlice = itSlice;
          }
        }
      }

      return found;
    }

    public bool TryGetSliceNextToOffset(int offset, ZDirWay dirWay, out int outIndex, 
                                        out ZLogSlice outSlice)
    {
      bool found = false;
      outIndex = -1;
      outSlice = new ZLogSlice();

      foreach(ZLogStreamGlossary it in _activeGlossaries)
      {
        int itIndex;
        ZLogSlice itSlice;
        bool itFound = it.TryGetSliceNextToOffset(offset, dirWay, out itIndex, out itSlice);

        // Going forward, a glossary with nothing at or after the offset has all its slices before
        // it, so its whole count joins the combined index.
        if( !itFound && dirWay == ZDirWay.Forward)
        {
          outIndex += it.sliceCount;
          continue;
        }

        if(itFound)
        {
          // Backward, the result is the number of slices at or before the offset, minus one.
          // Forward, the extra 1 per hit after the first is taken back, so the result is the sum
          // of hit indices plus skipped counts. Hits at 3 and 5 give 3, then 3 + 6 - 1 = 8.
          outIndex += (itIndex + 1);

          if(!found)
          {
            found = true;
            outSlice = itSlice;
          }
          else
          {
            if(dirWay == ZDirWay.Forward)
            {
              outIndex -= 1;
            }

            // Takes the new hit when dirWay.AreOrdered is true for its offset followed by the
            // current best's offset.
            if(dirWay.AreOrdered(itSlice.offset, outSlice.offset))
            {
              outSlice = itSlice;
            } 
          }
        }
      }

      return found;
    }

    //-

    void ResetupActiveGlossaries()
    {
      _activeGlossaries.Clear();

      // '_all' selects every glossary except ignored ones. A stream that is both ignored and named
      // active stays in.
      if(_activeStreams.Contains("_all"))
      {
        foreach(KeyValuePair<string, ZLogStreamGlossary> it in _parser.allGlossaries)
        {
          if(!_ignoredStreams.Contains(it.Key) || _activeStreams.Contains(it.Key))
          {
            _activeGlossaries.Add(it.Value);
          }
        }
      }
      else
      {
        // Otherwise each named stream that exists brings in its whole subtree; ignored names play
        // no part here.
        foreach(string it in _activeStreams)
        {
          ZLogStreamGlossary itGlossary = null;
          _parser.allGlossaries.TryGetValue(it, out itGlossary);
          if(itGlossary != null)
          {
            AddGlossaryAndChildrenToActive(itGlossary);
          } 
        }
      }
    }

    void AddGlossaryAndChildrenToActive(ZLogStreamGlossary glossary)
    {
      // The HashSet holds a glossary reached twice through overlapping subtrees only once.
      _activeGlossaries.Add(glossary);

      foreach(KeyValuePair<string, ZLogStreamGlossary> it in glossary.childGlossaries)
      {
        AddGlossaryAndChildrenToActive(it.Value);
      }
    }

    //--

    void OnGlossaryAdd(ZLogStreamGlossary newGlossary, ZLogStreamGlossary parentGlossary)
    {
      // Runs for each new glossary, so newly seen streams join the active set as soon as they
      // appear.
      ResetupActiveGlossaries(); 
    }
  }

}// JalriNor.Global.Dhud
