/*
 * Scans a log file from a given byte offset in asynchronous chunks, finds slice headers, and
 * records each slice's start offset and length in the parser's per-stream glossaries. DoBegin
 * opens the file and starts the first read. Each completed read passes its byte count to a
 * coroutine that scans the new bytes. It then either moves the last bytes to the front and reads
 * again, or closes the open slice and fetches the answer. The buffer, the open slice and a pending
 * opener index are kept between reads, and the next read starts only after the scan.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

using System.IO;

namespace JalriNor.Global.Dhud
{
  public class ZJobLogSlicing : ZJob<ZJobLogSlicing.Ans>
  {
    //-

    const int _overlapSize    = 128;
    /// <summary>
    /// Each read fills the buffer after a 128-byte front area. After a full read, the last 128
    /// bytes move into that area, so a header cut by the chunk boundary can still be matched.
    /// </summary>
    const int _readBufferSize = 1024 * 1024 - _overlapSize;
    const int _totalBufferSize = _readBufferSize + _overlapSize;

    //-

    string _filePath;
    int _startReadOffset;
    ZLogParser _parser;

    //-

    FileStream _fileStream;
    /// <summary>
    /// File offset of the byte at _buffer[_overlapSize] for the chunk being scanned; it advances by
    /// each read's byte count.
    /// </summary>
    int _curReadOffset;

    /// <summary>
    /// Stream name and start offset of the slice whose end is not yet known; null until the first
    /// header is found.
    /// </summary>
    string _curSliceStream;
    int _curSliceOffset;

    //--

    public ZJobLogSlicing(string filePath, int startReadOffset, ZLogParser parser)
    {
      _filePath = filePath;
      _startReadOffset = startReadOffset;
      _parser = parser;
    }

    protected override void DoBegin()
    {
      if(File.Exists(_filePath))
      {
        _fileStream = new FileStream(_filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, _readBufferSize, true);
        _fileStream.Seek(_startReadOffset, SeekOrigin.Begin);

        _curReadOffset = _startReadOffset;
        _curSliceStream = null;
        _curSliceOffset = 0;

        BeginRead();
      }
      else
      {
        // If the file is missing, the job ends unsuccessfully and reports the start offset
        // unchanged.
        Fetch(new Ans(false, null, _startReadOffset));
      }
    }

    protected override void DoFetch(Ans ans)
    {
      if(_fileStream != null)
      {
        _fileStream.Close();
      }
    }

    void BeginRead()
    {
      _fileStream.BeginRead(_buffer, _overlapSize, _readBufferSize, 
                            new AsyncCallback(OnReadEnd), null);
    }

    void OnReadEnd(IAsyncResult asyncResult)
    {
      int bytesRead = _fileStream.EndRead(asyncResult);
      StartCoroutine(CoParseBufferAndContinue(bytesRead));
    }

    IEnumerator CoParseBufferAndContinue(int bytesRead)
    {
      if(bytesRead > 0)
      {
        // Yields once before scanning, so the scan runs in a later coroutine step.
        yield return null;

        // Scanning normally starts at the fresh bytes. An opener left without a closing bracket in
        // the previous chunk pulls the start back into the copied area.
        int bIt = _overlapSize;
        int rescanOpenerIndex = -1;

        if(_notScannedSliceOpenerIndex != - 1)
        {
          // This works out to the opener index minus _readBufferSize, which is its position after
          // the copy. An opener earlier than the last 128 bytes gives a negative value and is
          // dropped.
          int indexInOverlap = _overlapSize - (_totalBufferSize - _notScannedSliceOpenerIndex);
          if(indexInOverlap >= 0)
          {
            bIt = indexInOverlap;
            rescanOpenerIndex = indexInOverlap;
          }
          _notScannedSliceOpenerIndex = - 1;
        }

        while(bIt < (_overlapSize + bytesRead))
        {
          if(_buffer[bIt] == '[')
          {
            int itOpenerIndex = bIt;
            
            int itMarker1Index = itOpenerIndex - 4;
            int itMarker2Index = itOpenerIndex - 7;
            int itMarker3Index = itOpenerIndex - 10;

            // A header is a '[' with ':' 10 bytes, ':' 7 bytes and '.' 4 bytes before it. A
            // re-scanned opener skips this check because its prefix may lie before the copied
            // area.
            if( itOpenerIndex == rescanOpenerIndex ||
                (itMarker3Index >= 0 &&
                _buffer[itMarker1Index] == '.' && 
                _buffer[itMarker2Index] == ':' && 
                _buffer[itMarker3Index] == ':') )
            {
              // The header starts 12 bytes before the opener, in file terms. With _curReadOffset 0
              // and bIt 148, the opener sits at file offset 20 and the slice starts at 8.
              int itSliceOffset = _curReadOffset + bIt - _overlapSize - 12;

              int itSeparatorIndex = -1;
              int itCloserIndex = -1;

              bIt++; // Skip the opener
              while(bIt < (_overlapSize + bytesRead))
              {
                if (_buffer[bIt] == ':')
                {
                  // Keeps the last ':' before the closer, so the stream name is the text between
                  // it and ']'.
                  itSeparatorIndex = bIt;
                }
                else if (_buffer[bIt] == ']')
                {
                  itCloserIndex = bIt;
                  break;
                }
                bIt++;
              }

              if (itCloserIndex == -1)
              {
                // No ']' turned up in this chunk, so the opener is remembered and the next chunk
                // re-scans it.
                _notScannedSliceOpenerIndex = itOpenerIndex;
              }
              else if (itSeparatorIndex != -1)
              {
                // Only reached when a ':' was seen; brackets without one are not taken as a
                // header.
                int itStreamNameBegin = itSeparatorIndex + 1;
                int itStreamNameLength = itCloserIndex - itStreamNameBegin;
                string itStreamName = Encoding.UTF8.GetString(_buffer,  itStreamNameBegin, itStreamNameLength);

                if (_curSliceStream != null)
                { 
                  // The previous slice ends just before the new header: starts at 100 and 160 give
                  // length 59.
                  int curSliceLength = itSliceOffset - _curSliceOffset - 1;
                  AddSlice(_curSliceStream, _curSliceOffset, curSliceLength);
                }

                _curSliceStream = itStreamName;
                _curSliceOffset = itSliceOffset;

              }
            }//IF SLICE

          }
          bIt++;
        }

        _curReadOffset += bytesRead;

      }//if(bytesRead > 0);

      // A short or empty read counts as the end of the file for this job; only a full read
      // continues.
      if(bytesRead == _readBufferSize)
      {
        // Moves the last 128 bytes to the front so the next chunk, read in after them, keeps that
        // context.
        Buffer.BlockCopy(_buffer, _readBufferSize, _buffer, 0, _overlapSize);
        BeginRead();
      }
      else
      {

        // Last slice
        if(_curSliceStream != null)
        {
          // The open slice runs to the end of what was read. Each job closes it here, so the next
          // job starts with no open slice.
          int curSliceLength = _curReadOffset - _curSliceOffset - 1;
          AddSlice(_curSliceStream, _curSliceOffset, curSliceLength);
        }

        // endOffset is where the next job resumes scanning.
        Fetch(new Ans(true, _parser, _curReadOffset));
      }
    }

    void AddSlice(string streamName, int offset, int length)
    {
      // Creates the stream's glossary, and any parents, on first use.
      ZLogStreamGlossary glossary = _parser.GetOrSetupGlossary(streamName);
      glossary.AddSlice(offset, length);
    }

    byte[] _buffer = new byte[_totalBufferSize];
    
    int _notScannedSliceOpenerIndex = -1;

    //-

    public class Ans : ZAnsSimple
    {
      public ZLogParser parser;

      /// <summary>
      /// File offset the scan reached, or the start offset when the file was missing.
      /// </summary>
      public int endOffset;

      public Ans(bool isSuccessful, ZLogParser parser, int endOffset)
      :base(isSuccessful)
      {
        this.parser = parser;
        this.endOffset = endOffset;
      }
    }

    //-

    public class FileReadState
    {
      public FileStream fileStream;
      public byte[] buffer;
    }
  }

}//JalriNor.Global.Dhud
