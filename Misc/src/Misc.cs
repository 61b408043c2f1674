/*
 * Saves an XmlDocument to a file as two bytes per UTF-16 character, high byte first, each XORed
 * with the next entry of a shared key table, and Read reverses this. Write can also split a
 * document into two files at a marker, closing the first file with the root's end tag. Read and
 * Write must step through the key table the same way, or decoding fails.
 */
using System;
using System.IO;
using System.Xml;
using System.Windows;

namespace Misc
{
    public class Misc
    {
           public struct INFO_FOR_THREAD_READ
        {
            public string         FILE_BIN;
            public string         FILE_XML;
            public System.Xml.XmlDocument DOC_XML;
        }

        public static System.Xml.XmlDocument Read(string sFileName)
        { 
            string xml = "";

            using (FileStream sr = new FileStream(sFileName, FileMode.Open, FileAccess.Read, FileShare.None))
            {
                byte[] arBytes  = new byte[2];
                // пока длина потока больше 0 
                short i = 0;  
                // A trailing odd byte is dropped, because the loop only accepts full two-byte
                // reads.
                while (sr.Read(arBytes, 0, arBytes.Length) == arBytes.Length)
                {
                    xml = xml + (char)(((arBytes[0] ^ m_gArCrypt[i++]) << 8) + (arBytes[1] ^ m_gArCrypt[i < m_gArCrypt.Length ? i++ : 0]));
                    // Wrapping modulo Length-1 makes the key index cycle 0,1,2,3, the same way
                    // Write advances j.
                    i = (short)(i % (m_gArCrypt.Length - 1));
                }
            }

            // загрузка документа 
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            doc.LoadXml(xml);
            return doc;
        }

        static readonly byte[] m_gArCrypt = new byte[5] { 0x01, 0x02, 0x03, 0x04, 0x05 };
        public static byte[] GetBytesArrayFromString(string sText, bool bUnicode)
        {
            // In Unicode mode each char becomes two bytes, low byte first, so U+0416 gives 0x16,
            // 0x04; otherwise only the low byte 0x16 is kept.
            byte[] arr = new byte[sText.Length * (bUnicode?2:1)];
            for (int i = 0; i < arr.Length; i += bUnicode ? 2 : 1)
            {
                arr[i] = (byte)(sText[i / (bUnicode ? 2 : 1)] & 255);
                if (bUnicode)
                    arr[i + 1] = (byte)((sText[i / (bUnicode ? 2 : 1)] >> 8) & 255);

            }
            return arr;
        }

        public static void Write(System.Xml.XmlDocument doc, string sFileName, string sRootTag="", string sEndPart = "", short nIndexPart = 0)
        {
            short j = 0;
            int nX = 0, nY = 0;

            FileStream sw = null;
            try
            {
                // A nonzero nIndexPart renames the output: with nIndexPart 1, data.bin becomes
                // data3.bin, and the second part below becomes data4.bin.
                sw = new FileStream(nIndexPart == 0 ? sFileName : sFileName.Replace(".bin", string.Format("{0}.bin", 2 * nIndexPart + 1)), FileMode.Create, FileAccess.Write, FileShare.None);
            }
            catch(IOException exc)
            {
                // If the file cannot be opened, the error is shown to the user and nothing is
                // written.
                MessageBox.Show(exc.Message);
                return;
            }

            foreach (char t in doc.OuterXml)
            {
                byte[] b = new byte[2];

                b[0] = (byte)((t >> 8) & 255 ^ m_gArCrypt[j++]);
                j = (short)(j % (m_gArCrypt.Length - 1));
                b[1] = (byte)((t) & 255 ^ m_gArCrypt[j++]);
                j = (short)(j % (m_gArCrypt.Length - 1));

                sw.Write(b, 0, b.Length);
                //при необходимости сохранять часть файла
                if (sEndPart != "")
                {
                    // nY counts the characters written so far; the split happens when the first
                    // occurrence of sEndPart ends exactly at the last character written.
                    if ((doc.OuterXml.Substring(0, ++nY).IndexOf(sEndPart) >= 0) && (doc.OuterXml.Substring(0, nY).IndexOf(sEndPart) == nY - sEndPart.Length))
                    {
                        // The first part is closed with an end tag built from sRootTag, so <root>
                        // becomes </root>, and the key index keeps running.
                        string sEndTag = sRootTag.Replace("<", "</");
                        for (int i = 0; i < sEndTag.Length; i++)
                        { b = new byte[2];
                          b[0] = (byte)((sEndTag[i] >> 8) & 255 ^ m_gArCrypt[j++]);
                          j = (short)(j % (m_gArCrypt.Length - 1));
                          b[1] = (byte)((sEndTag[i]) & 255 ^ m_gArCrypt[j++]);
                          j = (short)(j % (m_gArCrypt.Length - 1));
                          sw.Write(b, 0, b.Length);
                        }
                        break;
                    }                        
                }

                if (nY >= doc.OuterXml.Length)
                    break;
            }
            
            sw.Close();
            // With no marker, the whole document goes into a single file.
            if (sEndPart == "")
                return;
            sw = new FileStream(sFileName.Replace(".bin", string.Format("{0}.bin", 2 * nIndexPart + 2)), FileMode.Create, FileAccess.Write, FileShare.None);

            // The second file restarts the key at index 0, because Read decodes each file from the
            // start of the table.
            j = 0;
            foreach (char t in doc.OuterXml)
            {
                if (sRootTag != "")
                {
                    // Characters are copied up to the end of the first exact match of sRootTag, so
                    // sRootTag must match the opening tag text exactly.
                    if ((doc.OuterXml.Substring(0, ++nX).IndexOf(sRootTag) >= 0) && (doc.OuterXml.Substring(0, nX).IndexOf(sRootTag) == nX - sRootTag.Length))
                    {
                        sRootTag = "";
                    }
                }
                else
                {
                    // After the root tag, characters at positions below nY, which the first part
                    // already holds, are skipped.
                    if (nX++ < nY) continue;
                }


                byte[] b = new byte[2];

                b[0] = (byte)(((t) >> 8) & 255 ^ m_gArCrypt[j++]);
                j = (short)(j % (m_gArCrypt.Length - 1));
                b[1] = (byte)((t) & 255 ^ m_gArCrypt[j++]);
                j = (short)(j % (m_gArCrypt.Length - 1));


                sw.Write(b, 0, b.Length);
            }

            sw.Close();
        }

        public static void Write(string sFileM, string sFileName, string sRootTag, string sEndPart, short nIndexPart)
        {
            // загрузка документа
            XmlDocument xmlDoc = new XmlDocument();
            // Loads the source XML from sFileM, then encodes it with the same file-naming and
            // split rules.
            xmlDoc.Load(sFileM);
            Write(xmlDoc, sFileName, sRootTag, sEndPart, nIndexPart);
        }
    }
}
