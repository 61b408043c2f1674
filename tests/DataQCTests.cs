using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DataQCLib;
using DataTACLib;
using Xunit;

namespace Tests
{
    public class DataQCTests
    {
        // The values GetParameters takes from the unit's row of the parameter workbook (Jet, traced)
        class Unit : DataQC
        {
            /// <summary>
            /// Tests below rely on these numbers. KWCurrentFollowsTheMainsVolts uses m_nKW, and the
            /// 300 that RunsFanBypassAndReadsInputs expects in 40548 matches m_nAirflow.
            /// </summary>
            public Unit()
            {
                m_nAirflow = 300;
                m_nStartTorque = 25;
                m_nKW = 9;
                m_nVMinCO2 = 2;
                m_nVMaxCO2 = 10;
                m_nMaxCO2 = 2000;
            }
        }

        // The sheets LoadData reads from the parameter workbook (Jet, traced), for a TAC7 board
        class Sheets : DataQC
        {
            /// <summary>
            /// The board CID 26007 matches the single VS row. That row's App path lies in sDir and
            /// its last column names the folder searched for panel files. The alarms table holds
            /// the one row that FindsTheCauseOfAnAlarm looks up.
            /// </summary>
            public Sheets(string sDir, string sFolderTouch)
            {
                m_sDirApp = sDir;
                m_nCIDFromBoard = 26007;
                m_dataVS = new DataTable();
                foreach (string sColumn in new[] { "TAC_CID", "App", "EEPROM", "Last", "Boot", "VH_MIN", "Folder VS TACtouch" })
                    m_dataVS.Columns.Add(sColumn);
                m_dataVS.Rows.Add("26007", sDir + "\\app.hex", "", "", "", "", sFolderTouch);
                m_dataAlarms = new DataTable();
                foreach (string sColumn in new[] { "Alarms", "Cause", "Diagnostic" })
                    m_dataAlarms.Columns.Add(sColumn);
                m_dataAlarms.Rows.Add("Filtre d'air", "Filtre", "Changer");
            }
        }

        /// <summary>
        /// Appends register;value pairs to a copy of Board.txt, given space-separated, with each
        /// space turned into a newline: "40526;20 40589;5" adds two lines. The temporary file
        /// becomes the ControlBoard process's register file.
        /// </summary>
        static string Registers(string sMore)
        {
            string sFile = Path.GetTempFileName();
            File.WriteAllText(sFile, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Board.txt")) + sMore.Replace(' ', '\n'));
            return sFile;
        }

        /// <summary>
        /// Returns only once both general data and status have arrived, within PumpUntil's 5000 ms
        /// default.
        /// </summary>
        static Host Link(DataTAC board, string sConfig)
        {
            Assert.True(board.LoadDoc(sConfig));
            Host host = new Host(board);
            Assert.True(host.Start());
            Assert.True(host.PumpUntil(() => board.HasValidGeneralDataFromBoardAsynchronous() && board.HasValidStatusFromBoardAsynchronous()));
            return host;
        }

        // Waits until a second master, linked afresh (registers outside the polled groups are read
        // only once), reads these register=value pairs on the board
        static bool OnBoard(Host host, string sConfig, params int[] arRegVal)
        {
            // A new DataTAC on the same port acts as a second master. Its events are pumped inside
            // the host's loop, so both links make progress together.
            Host reader = Link(new DataTAC(), sConfig);
            bool bOnBoard = host.PumpUntil(() =>
            {
                reader.Pump();
                int nValue = 0;
                for (int i = 0; i < arRegVal.Length; i += 2)
                {
                    // Values are compared as signed 16-bit, so an expected -79 matches a register
                    // read back as 65457 (65536 - 79).
                    if (!reader.Board.GetRegisterValue(ref nValue, (ushort)arRegVal[i], false) || (short)nValue != arRegVal[i + 1])
                    {
                        return false;
                    }
                }
                return true;
            }, 10000);
            // The reader's link is closed whether or not the values arrived within 10000 ms.
            reader.Board.EndCom();
            return bOnBoard;
        }

        [Fact]
        public void LoadsTheQCConfig()
        {
            using (ControlBoardStandIn standIn = new ControlBoardStandIn())
            {
                string sConfig = standIn.WriteConfig("<WritableRegistersToSaveAfterQC><Register Num=\"40101\" Desc=\"Qmax\" /></WritableRegistersToSaveAfterQC>" +
                    "<Shift Num=\"1\"><ShiftTime HourStart=\"8.0\" HourEnd=\"12.0\" /></Shift><Shift Num=\"2\"><ShiftTime HourStart=\"13.0\" HourEnd=\"14.0\" /></Shift>" +
                    "<WeekDays><WeekDay Name=\"Monday\" Shift=\"2\" /></WeekDays><Caldendar><Day Date=\"2/1/2024\" Shift=\"2\" /></Caldendar>" +
                    "<ConfigWattMeter Port=\"COM7\" PercentTolleranceV=\"2.5\" TestTimeStableTenthSeconds=\"50\" />", "PrintLabel=\"1\" FileLabelQC=\"label.txt\"");
                DataQC qc = new DataQC();
                Host host = Link(qc, sConfig);
                Assert.True(qc.PRINT_LABEL);
                Assert.Equal("label.txt", qc.GetFileLabelQC());
                Assert.Equal("COM7", qc.PortRTUWattMeter);
                Assert.Equal(2.5, qc.TOLLERENCE_PERCENT_V);
                Assert.Equal(30, qc.TIME_STABLE);
                // Minutes worked from 13:10 to 13:40: shift 2 (13h-14h) on Monday and on 2/1/2024,
                // then from Monday 13:10 to Tuesday 13:05 (50 + 5)
                MethodInfo compute = typeof(DataQC).GetMethod("ComputeLabouredTimeInShifts", BindingFlags.NonPublic | BindingFlags.Instance);
                Assert.Equal(30, compute.Invoke(qc, new object[] { new DateTime(2024, 1, 1, 13, 10, 0), new DateTime(2024, 1, 1, 13, 40, 0) }));
                // 2 January 2024 is a Tuesday with no WeekDay entry, so these 30 minutes come from
                // the Day element, whose date is therefore read day first.
                Assert.Equal(30, compute.Invoke(qc, new object[] { new DateTime(2024, 1, 2, 13, 10, 0), new DateTime(2024, 1, 2, 13, 40, 0) }));
                Assert.Equal(55, compute.Invoke(qc, new object[] { new DateTime(2024, 1, 1, 13, 10, 0), new DateTime(2024, 1, 2, 13, 5, 0) }));
                string sFile = Path.Combine(Path.GetDirectoryName(sConfig), "Registers.csv");
                // Saving is retried until 40101 has been read, so that the file holds its
                // register, Desc and the value 500.
                Assert.True(host.PumpUntil(() => qc.SaveRegisters(sFile) && File.ReadAllText(sFile).Contains("40101;Qmax;500")));
                qc.EndCom();
            }
        }

        [Fact]
        public void SetsTheBoardUpForTheUnit()
        {
            using (ControlBoardStandIn standIn = new ControlBoardStandIn())
            {
                DataQC qc = new DataQC();
                Host host = Link(qc, standIn.WriteConfig());
                // With these five options on, DoSetup is expected to leave the six registers
                // checked below at 1 on the board.
                qc.KWIN = qc.KWOUT = qc.CT = qc.BYPASS_MOD = qc.AF_PA = true;
                string sStepID = "", sMessage = "";
                Assert.True(qc.DoSetup(ref sStepID, ref sMessage));
                Assert.True(OnBoard(host, standIn.WriteConfig(), 40602, 1, 40603, 1, 40604, 1, 40605, 1, 40610, 1, 42505, 1));
                qc.EndCom();
            }
        }

        [Fact]
        public void SetsQCParametersAndRestoresThem()
        {
            // These starting values are what SetQCParam overwrites and RestoreParamAfterQC must
            // bring back.
            using (ControlBoardStandIn standIn = new ControlBoardStandIn(Registers("40526;20 40589;5 40425;150 40518;60 40508;30")))
            {
                Unit qc = new Unit();
                Host host = Link(qc, standIn.WriteConfig());
                qc.NV = qc.KWOUT = qc.CT = true;
                qc.RunFan(1, true); // 48001 is checked first and restored last
                string sStepID = "", sMessage = "";
                Assert.True(qc.SetQCParam(ref sStepID, ref sMessage));
                // 40518 is expected at -79, which passes only because OnBoard compares signed
                // values. 40519, 48000 and 48001 are expected at 0, 1 and 1.
                Assert.True(OnBoard(host, standIn.WriteConfig(), 40526, 10, 40589, 0, 40425, 0, 40518, -79, 40508, 25, 40519, 0, 48000, 1, 48001, 1));
                Assert.True(qc.RestoreParamAfterQC(ref sStepID, ref sMessage));
                int nRegister = 0, nExpected = 0, nRead = 0;
                Assert.False(qc.CheckRestoredValues(ref nRegister, ref nExpected, ref nRead)); // 48001 is read before its write goes out
                Assert.True(host.PumpUntil(() => qc.CheckRestoredValues(ref nRegister, ref nExpected, ref nRead), 10000));
                // After a successful check, nRegister holds -1.
                Assert.Equal(-1, nRegister);
                // Every parameter is back to its starting value, 40519 is 1, and 48000 and 48001
                // are both 0.
                Assert.True(OnBoard(host, standIn.WriteConfig(), 40526, 20, 40589, 5, 40425, 150, 40518, 60, 40508, 30, 40519, 1, 48000, 0, 48001, 0));
                qc.EndCom();
            }
        }

        [Fact]
        public void RunsFanBypassAndReadsInputs()
        {
            using (ControlBoardStandIn standIn = new ControlBoardStandIn(Registers("40153;60 40303;64 40304;34 40606;1500")))
            {
                Unit qc = new Unit();
                Host host = Link(qc, standIn.WriteConfig());
                qc.KWIN = qc.CO2 = true;
                qc.RunFan(1, true);
                qc.ForceBypassOpen();
                qc.SetBypassPos(40);
                Assert.True(OnBoard(host, standIn.WriteConfig(), 48001, 1, 40548, 300, 40223, 1, 40258, 40));
                int nVmin = 0, nVmax = 0;
                // These checks depend on polled values, so they are retried until all of them hold
                // together. The 1500 expected from GetSpeedRXAt10V(false) is the value set in
                // 40606.
                Assert.True(host.PumpUntil(() => qc.GetValidInput(DataTAC.TYPE_SENSOR.CO2, ref nVmin, ref nVmax) && qc.IsPressureAlarmIn(1) && qc.IsPressureAlarmIn(3) && qc.IsBypassPosAlarm() && qc.GetSpeedRXAt10V(false) == 1500));
                // The test expects 1000 from the CO2 input scaled with Unit's CO2 fields (2 to 10
                // and 2000).
                Assert.Equal(1000, qc.GetPhysicalValue(DataTAC.TYPE_SENSOR.CO2));
                Assert.False(qc.IsRotorSpeedAlarm());
                qc.EndCom();
            }
        }

        [Fact]
        public void PrintsTheBoardLabel()
        {
            using (ControlBoardStandIn standIn = new ControlBoardStandIn())
            {
                string sLabel = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                DataQC qc = new DataQC();
                Link(qc, standIn.WriteConfig("", string.Format("FileLabelQC=\"{0}\"", sLabel)));
                qc.PrintLabel();
                // The CID is zero-padded to six digits, and both versions come from the board over
                // the link. Lines are joined with CRLF.
                Assert.Equal("CB4 TAC7\r\nCID 026007\r\nS:2.5.1.123 H:2.3", File.ReadAllText(sLabel));
                qc.PrintLabelHMI();
                // PrintLabelHMI writes over the same file, and its expected text shows a missing
                // software version as "-".
                Assert.Equal("TACtouch\r\nCID 025118\r\nS:- H:1.0", File.ReadAllText(sLabel));
                qc.EndCom();
            }
        }

        /// <summary>
        /// Holds the text Press read from the dialog. The timer sets it after Press has returned,
        /// so it cannot be a local.
        /// </summary>
        static string s_sShown = null;

        // Presses a button of the modal FormMessage once it is open, on the dialog's own thread
        static void Press(string sButton)
        {
            // A WinForms Timer raises Tick through the message loop of the thread that created it.
            // The modal dialog keeps that loop running while ShowMessage blocks, so the handler
            // can reach the open form.
            Timer timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                FormMessage form = Application.OpenForms.OfType<FormMessage>().FirstOrDefault(f => f.Modal);
                if (form != null)
                {
                    // Disposing stops further ticks, so the button is pressed only once.
                    timer.Dispose();
                    s_sShown = form.Controls.OfType<TextBox>().Single().Text;
                    form.Controls.OfType<FlowLayoutPanel>().Single().Controls.OfType<Button>().Single(b => b.Text == sButton).PerformClick();
                }
            };
            timer.Start();
        }

        [Fact]
        public void ShowsOperatorMessages()
        {
            DataQC qc = new DataQC();
            Assert.Equal(1, qc.ShowMessage("Filtre", bDelayed: true));
            qc.ShowMessage("Sonde", bDelayed: true);
            Assert.Equal("Filtre\r\nSonde", qc.GetMessageDelayed());
            Press("OK");
            // ShowMessageDelayed puts the collected lines into one modal dialog, returns 0 once OK
            // is pressed and empties the collection, as the next two asserts check.
            Assert.Equal(0, qc.ShowMessageDelayed());
            Assert.Equal("Filtre\r\nSonde", s_sShown);
            Assert.Equal("", qc.GetMessageDelayed());
            Press("Options");
            // Pressing the second button, Options, makes ShowMessage return 1.
            Assert.Equal(1, qc.ShowMessage("Unité pour stock", true, "Normal", "Options"));
            Press("Reset");
            // With the last argument true, pressing Reset is expected to leave the simulated 40250
            // at 1.
            Assert.Equal(0, qc.ShowMessage("Fin", true, "Reset", "", true));
            Assert.Equal(1, qc.GetSimValue(40250));
            // Messages shown without the modal flag go into one open form, so a single FormMessage
            // ends up holding both lines.
            qc.ShowMessage("a");
            qc.ShowMessage("b");
            FormMessage formShown = Application.OpenForms.OfType<FormMessage>().Single();
            Assert.Equal("a\r\nb", formShown.Controls.OfType<TextBox>().Single().Text);
            formShown.Close();
        }

        [Fact]
        public void BuildsImagePathsBesideTheProgram()
        {
            DataQC qc = new DataQC();
            // The paths are the program folder, with any trailing '/' removed, followed by
            // backslash-separated parts.
            string sDir = AppDomain.CurrentDomain.BaseDirectory.TrimEnd('/');
            Assert.Equal(sDir + "\\Config.xml", qc.GetConfigXML());
            // No parameter workbook is beside the program, so LoadData fails. The path getters
            // below still work.
            Assert.False(qc.LoadData());
            sDir += "\\Data\\";
            Assert.Equal(sDir + "LoadVersionHMI.png", qc.GetLoadVersionHMI_Image());
            qc.RX = true;
            Assert.Equal(sDir + "SaveDataHMI_RX.png", qc.GetSaveDataHMI_Image());
            qc.TYPE_BW = 2;
            Assert.Equal(sDir + "FanBolts_ZA.jpg", qc.GetFanBolts_Image());
            Assert.Equal(sDir + "FlowGrid_NONE.jpg", qc.GetFlowGrid_Image(false));
            qc.KW_3x230V = true;
            Assert.Equal(sDir + "3x230VMeasure.jpg", qc.GetMeasureImageKW());
            Assert.Equal(sDir + "Amp2.jpg", qc.GetKW_MeasureImage(2));
            Assert.Equal(sDir + "InfoConnection_1.png", qc.GetModbusExtensionImage(2));
        }

        [Fact]
        public void RestoreNeedsEveryOriginalRead()
        {
            using (ControlBoardStandIn standIn = new ControlBoardStandIn())
            {
                DataQC qc = new DataQC();
                Link(qc, standIn.WriteConfig());
                string sStepID = "", sMessage = "";
                // SetQCParam runs straight after linking with no pumping, so the original values a
                // restore needs have not been read yet. RestoreParamAfterQC therefore fails and
                // reports STEP_RESTORE_PAR.
                Assert.True(qc.SetQCParam(ref sStepID, ref sMessage));
                Assert.False(qc.RestoreParamAfterQC(ref sStepID, ref sMessage));
                Assert.Equal("STEP_RESTORE_PAR", sStepID);
                qc.EndCom();
            }
        }

        [Fact]
        public void RewritesARestoredValueThatDiffers()
        {
            using (ControlBoardStandIn standIn = new ControlBoardStandIn())
            {
                DataQC qc = new DataQC();
                Host host = Link(qc, standIn.WriteConfig());
                qc.ForceBypassOpen();
                Assert.True(OnBoard(host, standIn.WriteConfig(), 40223, 1));
                string sStepID = "", sMessage = "";
                // The restore values are taken while the bypass is forced open. Forcing it closed
                // then makes 40223 on the board differ from them.
                Assert.True(qc.RestoreParamAfterQC(ref sStepID, ref sMessage));
                qc.ForceBypassClose();
                Assert.True(OnBoard(host, standIn.WriteConfig(), 40223, 2));
                int nRegister = 0, nExpected = 0, nRead = 0;
                // CheckRestoredValues is expected to find the difference and write the restore
                // value again, which leaves 40223 at 0.
                Assert.True(host.PumpUntil(() => qc.CheckRestoredValues(ref nRegister, ref nExpected, ref nRead), 10000));
                Assert.True(OnBoard(host, standIn.WriteConfig(), 40223, 0));
                qc.EndCom();
            }
        }

        [Fact]
        public void FindsTheTouchPanelVersions()
        {
            string sDir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(sDir);
            // H2 has no dot; the last file has no H part
            foreach (string sFile in new[] { "app.hex", "TACtouch_S01.02.03.04_C01_H1.4.pfc", "TACtouch_S01.02.03.05_C01_H2.pfc", "TACtouch_S01.02.03.06_C01.pfc" })
                File.WriteAllText(Path.Combine(sDir, sFile), "");
            Sheets qc = new Sheets(sDir, sDir);
            qc.Q_HMI = 14;
            // Q_HMI 14 is expected to select 1.4, the only dotted hardware version among the
            // files.
            Assert.Equal(new[] { "1.4" }, qc.BuildListVersionsHwHMI(26007));
            // GetVersionInfo reports one match and takes the software version from that file's
            // name.
            Assert.Equal(1, qc.GetVersionInfo());
            Assert.Equal("01.02.03.04", qc.TACtouchVS);
            // A missing source folder leaves the panel files in the destination
            string sConfig = Path.Combine(sDir, "Config.xml");
            File.WriteAllText(sConfig, string.Format("<Root><Config DirDestVersionHMI=\"{0}/\" /></Root>", sDir));
            // The source folder given here does not exist.
            qc = new Sheets(sDir, sDir + "/none/");
            Assert.True(qc.LoadDoc(sConfig));
            Assert.StartsWith("Source directory not found", qc.LoadVersionHMI());
            // The three .pfc files written above are still in the destination.
            Assert.Equal(3, Directory.GetFiles(sDir, "*.pfc").Length);
        }

        [Fact]
        public void FindsTheCauseOfAnAlarm()
        {
            string sCause = "", sDiagnostic = "";
            new Sheets("", "").GetCauseAndDiagnosticError("STEP_ALARMS", "Filtre d'air", ref sCause, ref sDiagnostic);
            Assert.Equal("Filtre", sCause);
            Assert.Equal("Changer", sDiagnostic);
        }

        [Fact]
        public void KWCurrentFollowsTheMainsVolts()
        {
            string sConfig = Path.GetTempFileName();
            File.WriteAllText(sConfig, "<Root><Config KW_VOLTS=\"230\" /></Root>");
            Unit qc = new Unit();
            Assert.True(qc.LoadDoc(sConfig));
            qc.KW_3x230V = true;
            // 22.59 equals 9000 W / (√3 × 230 V), with Unit's m_nKW of 9 and KW_VOLTS 230.
            Assert.Equal(22.59, qc.GetAmpereKW(true), 2);
            qc.KW_3x230V = false;
            Assert.Equal(7.47, qc.GetAmpereKW(true), 2);
        }
    }
}
