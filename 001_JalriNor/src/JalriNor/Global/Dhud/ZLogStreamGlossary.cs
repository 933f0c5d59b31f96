/*
 * Stores the slices of one log stream in fixed packs of 32, each pack holding the offsets of its
 * first and last slice. Slices can be looked up by index or by closeness to a file offset. Slices
 * must be appended in rising offset order, as the forward scan produces them, because the pack
 * bounds and both binary searches rely on it. The next-slice lookup starts from the nearest slice
 * and steps one place when that slice lies on the wrong side. Child glossaries are kept by name
 * for callers that walk the stream tree.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Object = System.Object;

using JalriNor.Model;
using JalriNor.DotNet;

using UnityEngine;

namespace JalriNor.Global.Dhud
{

  public struct ZLogSlice
  {
    public int offset;
    public int length;

    public ZLogSlice(int offset, int length)
    {
      this.offset = offset;
      this.length = length;
    }

    public override string ToString()
    {
      return "("+offset+":"+length+")";
    }

    /// <summary>
    /// Distance of the slice start from the given offset, ignoring direction.
    /// </summary>
    public int DstFrom(int offset)
    {
      return Math.Abs(this.offset - offset);
    }
  }

  public class ZLogStreamGlossary
  {
    //--
    
    struct Pack // Struct for no pointer dereferencing.
    {
      public ZLogSlice[] array;

      /// <summary>
      /// Offsets of the first and last slice placed in the pack.
      /// </summary>
      public int minOffset;
      public int maxOffset;
      /// <summary>
      /// Number of filled entries; the array always has packSize slots.
      /// </summary>
      public int count;

      public int avgOffset 
      {
        get {
          // Midpoint of the bounds: 100 and 300 give 200.
          int avgOffset = (minOffset + maxOffset) >> 1;
          return avgOffset; 
        }
      }

      public int DstFromMin(int offset)
      {
        return Mathf.Abs((minOffset - offset));
      }

      public int DstFromMax(int offset)
      { 
        return Mathf.Abs((maxOffset - offset));
      }
    }

    //-

    public const int packSize = 32;

    //-

    string _streamName;
    int _sliceCount = 0;

    List<Pack> _slicePacks = new List<Pack>();
    Dictionary<string, ZLogStreamGlossary> _childGlossaries = new Dictionary<string, ZLogStreamGlossary>();

    //-

    public ZLogStreamGlossary(string streamName)
    {
      _streamName = streamName;
    }

    //-

    public string streamName 
    {
      get {
        return _streamName;
      }
    }

    public int sliceCount
    {
      get {
        return _sliceCount;
      }
    }

    public int minOffset 
    {
      get {

        int minOffset = 0;
        if(_slicePacks.Count > 0)
        {
          minOffset = _slicePacks[0].minOffset;
        }

        return minOffset;
      }
    }

    public int maxOffset 
    {
      get {

        int maxOffset = 0;
        if(_slicePacks.Count > 0)
        {
          maxOffset = _slicePacks.Last().maxOffset;
        }

        return maxOffset;
      }
    }

    public ZLogSlice this[int index]
    {
      get {
        // Index 70 maps to pack 2, slot 6. An index at or past sliceCount in the last pack reads
        // an unfilled default slot, and one past the last pack makes the List indexer throw.
        int packIndex = (int)(index / packSize);
        int subpackIndex = (int)(index % packSize);

        ZLogSlice slice = _slicePacks[packIndex].array[subpackIndex];

        return slice;
      }
    }

    public Dictionary<string, ZLogStreamGlossary> childGlossaries
    {
      get {
        return _childGlossaries;
      }
    }

    //-

    public void AddSlice(ZLogSlice slice)
    {
      int itPackIndex = (int)(_sliceCount / packSize);
      int itSubpackIndex = (int)(_sliceCount % packSize);

      Pack itPack;
      // Slot 0 opens a new pack, whose minimum is this slice's offset.
      if(itSubpackIndex == 0) // Then create new.
      {
        itPack = new Pack();
        itPack.array = new ZLogSlice[packSize];
        itPack.minOffset = slice.offset;

        _slicePacks.Add(itPack);
      }
      else // Got to get the exsisting one.
      {
        itPack = _slicePacks[itPackIndex];
      }

      // Array writes go to the shared array, but maxOffset and count change only the local copy of
      // the struct until it is stored back below.
      itPack.array[itSubpackIndex] = slice;
      // Each append moves the pack maximum to the newest offset, which is the largest only while
      // offsets rise.
      itPack.maxOffset = slice.offset;
      itPack.count += 1;

      _slicePacks[itPackIndex] = itPack;
      _sliceCount += 1;
    }

    public void AddSlice(int offset, int length)
    {
      AddSlice(new ZLogSlice(offset, length));
    }

    //--

    public void AddChildGlossary(ZLogStreamGlossary glossary)
    {
      // A child with the same stream name replaces the earlier one.
      _childGlossaries[glossary.streamName] = glossary;
    }

    //---

    public bool TryGetSliceNearestToOffset(int offset, out int outIndex, out ZLogSlice outSlice)
    {
      bool found = false;
      outIndex = -1;
      outSlice = new ZLogSlice();

      // An empty glossary returns false with index -1 and a default slice.
      if(_slicePacks.Count > 0)
      {
        found = true;

        Pack pack = new Pack();
        int packIndex = 0;
        {
          ZRange<int> range = new ZRange<int>();
          range.min = 0;
          range.max = (_slicePacks.Count - 1);

          while(true)
          {
              int itPackIndex = (int)((range.min + range.max) >> 1);
              Pack itPack = _slicePacks[itPackIndex];

              // Moves left when the previous pack's last slice is strictly closer than this pack's
              // first slice.
              if(itPackIndex != range.min)
              {
                int itDstFromMin = itPack.DstFromMin(offset);
                Pack itPackPrev = _slicePacks[itPackIndex - 1];

                if(itDstFromMin > itPackPrev.DstFromMax(offset))
                {
                  range.max = (itPackIndex - 1);
                  continue;
                }
              }

              // Moves right when the next pack's first slice is at least as close as this pack's
              // last, so ties go to the later pack.
              if(itPackIndex != range.max)
              {
                int itDstFromMax = itPack.DstFromMax(offset);
                Pack itPackNext = _slicePacks[itPackIndex + 1];

                if(itDstFromMax >= itPackNext.DstFromMin(offset))
                {
                  range.min = (itPackIndex + 1);
                  continue;
                }
              }

              pack = itPack;
              packIndex = itPackIndex;

              break;
          }
        }

        int sliceIndex = -1;
        {
          ZRange<int> range = new ZRange<int>();
          range.min = 0;
          // Searches only the filled entries of the chosen pack.
          range.max = (pack.count - 1);

          while(sliceIndex == -1)
          {
            int itSliceIndex = (int)((range.min + range.max) >> 1);
            ZLogSlice itSlice = pack.array[itSliceIndex];

            // Same rule inside the pack: offset 150 among slices at 100, 140 and 200 settles on
            // 140.
            if(itSliceIndex != range.min && itSlice.DstFrom(offset) > pack.array[itSliceIndex - 1].DstFrom(offset))
            {
              range.max = (itSliceIndex - 1);
            }
            else if(itSliceIndex != range.max && itSlice.DstFrom(offset) >= pack.array[itSliceIndex + 1].DstFrom(offset))
            {
              range.min = (itSliceIndex + 1);
            }
            else
            {
              sliceIndex = itSliceIndex;
            }
          }
        }

        // Turns pack and slot back into the glossary-wide index.
        outIndex = packSize * packIndex + sliceIndex;
        outSlice = pack.array[sliceIndex];
      }

      return found;
    }

    public bool TryGetSliceNextToOffset(int offset, ZDirWay dirWay, out int outIndex, 
                                        out ZLogSlice outSlice)
    {
      bool found = false;
      outIndex = -1;
      outSlice = new ZLogSlice();
      
      int nearSliceIndex;
      ZLogSlice nearSlice;
      bool nearFound = TryGetSliceNearestToOffset(offset, out nearSliceIndex, out nearSlice);

      if(nearFound)
      {
        // The nearest slice is kept when dirWay.AreOrdered holds for the offset followed by that
        // slice's offset; otherwise its neighbour on the asked side is taken.
        if(dirWay.AreOrdered(offset, nearSlice.offset))
        {
          found = true;
          outIndex = nearSliceIndex;
          outSlice = nearSlice;
        }
        else if(dirWay == ZDirWay.Backward && nearSliceIndex > 0)
        {
          found = true;
          outIndex = nearSliceIndex - 1;
          outSlice = this[outIndex];
        }
        else if(dirWay == ZDirWay.Forward && nearSliceIndex < (sliceCount - 1))
        {
          found = true;
          // Nothing is found when the nearest slice is the last one going forward or the first one
          // going backward.
          outIndex = nearSliceIndex + 1;
          outSlice = this[outIndex];
        }
      }

      return found;
    }
  }

}//JalriNor.Global.Dhud
