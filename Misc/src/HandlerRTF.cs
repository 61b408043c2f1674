/*
 * Supplies RTF fragments: a right-aligned header showing the current and total page numbers, a
 * page break, and a helper that splices RTF text into a line ahead of a key.
 */
using System;


namespace Misc
{
    public class HandlerRTF
    {
        public static string GetHeaderWithPageNumbers()
        {
            string sHeader = "{\\header\\pard\\qr Page \\chpgn " +
                " / {\\field{\\*\\fldinst  NUMPAGES }}" +
                "\\par}";

            return sHeader;
        }

        public static string GetPageBreak()
        {
            return @"\page";
        }

        /// <summary>
        /// Inserts sRTF just before the first sKeyBeforeInsert found at or after nOffsetChar;
        /// returns false and leaves sLine unchanged when the line is no longer than the offset or
        /// the key is absent.
        /// </summary>
        public static bool InsertRtf(ref string sLine, string sRTF, string sKeyBeforeInsert, int nOffsetChar)
        {
            bool bRes = false;
            if (sLine.Length > nOffsetChar)
            {
                int nIndex = sLine.IndexOf(sKeyBeforeInsert, nOffsetChar);
                if (nIndex >= nOffsetChar)
                {
                    sLine = sLine.Insert(nIndex, sRTF);
                    bRes = true;
                }
            }

            return bRes;
        }
    }
}
