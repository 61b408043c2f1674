/*
 * Checks two Misc helpers with xUnit facts. WriteEncoded produces the byte format that
 * Misc.Misc.Read decodes. ReadsAnEncodedDocument round-trips XML with a non-ASCII character
 * through a temp file, which is deleted only once the asserts pass. RtfHelpers fixes HandlerRTF's
 * exact RTF strings and insertion behavior.
 */
using System.IO;
using Misc;
using Xunit;

namespace Tests
{
    public class MiscTests
    {
        // Writes a file in Misc's format: each character as two bytes, high first, XORed with the
        // key 1,2,3,4 in turn.
        static void WriteEncoded(string sFile, string sXml)
        {
            var arKey = new byte[] { 1, 2, 3, 4 };
            var arBytes = new byte[sXml.Length * 2];
            for (int i = 0; i < sXml.Length; i++)
            {
                // The key index counts byte positions, not characters, so each character uses two
                // key bytes; e.g. '<' (0x003C) at i = 0 becomes 0x01, 0x3E.
                arBytes[2 * i] = (byte)((sXml[i] >> 8) ^ arKey[(2 * i) % 4]);
                arBytes[2 * i + 1] = (byte)((sXml[i] & 255) ^ arKey[(2 * i + 1) % 4]);
            }
            File.WriteAllBytes(sFile, arBytes);
        }

        [Fact]
        public void ReadsAnEncodedDocument()
        {
            string sFile = Path.GetTempFileName();
            WriteEncoded(sFile, "<Root><Par Name=\"Débit\" Value=\"12\" /></Root>");
            var doc = Misc.Misc.Read(sFile);
            Assert.Equal("Débit", doc.DocumentElement.FirstChild.Attributes["Name"].Value);
            Assert.Equal("12", doc.DocumentElement.FirstChild.Attributes["Value"].Value);
            File.Delete(sFile);
        }

        [Fact]
        public void RtfHelpers()
        {
            Assert.Equal("{\\header\\pard\\qr Page \\chpgn  / {\\field{\\*\\fldinst  NUMPAGES }}\\par}", HandlerRTF.GetHeaderWithPageNumbers());
            Assert.Equal("\\page", HandlerRTF.GetPageBreak());
            string sLine = "{\\rtf1 a\\par b\\par}";
            Assert.True(HandlerRTF.InsertRtf(ref sLine, "\\page", "\\par", 10));
            // The text lands before the last \par, so the earlier one is untouched.
            Assert.Equal("{\\rtf1 a\\par b\\page\\par}", sLine);
            // Both false cases run on the already modified line: an absent marker fails, and so
            // does the argument 100.
            Assert.False(HandlerRTF.InsertRtf(ref sLine, "X", "\\none", 0));
            Assert.False(HandlerRTF.InsertRtf(ref sLine, "X", "\\par", 100));
        }
    }
}
