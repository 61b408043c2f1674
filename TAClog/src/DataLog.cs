/*
 * Keeps one shared, static list of register entries loaded from the attributes of the child
 * elements of XML "DataLogging" elements, and writes them to a text file of "register;value"
 * lines. Values come from a live DataTAC when one is passed, otherwise from a static cache. The
 * cache is filled either in slices of 100 entries per call by ReadDataToSaveIterativelly, which
 * walks a wrapping cursor and sets a completion flag, or all at once by
 * UpdateDataToSaveIterativelly. ReadDataToSaveRestart resets the cursor and flag, so a caller can
 * poll ReadDataToSaveCompleted before saving from the cache.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using DataTACLib;

namespace TAClog
{
    public class DataLog
    {
        /// <summary>
        /// The shared entry list, also exposed through ListDataLog; every static method reads this
        /// same list.
        /// </summary>
        static List<DataLog> m_listDataLog = new List<DataLog>();
        /// <summary>
        /// Cursor of the next entry ReadDataToSaveIterativelly reads; it wraps to 0 after the last
        /// entry.
        /// </summary>
        static int m_nReadDataToSaveIterativellyIndex = 0;
        /// <summary>
        /// Last value read for each register. Entries that share a register share one slot, so the
        /// later read wins.
        /// </summary>
        static Dictionary<ushort, int> m_mapReadDataToSave = new Dictionary<ushort, int>();
        /// <summary>
        /// Set once the cursor has wrapped back to 0, and cleared only by ReadDataToSaveRestart.
        /// </summary>
        static bool m_bReadCompleted = false;

        /// <summary>
        /// Filled from the Num attribute. Values 4 and below are never read from the controller;
        /// SaveData writes parts of the version string for them instead.
        /// </summary>
        public ushort REGISTER
        {
            get;
            set;
        }

        /// <summary>
        /// Filled from the Length attribute. Only the test LENGTH == 2 is passed on to
        /// GetRegisterValue, so any other length, including the default 1, passes false.
        /// </summary>
        public ushort LENGTH
        {
            get;
            set;
        }

        public bool SAVE
        {
            get;
            set;
        }

        public bool WRITE
        {
            get;
            set;
        }

        public bool LOG
        {
            get;
            set;
        }

        public int DELAY_NEXT_WRITE
        {
            get;
            set;
        }

        public string CONDITION
        {
            get;
            set;
        }

        public DataLog()
        {
            //Init the register
            REGISTER = 0;
            
            //Init the length
            LENGTH = 1;

            //Init the SAVE bit;
            SAVE = false;

            //Init the write bit
            WRITE = false;

            //Init the log bit
            LOG = false;

            //Init the delay between write
            DELAY_NEXT_WRITE = 50;

            //Default condition
            CONDITION = "";
        }

		/// <summary>
        /// This method loads the data defined by the end user in an external Xml file.
        /// The default value of the sKeyDataLogging is "DataLogging".
        /// This method always returns true.
        /// </summary>
        public static bool LoadDataLogFromDoc(XmlDocument docConfig, string sKeyDataLogging= "DataLogging")
        {
            // Every matching element counts, so entries from several DataLogging elements end up
            // in one list, in document order.
            XmlNodeList nodeListDataLogging = docConfig.GetElementsByTagName(sKeyDataLogging);
            XmlNode nodeDataLogging = null;

            // The old entries are dropped before parsing, so a Num or Length that Convert rejects,
            // such as "70000" or "abc", throws out of here and leaves only the entries parsed so
            // far.
            ListDataLog.Clear();

            for(short i= 0; i < nodeListDataLogging.Count; i++)
            {
                nodeDataLogging = nodeListDataLogging.Item(i);
                for (short j= 0; nodeDataLogging != null && j < nodeDataLogging.ChildNodes.Count; j++)
                {
                    XmlNode nodeParameters = nodeDataLogging.ChildNodes.Item(j);
                    // Child nodes without attributes, such as text or comments, are skipped, and
                    // so add no entry.
                    if (nodeParameters != null && nodeParameters.Attributes != null && nodeParameters.Attributes.Count > 0)
                    {
                        //Create a new parameter to save the current data
                        DataLog dataLog = new DataLog();
                        for (short k= 0; nodeParameters != null && k < nodeParameters.Attributes.Count; k++)
                        {
                            // Names are compared case-sensitively and unknown attributes are
                            // ignored, leaving the defaults set in the constructor.
                            if (nodeParameters.Attributes[k].Name == "Num")
                            {
                                dataLog.REGISTER = Convert.ToUInt16(nodeParameters.Attributes[k].Value);
                            }
                            else if (nodeParameters.Attributes[k].Name == "Length")
                            {
                                dataLog.LENGTH = Convert.ToUInt16(nodeParameters.Attributes[k].Value);
                            }
                            else if (nodeParameters.Attributes[k].Name == "Save")
                            {
                                // Only the exact text "1" turns a flag on; "true" or "yes" leave
                                // it false.
                                dataLog.SAVE = nodeParameters.Attributes[k].Value == "1";
                            }
                            else if (nodeParameters.Attributes[k].Name == "Log")
                            {
                                dataLog.LOG = nodeParameters.Attributes[k].Value == "1";
                            }
                            else if (nodeParameters.Attributes[k].Name == "Write")
                            {
                                dataLog.WRITE = nodeParameters.Attributes[k].Value == "1";
                            }
                            else if (nodeParameters.Attributes[k].Name == "DelayNextWrite")
                            {
                                dataLog.DELAY_NEXT_WRITE = Convert.ToInt32(nodeParameters.Attributes[k].Value);
                            }
                            else if (nodeParameters.Attributes[k].Name == "Condition")
                            {
                                dataLog.CONDITION = nodeParameters.Attributes[k].Value;
                            }
                        }

                        ListDataLog.Add(dataLog);
                    }
                }
            }

            return true;
        }

        public static string SaveData(DataTAC dataTAC, string sFile, string sVersionApp)
        {
            StreamWriter streamWriter = null;
            try
            {
                // File.CreateText overwrites any existing file. Success returns an empty string,
                // and any exception returns its message instead of being thrown.
                streamWriter = File.CreateText(sFile);

                try
                {
                    // Day, month, year, hour, minute and second are written without zero padding.
                    streamWriter.WriteLine("{0}.{1}.{2} {3}:{4}:{5}", DateTime.Now.Day, DateTime.Now.Month, DateTime.Now.Year, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                }
                catch(IOException)
                {
                }

                // Every entry is written, whatever its SAVE and LOG flags.
                foreach (DataLog dataLog in m_listDataLog)
                {
                    // Registers 4 and below take their value from the parts of sVersionApp, not
                    // from the controller. For "2.1.7", register 1 gives 2, register 3 gives 7,
                    // and register 4 gives "0" because the string has only three parts. Register 0,
                    // also the register of an entry without Num, has no part and gives "0" too.
                    if (dataLog.REGISTER <= 4)
                    {
                        string[] sVersionSplit = sVersionApp.Split('.');
                        streamWriter.WriteLine("{0};{1}", dataLog.REGISTER, dataLog.REGISTER > 0 && dataLog.REGISTER - 1 < sVersionSplit.Length ? sVersionSplit[dataLog.REGISTER - 1] : "0");
                    }
                    else
                    {
                        int nValue = 0;

                        if (dataTAC != null)
                        {
                            dataTAC.GetRegisterValue(ref nValue, dataLog.REGISTER, dataLog.LENGTH == 2, 3);
                        }
                        else
                        {
                            // Without a controller a register that was never cached writes 0.
                            if (m_mapReadDataToSave.ContainsKey(dataLog.REGISTER))
                            {
                                nValue = m_mapReadDataToSave[dataLog.REGISTER];
                            }
                        }

                        streamWriter.WriteLine("{0};{1}", dataLog.REGISTER, nValue);
                    }
                }

                streamWriter.Close();
            }
            catch (Exception e)
            {
                if (streamWriter != null)
                {
                    streamWriter.Close();
                }
                return e.Message;
            }

            return "";
        }

		public static void ReadDataToSaveIterativelly(DataTAC dataTAC)
        {
            //No data to read
            if (ListDataLog.Count == 0)
                return;

            // Each call makes exactly 100 steps of the cursor, wrapping as needed. With 30
            // entries, one call visits every entry three times plus ten more and leaves the cursor
            // at 10. With 250 entries the calls leave it at 100 and 200, and the third call wraps
            // and sets the completed flag.
            for (short i= 0;i < 100; i++)
            {
                bool bReadError = false;
                int nValue = 0;

                DataLog dataLog = ListDataLog[m_nReadDataToSaveIterativellyIndex];
                // Entries without SAVE or LOG, and registers 4 and below, are not read, yet
                // bReadError stays false and 0 is stored for their register.
                if(dataLog.SAVE || dataLog.LOG)
                {
                    if (dataLog.REGISTER > 4)
                    {
                        bReadError = !dataTAC.GetRegisterValue(ref nValue, dataLog.REGISTER, dataLog.LENGTH == 2, 3);
                    }
                }

                if (!bReadError)
                {
                    if (!m_mapReadDataToSave.ContainsKey(dataLog.REGISTER))
                    {
                        m_mapReadDataToSave.Add(dataLog.REGISTER, nValue);
                    }

                    m_mapReadDataToSave[dataLog.REGISTER] = nValue;
                }

                //Increment the index
                m_nReadDataToSaveIterativellyIndex = m_nReadDataToSaveIterativellyIndex < (ListDataLog.Count -1) ? (m_nReadDataToSaveIterativellyIndex + 1) : 0;

                //Update the read completed variable
                m_bReadCompleted |= m_nReadDataToSaveIterativellyIndex == 0;
            }

            if(m_bReadCompleted)
            {
                m_bReadCompleted = true;
            }
        }

        public static void UpdateDataToSaveIterativelly(DataTAC dataTAC)
        {
            int nValue = 0;

            for (short i = 0; i < ListDataLog.Count; i++)
            {
                DataLog dataLog = ListDataLog[i];
                if (dataLog.SAVE || dataLog.LOG)
                {
                    // nValue is shared across the loop, but each read first sets it to 0, so a
                    // failed read leaves 0 or this register's low word in it. That value is not
                    // stored, because the store runs only on success.
                    if (dataLog.REGISTER > 4 && dataTAC.GetRegisterValue(ref nValue, dataLog.REGISTER, dataLog.LENGTH == 2, 3))
                    {
                        if (!m_mapReadDataToSave.ContainsKey(dataLog.REGISTER))
                        {
                            m_mapReadDataToSave.Add(dataLog.REGISTER, nValue);
                        }

                        m_mapReadDataToSave[dataLog.REGISTER] = nValue;
                    }
                }
            }
        }

        /// <summary>
        /// Resets only the cursor and flag; cached values stay until they are overwritten.
        /// </summary>
        public static void ReadDataToSaveRestart()
        {
            m_bReadCompleted = false;
            m_nReadDataToSaveIterativellyIndex = 0;
        }

        public static bool ReadDataToSaveCompleted()
        {
            return m_bReadCompleted;
        }
        public static List<DataLog> ListDataLog
        {
            get
            {
                return m_listDataLog;
            }

            // Setting a new list keeps the current cursor and cache.
            set
            {
                m_listDataLog = value;
            }
        }

        public static int GetListDataLogSize()
        {
            return ListDataLog.Count;
        }

        /// <summary>
        /// Returns the cursor position, which is the index of the next entry to read.
        /// </summary>
        public static int GetReadDataToSaveCount()
        {
            return m_nReadDataToSaveIterativellyIndex;
        }
    }
}
