/*
 * Tracks how far a growing log file has been sliced and keeps one glossary per stream name, linked
 * into a parent/child tree by '/' in the name. Update is called repeatedly. It starts a slicing
 * job from the parsed length when the file has grown and no job is running. The job calls
 * GetOrSetupGlossary for each slice, and on success its end offset becomes the new parsed length.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using JalriNor.Model;

using System.IO;

namespace JalriNor.Global.Dhud 
{
  public class ZLogParser
  {
    //-

    string _filePath;
    FileInfo _fileInfo;
    int _parsedLength = 0;

    public ZLogParser(string filePath)
    {
      _filePath = filePath;
      _fileInfo = new FileInfo(filePath);
    }

    //-

    ZJobLogSlicing _curSlicingJob;
    Dictionary<string, ZLogStreamGlossary> _allGlossaries = new Dictionary<string, ZLogStreamGlossary>();

    /// <summary>
    /// Starts with an empty handler so raising the event needs no null check.
    /// </summary>
    Action<ZLogStreamGlossary, ZLogStreamGlossary> _eventGlossaryAdd = (a, b) => {};

    public event Action<ZLogStreamGlossary, ZLogStreamGlossary> eventGlossaryAdd
    {
      add {
        _eventGlossaryAdd += value;
      }
      remove {
        _eventGlossaryAdd -= value;
      }
    }

    //-

    public string filePath 
    {
      get {
        return _filePath;
      }
    }

    public int parsedLength
    {
      get {
        return _parsedLength;
      }
    }

    public Dictionary<string, ZLogStreamGlossary> allGlossaries
    {
      get {
        return _allGlossaries;
      }
    }

    //-

    public ZIJob Update()
    {
      ZIJob returnJob = null;

      // At most one job runs at a time; calls made while a job runs return null.
      if(_curSlicingJob == null)
      {
        _fileInfo.Refresh();
        // A file that shrank or kept its size starts nothing.
        if(_fileInfo.Length > _parsedLength)
        {
          _curSlicingJob = new ZJobLogSlicing(_filePath, _parsedLength, this);
          _curSlicingJob.eventFetch += OnSlicingJobFetch;
          _curSlicingJob.Begin();

          returnJob = _curSlicingJob;
        } 
      }

      return returnJob;
    }

    public ZLogStreamGlossary GetOrSetupGlossary(string streamName)
    {
      ZLogStreamGlossary glossary = null;

      _allGlossaries.TryGetValue(streamName, out glossary);
      
      if(glossary == null)
      {
        glossary = new ZLogStreamGlossary(streamName);

        // Registered before the parent walk, so handlers raised further down already find it in
        // allGlossaries.
        _allGlossaries[streamName] = glossary;

        ZLogStreamGlossary parent = null;

        string[] streamNameParts = streamName.Split('/');
        if(streamNameParts.Length > 1)
        {
          // Drops the last segment. 'a/b/c' gets parent 'a/b', which in turn gets 'a'. When none
          // exist yet, events fire for 'a', then 'a/b', then 'a/b/c'.
          string parentStreamName = String.Join("/", streamNameParts, 
                                                0, streamNameParts.Length - 1);
          parent = GetOrSetupGlossary(parentStreamName);

          parent.AddChildGlossary(glossary);
        }

        _eventGlossaryAdd(glossary, parent);
      }

      return glossary;
    }

    //-

    void OnSlicingJobFetch(ZIJob job)
    {
      _curSlicingJob.eventFetch -= OnSlicingJobFetch;
      // A failed job leaves parsedLength as it is, so the next Update starts again from the same
      // offset.
      if(_curSlicingJob.ans.isSuccessful)
      {
        _parsedLength = _curSlicingJob.ans.endOffset;
      }
      _curSlicingJob = null;
    }
  }


}//JalriNor.Global.Dhud
