/*
 * Checks DataLog's static list of registers loaded from a DataLogging XML section: which entries
 * it keeps, how it reads their values from a DataTAC in batches, and how SaveData writes them to a
 * CSV file. Each test gets its own DataTAC, handed over through dataFunction.DATA_TAC, and a new
 * temporary file name. The batched read keeps its place between calls, so the constructor restarts
 * it. That restart, and the shared static list, rely on the tests not running in parallel.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using DataTACLib;
using IxteTix;
using TAClog;
using Xunit;

namespace Tests
{
    public class DataLogTests
    {
        readonly DataTAC m_board = new DataTAC();
        readonly string m_sFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");

        public DataLogTests()
        {
            // DataLog reads through this static board. Restarting clears the count and the
            // completed flag left by an earlier test.
            dataFunction.DATA_TAC = m_board;
            DataLog.ReadDataToSaveRestart();
        }

        /// <summary>
        /// Wraps the entries in a Root with an empty Config and a DataLogging section, and fails
        /// the test if loading reports false.
        /// </summary>
        static void Load(string sEntries)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<Root><Config/><DataLogging>" + sEntries + "</DataLogging></Root>");
            Assert.True(DataLog.LoadDataLogFromDoc(doc));
        }

        /// <summary>
        /// SaveData gives an empty string on success. The file's first line is skipped, so the
        /// result holds one "register;value" line per entry, in list order.
        /// </summary>
        string[] Save(DataTAC dataTAC, string sVersion = "2.1.7")
        {
            Assert.Equal("", DataLog.SaveData(dataTAC, m_sFile, sVersion));
            return File.ReadAllLines(m_sFile).Skip(1).ToArray();
        }

        [Fact]
        public void LoadsTheListWhereOnlyOneTurnsAFlagOn()
        {
            // The third entry shows that only the text "1" turns a flag on: Log='true' and
            // Write='01' stay false. Length, DelayNextWrite and Condition are taken as written,
            // and the Comment element is not counted, leaving three entries.
            Load("<Register Num='40020' Save='1'/><Register Num='40155' Log='1' Write='1'/><Register Num='40101' Length='2' Save='1' Log='true' Write='01' DelayNextWrite='80' Condition='#40020=1'/><Comment/>");
            Assert.Equal(3, DataLog.GetListDataLogSize());
            DataLog entry = DataLog.ListDataLog[2];
            Assert.Equal(new object[] { (ushort)40101, (ushort)2, true, false, false, 80, "#40020=1" },
                new object[] { entry.REGISTER, entry.LENGTH, entry.SAVE, entry.LOG, entry.WRITE, entry.DELAY_NEXT_WRITE, entry.CONDITION });
            Assert.True(DataLog.ListDataLog[1].LOG && DataLog.ListDataLog[1].WRITE && !DataLog.ListDataLog[1].SAVE);
        }

        [Fact]
        public void ReadsTheLoggedRegistersOverCallsOf100Entries()
        {
            // There are 150 entries, 41000 to 41149, all with Save on except the last. Register
            // 41000 + i is given i + 1, so 41148 holds 149.
            Load(string.Concat(Enumerable.Range(0, 150).Select(i => string.Format("<Register Num='{0}' Save='{1}'/>", 41000 + i, i == 149 ? 0 : 1))));
            for (int i = 0; i < 150; i++)
            {
                m_board.SetSimValue((ushort)(41000 + i), i + 1, false);
            }
            // One call reads at most 100 entries, so the first call leaves the read incomplete at
            // 100 and the second covers the other 50.
            DataLog.ReadDataToSaveIterativelly(m_board);
            Assert.False(DataLog.ReadDataToSaveCompleted());
            Assert.Equal(100, DataLog.GetReadDataToSaveCount());
            DataLog.ReadDataToSaveIterativelly(m_board);
            Assert.True(DataLog.ReadDataToSaveCompleted());
            // Restarting clears the cursor, but the values already read stay cached, and
            // Save(null) writes those below.
            DataLog.ReadDataToSaveRestart();
            Assert.False(DataLog.ReadDataToSaveCompleted());
            Assert.Equal(0, DataLog.GetReadDataToSaveCount());
            string[] arLines = Save(null);
            Assert.Equal("41000;1", arLines[0]);
            Assert.Equal("41148;149", arLines[148]);
            // 41149 has Save='0', so its line carries 0 rather than the 150 set on the board.
            Assert.Equal("41149;0", arLines[149]);
        }

        [Fact]
        public void SavesVersionPartsAndBoardValuesWhileNoBoardTakesTheCachedValues()
        {
            Load("<Register Num='1' Save='1'/><Register Num='3' Save='1'/><Register Num='4' Save='1'/><Register Num='40155' Log='1'/><Register Num='40101' Length='2' Save='1'/><Register Save='1'/>");
            m_board.SetSimValue(40155, 215, false);
            m_board.SetSimValue(40101, 70000, true);
            // This read caches 215 for 40155. The board then moves to 216, so a save from the
            // board and a save from the cache give different lines.
            DataLog.ReadDataToSaveIterativelly(m_board);
            m_board.SetSimValue(40155, 216, false);
            Assert.Equal(new[] { "1;2", "3;7", "4;0", "40155;216", "40101;70000", "0;0" }, Save(m_board)); // no Num: register 0
            // Without a board SaveData falls back on the cached 215. UpdateDataToSaveIterativelly
            // refreshes the cache from the board, so the next cached save shows 216.
            Assert.Equal("40155;215", Save(null)[3]);
            DataLog.UpdateDataToSaveIterativelly(m_board);
            Assert.Equal("40155;216", Save(null)[3]);
            File.Delete(m_sFile);
            // The deleted CSV's name is used as a folder here, so the path cannot be written and
            // SaveData returns a non-empty string.
            Assert.NotEqual("", DataLog.SaveData(m_board, Path.Combine(m_sFile, "none", "DataLog.csv"), "2.1.7"));
        }
    }
}
