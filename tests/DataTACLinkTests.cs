/*
 * Tests DataTAC's Modbus link end to end against a ControlBoard process on a free loopback port.
 * Without a board, it also checks config parsing and the write queue. Connect loads a generated
 * config, starts the link through Host and pumps until general data is valid. Tests then read and
 * write registers, moving the link on with host.Pump or PumpUntil, since the read and write events
 * are applied to the board there. Slave mode is checked the other way round: a ModbusLib master
 * writes into DataTAC and reads back what DataTAC writes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml;
using DataTACLib;
using ModbusLib;
using Xunit;

namespace Tests
{
    public class DataTACLinkTests
    {
        /// <summary>
        /// Exposes the protected list of registers waiting to be written, so the queue's order and
        /// which repeats it keeps can be checked.
        /// </summary>
        class QueueBoard : DataTAC
        {
            public List<ushort> QUEUED { get { return m_arRegistersToWrite; } }
        }

        static Host Connect(ControlBoardStandIn standIn, DataTAC board = null)
        {
            board = board ?? new DataTAC();
            Assert.True(board.LoadDoc(standIn.WriteConfig()));
            Host host = new Host(board);
            Assert.True(host.Start());
            Assert.True(host.PumpUntil(board.HasValidGeneralDataFromBoardAsynchronous));
            return host;
        }

        [Fact]
        public void IdentifiesTheBoardOverTcp()
        {
            DataTAC board;
            using (ControlBoardStandIn standIn = new ControlBoardStandIn())
            {
                Host host = Connect(standIn);
                board = host.Board;
                Assert.True(board.IsCommunicating());
                Assert.Equal(26007, board.GetControlBoardCID());
                Assert.Equal(DataTAC.TYPE_CB.TAC7, board.GetTypeCB());
                // The version, boot number, serial and hardware version are the ones the board's
                // register file gives.
                Assert.Equal("2.5.1.123", board.m_zalleTo.GetCurrentVS());
                Assert.Equal(10203, board.m_zalleTo.GetNumVerBoot());
                Assert.Equal("2301004567", board.m_zalleTo.GetSerialNumberFromRegistersCB());
                Assert.Equal("2.3", board.m_zalleTo.VH);

                // After ResetCom the board reports no link. One read request, repeated until it
                // answers, brings IsCommunicating back.
                board.ResetCom();
                Assert.False(board.IsCommunicating());
                Assert.True(host.PumpUntil(() => { board.ReadRegistersAsynchronous(40155, 1); return board.IsCommunicating(); }));
                board.EndCom();
                Assert.False(board.IsCommunicating());
            }
            // After EndCom, and once the process is killed at the end of the using block, starting
            // the link again fails.
            Assert.False(board.StartComCB());
        }

        [Fact]
        public void IdentifiesTheBoardAfterQueuedWrites()
        {
            using (ControlBoardStandIn standIn = new ControlBoardStandIn())
            {
                DataTAC board = new DataTAC();
                Assert.True(board.LoadDoc(standIn.WriteConfig()));
                Host host = new Host(board);
                board.UserSpeed(2); // sent, so the two that follow are queued
                board.UserAuto(1);
                board.UserBoost(1);
                Assert.True(host.Start());
                // Right after Start, general data is not yet valid. Identification still completes
                // with two writes waiting in the queue.
                Assert.False(board.HasValidGeneralDataFromBoardAsynchronous());
                Assert.True(host.PumpUntil(board.HasValidGeneralDataFromBoardAsynchronous));
                Assert.Equal(26007, board.GetControlBoardCID());
                Assert.Equal("2.5.1.123", board.m_zalleTo.GetCurrentVS());
                board.EndCom();
            }
        }

        [Fact]
        public void LoadConfigReadsConfigXmlBesideTheAssemblyAndSavesItsRegisters()
        {
            using (ControlBoardStandIn standIn = new ControlBoardStandIn())
            {
                string sConfig = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Config.xml");
                // The config is copied beside the test assembly because LoadConfig takes no path.
                File.Copy(standIn.WriteConfig("<RegistersToSave><R Num=\"40020\" Desc=\"REC\" Type_32=\"1\" /><R Num=\"40155\" Desc=\"T1\" /><R Num=\"40156\" Desc=\"T2\" /></RegistersToSave>"), sConfig, true);
                DataTAC board = new DataTAC();
                board.LoadConfig();
                // The file is deleted at once, so the checks below only pass if the settings were
                // already read into the board.
                File.Delete(sConfig);
                Assert.Equal(standIn.Port.ToString(), board.m_sHostPort);
                Host host = new Host(board);
                Assert.True(host.Start());
                Assert.True(host.PumpUntil(board.HasValidGeneralDataFromBoardAsynchronous));
                string sFile = Path.GetTempFileName();
                // Saving is retried until the file holds its first line plus one line per
                // register, meaning all three values have been read.
                Assert.True(host.PumpUntil(() => board.SaveRegisters(sFile) && File.ReadAllLines(sFile).Length == 4));
                Assert.Equal(new[] { "40020;REC;1", "40155;T1;215", "40156;T2;198" }, File.ReadAllLines(sFile).Skip(1));
                board.EndCom();
            }
        }

        [Fact]
        public void ConfigChoosesTheTransport()
        {
            Func<string, DataTAC> parse = sXml =>
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(sXml);
                DataTAC board = new DataTAC();
                Assert.True(board.ParseConfig(doc));
                return board;
            };
            // The RTU port goes into both the RTU and the SAT port fields.
            DataTAC rtu = parse("<Root><Config ComType=\"RTU\" Port=\"COM3\" Baudrate=\"19200\" Parity=\"EVEN\" StopBits=\"2\" Address=\"5\" /></Root>");
            Assert.Equal(Modbus.ModbusType.RTU, rtu.m_modbus.m_modbusType);
            Assert.Equal(new[] { "COM3", "COM3", "19200", "EVEN", "2", "5" }, new[] { rtu.m_sPortRTU, rtu.m_sPortRTU_SAT, rtu.m_sSpeedRTU, rtu.m_sParityRTU, rtu.m_sStopBits, rtu.m_sModbusAddress });
            Assert.False(rtu.SIM_MODE);
            // With no ComType and no HostPort the link is RTU. A HostPort alone picks TCP/IP, and
            // an explicit ComType of RTU wins over a HostAddress.
            Assert.Equal(Modbus.ModbusType.RTU, parse("<Root><Config Address=\"2\" /></Root>").m_modbus.m_modbusType);
            Assert.Equal(Modbus.ModbusType.TCPIP, parse("<Root><Config HostPort=\"1502\" /></Root>").m_modbus.m_modbusType);
            Assert.Equal(Modbus.ModbusType.RTU, parse("<Root><Config ComType=\"RTU\" HostAddress=\"10.0.0.1\" /></Root>").m_modbus.m_modbusType);
            // Two Config elements give no link: no Modbus object is made, the port stays at 502
            // and simulation mode is on, though ParseConfig still returns true.
            DataTAC two = parse("<Root><Config HostPort=\"1\" /><Config HostPort=\"2\" /></Root>");
            Assert.Null(two.m_modbus);
            Assert.Equal("502", two.m_sHostPort);
            Assert.True(two.SIM_MODE);
            // A missing file makes LoadDoc return false.
            Assert.False(new DataTAC().LoadDoc(Path.Combine(Path.GetTempPath(), "none", "Config.xml")));
        }

        [Fact]
        public void PollsRequestedRegistersAndWritesThroughTheQueue()
        {
            using (ControlBoardStandIn standIn = new ControlBoardStandIn())
            {
                Host host = Connect(standIn);
                DataTAC board = host.Board;
                // Before any temperature register is received, the getters give 0.
                Assert.Equal(0, board.GetT1() + board.GetT2() + board.GetT5());
                short nT1 = 0, nT2 = 0;
                Assert.True(host.PumpUntil(() => board.m_modbus.GetRegisterValueReceived(1, 40155, ref nT1, false, false) && board.m_modbus.GetRegisterValueReceived(1, 40156, ref nT2, false, false)));
                // The raw registers are read in tenths: 215 gives 21.5 and 198 gives 19.8.
                Assert.Equal(new[] { 21.5, 19.8, 8.7 }, new[] { board.GetT1(), board.GetT2(), board.GetT5() });

                List<ushort> arWritten = new List<ushort>();
                board.m_modbus.m_modbusEventHandler.RaiseComWriteDoneEvent += (sender, e) => { lock (arWritten) arWritten.Add(e.Register); };
                board.UserSpeed(2);
                board.UserSpeed(2);
                board.UserSpeed(3);
                short nAuto = 0, nSpeed = 0, nBoost = 0;
                Assert.True(host.PumpUntil(() => board.UserStartFeedback(ref nAuto, ref nSpeed, ref nBoost) && nSpeed == 3));
                lock (arWritten)
                {
                    // Three speed requests give two writes of 40203: the repeated 2 is dropped and
                    // the 3 is sent.
                    Assert.Equal(2, arWritten.Count(nRegister => nRegister == 40203));
                }
                Assert.Empty(host.WriteFailed);
                board.EndCom();
            }
        }

        [Fact]
        public void WriteQueueDropsOnlyASecondOne()
        {
            QueueBoard board = new QueueBoard();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml("<Root><Config ComType=\"TCP/IP\" HostAddress=\"127.0.0.1\" HostPort=\"1\" /></Root>");
            board.ParseConfig(doc);
            board.m_modbus.ReadReg(1, 40001, 1, 3); // the link is busy: writes stay queued
            board.UserSpeed(1);
            board.UserSpeed(1);
            board.UserSpeed(2);
            board.UserAuto(5);
            board.UserAuto(6);
            board.SetKitCA(true);
            // Speeds 1, 1, 2 leave two entries for 40203, so one repeat of 1 is dropped. The two
            // different auto values both stay, and SetKitCA queues two registers. The queue holds
            // register numbers only.
            Assert.Equal(new List<ushort> { 40203, 40203, 40202, 40202, 40607, 40608 }, board.QUEUED);
            Assert.True(board.WritingRegister());
        }

        [Fact]
        public void ReadsAndWritesFailAfterThreeRetriesWhenTheBoardStops()
        {
            Host host;
            using (ControlBoardStandIn standIn = new ControlBoardStandIn())
            {
                host = Connect(standIn);
            }
            // Leaving the using block kills the process, so the board stops answering.
            DataTAC board = host.Board;
            DateTime timeStart = DateTime.Now;
            board.ReadRegistersAsynchronous(40155, 1);
            board.UserSpeed(4);
            // Each request is retried three times before it is reported failed, which the test
            // expects to take more than 3 s within the 8 s allowed.
            Assert.True(host.PumpUntil(() => host.ReadFailed.Contains(40155) && host.WriteFailed.Contains(40203), 8000));
            Assert.True((DateTime.Now - timeStart).TotalSeconds > 3);
            Assert.False(board.IsCommunicating());
            board.EndCom();
        }

        [Fact]
        public void RegisterValuesAndTextOverTheLink()
        {
            using (ControlBoardStandIn standIn = new ControlBoardStandIn())
            {
                Host host = Connect(standIn);
                DataTAC board = host.Board;
                // The 14 registers read from 40700 cover all three writes: 40700–40701 for the
                // 32-bit value, 40702 for -5, and 40710–40713 for the text.
                board.WriteValue32ToCB(123456, 40700);
                board.WriteTextToCB("AB-12", 40710, 4);
                board.WriteValueToCB(-5, 40702, false);
                int nValue = 0, nNegative = 0;
                string sText = "";
                Assert.True(host.PumpUntil(() =>
                {
                    board.ReadRegistersAsynchronous(40700, 14);
                    return board.GetRegisterValue(ref nValue, 40700, true) && board.GetRegisterValue(ref nNegative, 40702, false) && board.GetRegisterText(ref sText, 40710, 4);
                }));
                Assert.Equal(123456, nValue);
                Assert.Equal(-5, nNegative);
                Assert.Equal("AB-12", sText);

                // Values read with function code 4 (input registers) are kept apart from
                // holding-register reads. Nothing is there until ReadReg with code 4 fetches 40155
                // and 40156.
                Assert.False(board.GetRegisterValue(ref nValue, 40155, true, 4));
                board.m_modbus.ReadReg(1, 40155, 2, 4);
                Assert.True(host.PumpUntil(() => board.GetRegisterValue(ref nValue, 40155, true, 4)));
                // The second register is the high word: 198 × 65536 + 215 = 12976343.
                Assert.Equal(198 * 65536 + 215, nValue);
                board.EndCom();
            }
        }

        [Fact]
        public void AlarmLogAndActiveAlarms()
        {
            string sFile = Path.GetTempFileName();
            // Log entries take seven registers each: 45000–45006 hold entry 0's ID, hour, minute,
            // second, day, month and year, so entry 1's ID is at 45007 and its year at 45013.
            File.WriteAllLines(sFile, File.ReadAllLines(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Board.txt"))
                .Concat(new[] { "40300;5", "40302;32768", "40340;1", "45000;12", "45001;10", "45002;30", "45003;5", "45004;14", "45005;12", "45006;2026", "45007;7", "45013;2025" }));
            using (ControlBoardStandIn standIn = new ControlBoardStandIn(sFile))
            {
                Host host = Connect(standIn);
                DataTAC board = host.Board;
                short nValue = 0;
                board.ReadAlarmsInfo();
                Assert.True(host.PumpUntil(() => board.GetLastIndexAlarmLogged(ref nValue)));
                Assert.Equal(1, nValue);

                // Nothing has been queried yet, so both calls give false. QuerryAlarmsLogged(true)
                // starts the reads, and the false form then reports whether they have finished.
                Assert.False(board.QuerryAlarmsLogged(false));
                Assert.False(board.GetAlarmLoggedID(ref nValue, 0));
                board.QuerryAlarmsLogged(true);
                Assert.True(host.PumpUntil(() => board.QuerryAlarmsLogged(false) && board.GetAlarmLoggedYear(ref nValue, 69)));
                short nID = 0, nHour = 0, nMinute = 0, nSecond = 0, nDay = 0, nMonth = 0, nYear = 0;
                Assert.True(board.GetAlarmLoggedID(ref nID, 0) && board.GetAlarmLoggedHour(ref nHour, 0) && board.GetAlarmLoggedMinute(ref nMinute, 0) && board.GetAlarmLoggedSecond(ref nSecond, 0)
                    && board.GetAlarmLoggedDay(ref nDay, 0) && board.GetAlarmLoggedMonth(ref nMonth, 0) && board.GetAlarmLoggedYear(ref nYear, 0));
                Assert.Equal(new short[] { 12, 10, 30, 5, 14, 12, 2026 }, new[] { nID, nHour, nMinute, nSecond, nDay, nMonth, nYear });
                Assert.True(board.GetAlarmLoggedID(ref nID, 1) && board.GetAlarmLoggedYear(ref nYear, 1));
                Assert.Equal(7, nID);
                Assert.Equal(2025, nYear);

                string sList = "";
                Assert.True(host.PumpUntil(() => (sList = board.GetActiveAlarmList()).Length == 96));
                // There are 16 characters per register, lowest bit first, over 40300–40305. 40300
                // = 5 gives "101", and 40302 = 32768 (bit 15) sets character 32 + 15 = 47.
                Assert.Equal("101" + new string('0', 44) + "1" + new string('0', 48), sList);
                board.EndCom();
            }
        }

        [Fact]
        public void SlaveModeTakesWhatTheMasterWritesAndPublishesItsOwnWrites()
        {
            // Takes a free loopback port for DataTAC to serve as a slave.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int nPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(string.Format("<Root><Config ComType=\"TCP/IP\" HostAddress=\"127.0.0.1\" HostPort=\"{0}\" Address=\"1\" /></Root>", nPort));
            DataTAC board = new DataTAC();
            board.ParseConfig(doc);
            Host host = new Host(board);
            Assert.True(host.Start(false));
            Assert.False(board.MODBUS_MASTER);

            Modbus master = Modbus.CreateModbus(Modbus.ModbusType.TCPIP, true);
            // The master's offset 40001 lets it address registers by their 4xxxx numbers. Its
            // writes fill the identity registers that DataTAC then takes as its general data.
            master.SetOffsetAddress(40001);
            Assert.Equal(1, master.Initialize("127.0.0.1", nPort, true));
            ushort[] arRegisters = { 40003, 40005, 40006, 40007, 40008, 40009, 48004, 48005, 48006, 49154, 49155, 49156, 49157 };
            short[] arValues = { 26005, 3, 1, 0, 0, 7, 1, 0, 2, 0x4321, 0, 0, 0 };
            for (int i = 0; i < arRegisters.Length; i++)
            {
                master.WriteReg(1, arRegisters[i], arValues[i]);
            }
            Assert.True(host.PumpUntil(board.HasValidGeneralDataFromBoardAsynchronous));
            Assert.Equal(DataTAC.TYPE_CB.TAC5_DR, board.GetTypeCB());
            Assert.Equal("3.1.0.7", board.m_zalleTo.GetCurrentVS());
            Assert.Equal("1234", board.m_zalleTo.GetSerialNumberFromRegistersCB());

            board.ReadAlarmsInfo(); // a register wanted first, which only a master reads
            host.Pump();
            Assert.Equal(1, board.m_modbus.CanSend()); // else its writes wait for a retry's timing
            board.WriteValueToCB(77, 40203, false);
            board.WriteValueToCB(70000, 40700, true);
            short nValue = 0, nHigh = 0;
            Assert.True(host.PumpUntil(() =>
            {
                // Reads go out only while the master's link is free, and are repeated until the
                // values come back. 70000 = 65536 + 4464, so 40701 holds 1.
                if (master.CanSend() == 1)
                {
                    master.ReadReg(1, 40203, 1, 3);
                    master.ReadReg(1, 40700, 2, 3);
                }
                return master.GetRegisterValueReceived(1, 40203, ref nValue, false, false) && nValue == 77
                    && master.GetRegisterValueReceived(1, 40701, ref nHigh, false, false) && nHigh == 1;
            }));
            master.EndCom();
            board.EndCom();
        }
    }
}
