/*
 * Holds a device's firmware, bootloader and hardware versions, its serial number as four 16-bit
 * words, and the paths of update files. It converts serial numbers between hexadecimal digit
 * strings and register words, storing the digits in reverse order and padded with zeros. It turns
 * dotted version strings into integers for comparison and finds a hardware version in a
 * tab-separated serial list. CheckOldVH reads VH and VH_MIN, so both must be set first.
 * GetSerialNumberFromRegistersCB reads the words that BuildNumberSN_CB writes.
 */
using System;
using System.IO;
using System.Collections.Generic;
namespace ZalleTo
{
    public class ZalleTo
    {
        #region Classe zalleTo
        #region Variables

        /// <summary>
        /// Every numeric field starts at -1, so a value never read from the device shows as
        /// "-1.-1.-1.-1" in GetCurrentVS.
        /// </summary>
        private short m_nVerMaj = -1;        //!< Version majeure du firmware
        private short m_nVerMin = -1;        //!< Version mineure du firmware
        private short m_nVerRev = -1;        //!< Revision du firmware
        private short m_nVerBuild = -1;      //!< Build du firmware
        private short m_nBootMaj = -1;       //!< Version majeure du firmware bootloader (BootLoader_Tiny)
        private short m_nBootMin = -1;       //!< Version mineure du firmware bootloader (BootLoader_Tiny)
        private short m_nBootRev = -1;       //!< Revision du firmware bootloader (BootLoader_Tiny)
        private short m_nSN1 = -1;       //!< premier mot du SN
        private short m_nSN2 = -1;       //!< deuxieme mot du SN
        private short m_nSN3 = -1;		//!< Troisieme mot du SN
        private short m_nSN4 = -1;		//!< Quatrieme mot du SN
        private short m_nVH_CB = -1;     //!< Version materiel du CB

        string m_sFileApp = "";          //!< chemin du fichier de programme De l'application
        string m_sFileEeprom = "";          //!< chemin du fichier de programme de l'eeprom
        string m_sFileAppName = "";          //!< nom du fichier de programme de l'application
        string m_sFileEepromName = "";          //!< nom du fichier de programme de l'eeprom
        string m_sLastVersion = "";      //!< VS de la derniere version
        string m_sVHMin = "";           //!< VH minimum supporté
        string m_sVH = "";               //!< Version Materiel


        /// <summary>
        /// Setting this also rewrites VH, which keeps the two in step; setting VH directly does not
        /// change this field.
        /// </summary>
        public short VH_CB
        {
            get { return m_nVH_CB; }
            set
            {
                m_nVH_CB = value;
                // Tens become the major part and units the minor, so 23 gives "2.3" and 105 gives
                // "10.5"; any negative value gives "0.0".
                VH = m_nVH_CB >= 0 ? (m_nVH_CB / 10).ToString() + "." + (m_nVH_CB % 10).ToString() : "0.0";
            }
        }
        public short VER_MAJ { get { return m_nVerMaj; } set { m_nVerMaj = value; } }
        public short VER_MIN { get { return m_nVerMin; } set { m_nVerMin = value; } }
        public short VER_REV { get { return m_nVerRev; } set { m_nVerRev = value; } }
        public short VER_BUILD { get { return m_nVerBuild; } set { m_nVerBuild = value; } }
        public short BOOT_MAJ { get { return m_nBootMaj; } set { m_nBootMaj = value; } }
        public short BOOT_MIN { get { return m_nBootMin; } set { m_nBootMin = value; } }
        public short BOOT_REV { get { return m_nBootRev; } set { m_nBootRev = value; } }
        public short SN1 { get { return m_nSN1; } set { m_nSN1 = value; } }
        public short SN2 { get { return m_nSN2; } set { m_nSN2 = value; } }
        public short SN3 { get { return m_nSN3; } set { m_nSN3 = value; } }
        public short SN4 { get { return m_nSN4; } set { m_nSN4 = value; } }
        public string FILE_APP { get { return m_sFileApp; } set { m_sFileApp = value; } }
        public string FILE_EEPROM { get { return m_sFileEeprom; } set { m_sFileEeprom = value; } }
        public string FILE_APP_NAME { get { return m_sFileAppName; } set { m_sFileAppName = value; } }
        public string FILE_EEPROM_NAME { get { return m_sFileEepromName; } set { m_sFileEepromName = value; } }
        public string LAST_VERSION { get { return m_sLastVersion; } set { m_sLastVersion = value; } }
        public string VH_MIN { get { return m_sVHMin; } set { m_sVHMin = value; } }
        public string VH { get { return m_sVH; } set { m_sVH = value; } }
        #endregion

        #region Methodes
        public ZalleTo()
        {
        }
        /// <summary>
        /// Weights each part by 1000, so "2.3" gives 2003 and "1.2.3" gives 1002003; only values of
        /// equal part count compare correctly.
        /// </summary>
        public int GetNumVH(string sVH)
        {
            var arVH = sVH.Split('.');
            if (arVH.Length == 2 || arVH.Length == 3)
            {
                // Convert.ToInt32 throws FormatException on a non-numeric part.
                var n1 = Convert.ToInt32(arVH[0]);
                var n2 = Convert.ToInt32(arVH[1]);
                if (arVH.Length == 2)
                {
                    return n1 * 1000 + n2;
                }
                else
                {
                    var n3 = Convert.ToInt32(arVH[2]);
                    return n1 * 1000000 + n2 * 1000 + n3;
                }
            }
            // Any other part count, including a string with no dot, gives 0.
            return 0;
        }
        static public int GetNumVS(string sVS, List<short> arVmax = null)
        {
            var arVS = sVS.Split('.');
            if (arVmax == null)
            {
                arVmax = new List<short>();
                arVmax.Add(100);		//!< VER_MAJ
                arVmax.Add(100);		//!< VER_MIN
                arVmax.Add(100);		//!< VER_REV
                arVmax.Add(1000);		//!< VER_BUILD
            }
            // A string whose part count differs from the number of limits (four by default) scores
            // 0.
            if (arVS.Length != arVmax.Count)
            {
                return 0;
            }
            var sum = 0;
            for (short i = (short)(arVS.Length - 1); i >= 0; i--)
            {
                var n = Convert.ToInt32(arVS[i]);
                for (short j = (short)(arVS.Length - 1); j > i; j--)
                {
                    n *= arVmax[j];
                }
                sum += n;
            }
            return sum;
        }
        /// <summary>
        /// Uses weights 10000 and 100, so boot 1.2.3 gives 10203.
        /// </summary>
        public int GetNumVerBoot()
        {
            return m_nBootMaj * 10000 + m_nBootMin * 100 + m_nBootRev;
        }
        /// <summary>
        /// Uses weights 100000 and 1000 and leaves out the build, so 1.2.3 gives 102003; this scale
        /// is unrelated to GetNumVS.
        /// </summary>
        public int GetCurrentNumVSNoBuild()
        {
            return m_nVerMaj * 100000 + m_nVerMin * 1000 + m_nVerRev;
        }
        /// <summary>
        /// Reads a tab-separated file whose first line is the header; on an empty file ReadLine
        /// returns null and the Split throws. Returns the hardware cell of the row whose serial
        /// cell equals sSN. If lines only contain sSN as a substring, it returns "1.0". If none
        /// contain it, or a needed column is missing, it returns "999.999". When nQDigit is 3 each
        /// fallback gets a third part.
        /// </summary>
        public string LookForVH(string sFileSN, string sSN, short nQDigit = 2)
        {
            using (var readerSN = new StreamReader(sFileSN))
            {
                var sLineSN = "";
                string sVH = "";
                var sHeader = readerSN.ReadLine().Split('\t');
                short nSNIndex = -1, nVhIndex = -1;
                // The loop stops once both columns are found, so the first matching header name
                // for each wins.
                for (short i = 0; i < sHeader.Length && (nSNIndex < 0 || nVhIndex < 0); i++)
                {
                    if (sHeader[i] == "sn_edna_format")
                    {
                        nSNIndex = i;
                    }
                    else if (sHeader[i] == "HW_version" || sHeader[i] == "HWVersion1")
                    {
                        nVhIndex = i;
                    }
                }
                // If either column is missing, or both share one index, no rows are read and the
                // result falls through to the "999.999" default.
                while (nSNIndex >= 0 && nVhIndex >= 0 && nSNIndex != nVhIndex && (sLineSN = readerSN.ReadLine()) != null)
                {
                    if (sLineSN.Contains(sSN))
                    {
                        var arColumns = sLineSN.Split('\t');
                        // The Contains test is only a quick filter; the trimmed serial cell must
                        // equal sSN exactly, so "123" does not match a row for "1234".
                        if (nSNIndex < arColumns.Length && arColumns[nSNIndex].Trim() == sSN && nVhIndex < arColumns.Length)
                        {
                            // The hardware cell is taken untrimmed. An empty cell leaves sVH
                            // empty, so the method still returns the "999.999" default.
                            sVH = arColumns[nVhIndex];
                            break;
                        }
                        if (sVH.Length == 0)
                        {
                            // The "1.0" fallback is kept while scanning continues, so a later
                            // exact row still replaces it.
                            sVH = "1.0" + (nQDigit == 3 ? ".0" : "");
                        }

                    }
                }
                if (sVH.Length == 0)
                {
                    sVH = "999.999" + (nQDigit == 3 ? ".999" : "");
                }
                return sVH;
            }
        }
        /// <summary>
        /// Fills the registers the caller has already sized. The serial is reversed, padded with
        /// '0' to four digits per register, and cut into 4-digit hex chunks. With two registers,
        /// "12345" becomes "54321000", giving 0x5432 and 0x1000. Digits beyond four per register,
        /// at the start of the original serial, are dropped.
        /// </summary>
        public void BuildNumberSN(string sSN, ref List<ushort> arAssociatedRegistersVal)
        {
            var Arr = sSN.ToCharArray();
            Array.Reverse(Arr);
            var sREReverse = new string(Arr);
            while (sREReverse.Length < arAssociatedRegistersVal.Count * 4)
            {
                sREReverse += "0";
            }
            for (short i = 0; i < arAssociatedRegistersVal.Count; i++)
            {
                // A character that is not a hex digit makes int.Parse throw FormatException.
                arAssociatedRegistersVal[i] = (ushort)int.Parse(sREReverse.Substring(i * 4, 4), System.Globalization.NumberStyles.HexNumber);
            }
        }
        /// <summary>
        /// Same layout as BuildNumberSN, fixed at 16 digits across SN1 to SN4, with SN1 holding the
        /// last four digits of the serial reversed.
        /// </summary>
        public void BuildNumberSN_CB(string sSN)
        {
            var Arr = sSN.ToCharArray();
            Array.Reverse(Arr);
            var sREReverse = new string(Arr);
            while (sREReverse.Length < 16)
            {
                sREReverse += "0";
            }

            m_nSN1 = (short)int.Parse(sREReverse.Substring(0, 4), System.Globalization.NumberStyles.HexNumber);
            m_nSN2 = (short)int.Parse(sREReverse.Substring(4, 4), System.Globalization.NumberStyles.HexNumber);
            m_nSN3 = (short)int.Parse(sREReverse.Substring(8, 4), System.Globalization.NumberStyles.HexNumber);
            m_nSN4 = (short)int.Parse(sREReverse.Substring(12, 4), System.Globalization.NumberStyles.HexNumber);
        }

        /// <summary>
        /// Same layout over 8 digits: the low word gets the serial's last four digits reversed, the
        /// high word the four before them.
        /// </summary>
        public static void BuildNumberSN_AHU(string sSN_AHU, ref short nHexaLowSN_AHU_CB, ref short nHexaHighSN_AHU_CB)
        {
            var Arr = sSN_AHU.ToCharArray();
            Array.Reverse(Arr);
            var sREReverse = new string(Arr);
            while (sREReverse.Length < 8)
            {
                sREReverse += "0";
            }

            nHexaLowSN_AHU_CB = (short)int.Parse(sREReverse.Substring(0, 4), System.Globalization.NumberStyles.HexNumber);
            nHexaHighSN_AHU_CB = (short)int.Parse(sREReverse.Substring(4, 4), System.Globalization.NumberStyles.HexNumber);
        }

        /// <summary>
        /// Undoes BuildNumberSN. Each register is written as four hex digits, high byte first, and
        /// the whole string is reversed. Leading zeros, which were padding, are then stripped.
        /// Registers 0x5432 and 0x1000 give "54321000", then "00012345", then "12345". A serial's
        /// own leading zeros cannot be told from padding and are lost. An empty list gives an empty
        /// string.
        /// </summary>
        public string GetSerialNumberFromRegisters(List<ushort> arAssociatedRegistersVal)
        {
            var sNumSerieReverseHexa = "";
            for (short i = 0; i < arAssociatedRegistersVal.Count; i++)
            {
                sNumSerieReverseHexa += string.Format("{0:X2}{1:X2}", arAssociatedRegistersVal[i] >> 8, arAssociatedRegistersVal[i] & 0xFF);
            }
            var Arr = sNumSerieReverseHexa.ToCharArray();
            Array.Reverse(Arr);
            var sREReverse = new string(Arr);
            while (sREReverse.Length > 0 && sREReverse[0] == '0')
            {
                sREReverse = sREReverse.Substring(1);
            }
            // Everything from the first 'F' onward is dropped, unless that 'F' is the first
            // character.
            if (sREReverse.IndexOf('F') > 0)
            {
                sREReverse = sREReverse.Substring(0, sREReverse.IndexOf('F'));
            }
            return sREReverse;
        }
        public string GetSerialNumberFromRegistersCB()
        {
            // Casting to ushort keeps each word's 16 bits, so a negative short still formats as
            // four hex digits.
            var sNumSerieReverseHexa = string.Format("{0:X2}{1:X2}{2:X2}{3:X2}{4:X2}{5:X2}{6:X2}{7:X2}"
                , (ushort)m_nSN1 >> 8, (ushort)m_nSN1 & 0xFF
                , (ushort)m_nSN2 >> 8, (ushort)m_nSN2 & 0xFF
                , (ushort)m_nSN3 >> 8, (ushort)m_nSN3 & 0xFF
                , (ushort)m_nSN4 >> 8, (ushort)m_nSN4 & 0xFF);

            var Arr = sNumSerieReverseHexa.ToCharArray();
            Array.Reverse(Arr);
            var sREReverse = new string(Arr);

            while (sREReverse.Length > 0 && sREReverse[0] == '0')
            {
                sREReverse = sREReverse.Substring(1);
            }
            if (sREReverse.IndexOf('F') > 0)
            {
                sREReverse = sREReverse.Substring(0, sREReverse.IndexOf('F'));
            }
            return sREReverse;
        }

        /// <summary>
        /// Reads the same two words BuildNumberSN_AHU produces, low word first, and decodes them as
        /// GetSerialNumberFromRegisters does.
        /// </summary>
        public string GetSerialNumberFromRegistersAHU(short nValueLowWord, short nValueHighWord)
        {
            var sNumSerieReverseHexa = string.Format("{0:X2}{1:X2}{2:X2}{3:X2}"
                , (ushort)nValueLowWord >> 8, (ushort)nValueLowWord & 0xFF
                , (ushort)nValueHighWord >> 8, (ushort)nValueHighWord & 0xFF);
            var Arr = sNumSerieReverseHexa.ToCharArray();
            Array.Reverse(Arr);
            var sREReverse = new string(Arr);

            while (sREReverse.Length > 0 && sREReverse[0] == '0')
            {
                sREReverse = sREReverse.Substring(1);
            }
            if (sREReverse.IndexOf('F') > 0)
            {
                sREReverse = sREReverse.Substring(0, sREReverse.IndexOf('F'));
            }
            return sREReverse;
        }

        /// <summary>
        /// True when the hardware version is below the minimum supported. Both strings must have
        /// the same part count for their numbers to compare.
        /// </summary>
        public bool CheckOldVH()
        {
            return GetNumVH(m_sVH) < GetNumVH(m_sVHMin);
        }
        /// <summary>
        /// Needs an exact match, so firmware newer than LAST_VERSION also returns false. A
        /// LAST_VERSION without four parts scores 0.
        /// </summary>
        public bool CheckGoodVS()
        {
            return GetNumVS(GetCurrentVS()) == GetNumVS(m_sLastVersion);
        }
        public string GetCurrentVS()
        {
            return m_nVerMaj.ToString() + "." + m_nVerMin + "." + m_nVerRev + "." + m_nVerBuild;
        }
        public int GetBuildVersion()
        {
            return m_nVerBuild;
        }
        #endregion
        #endregion Classe zalleTo
    }
}
