/*
 * Reads a text file one line at a time through a StreamReader, keeping a count of lines consumed,
 * and jumps to a line by rewinding and skipping forward. Open must succeed before the other
 * methods are used.
 */
using System;
using System.IO;

namespace NorleVel.Utilities
{
    class TextFileRandomAccess
    {
        System.IO.StreamReader file;
        int iLine;

        /// <summary>
        /// Closes any reader already open; any exception returns false without resetting the
        /// counter.
        /// </summary>
        public bool Open(string filename)
        {
            try
            {
                if (file != null)
                {
                    file.Close();
                }
                file = new System.IO.StreamReader(filename);
                iLine = 0;


            }
            catch (Exception)
            {
                return false;
            }
            return true;
        }

        public void Close()
        {
            if (file != null)
            {
                file.Close();
            }
        }

        public bool ReadNextLine(ref string data)
        {
            // The counter only advances when a line was read; null marks the end of the file.
            data = file.ReadLine();
            if (data != null)
            {
                iLine++;
                return true;
            }
            return false;
        }

        public bool MoveToLine(int lineNum)
        {
            // Discarding buffered data after the seek stops text buffered from the old position
            // being returned. MoveToLine(3) skips three lines, so the next ReadNextLine returns
            // the fourth; iLine becomes lineNum even if the file ends first.
            file.BaseStream.Seek(0, SeekOrigin.Begin);
            file.DiscardBufferedData();

            iLine = lineNum;
            for (int i = 0; i < lineNum; i++)
            {
                if (file.ReadLine() == null)
                {
                    return false;
                }
            }
            return true;
        }

        internal int GetCurrentLine()
        {
            return iLine;
        }

        internal bool EOF()
        {
            return file.EndOfStream;
        }
    }
}
