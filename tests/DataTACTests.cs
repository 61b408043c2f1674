using System;
using System.IO;
using System.Linq;
using System.Text;
using DataTACLib;
using Xunit;

namespace Tests
{
    public class DataTACTests
    {
        [Fact]
        public void SimulationImageDerivesReadBackValuesAndReloadsOnRecType()
        {
            DataTAC board = new DataTAC();
            Assert.True(board.HasValidGeneralDataFromBoardAsynchronous()); // 40003 = 0 in simulation -> 26007
            Assert.Equal(DataTAC.TYPE_CB.TAC7, board.GetTypeCB());
            board.SetSimValue(49158, 5000, false);
            board.SetSimValue(49159, 2, false);
            // The serial number joins two 16-bit registers, with 49159 as the high word: 2 * 65536
            // + 5000 = 136072.
            Assert.Equal(136072, board.GetSN_AHU());
            // the REC-type reload looks in <dir of DataTACLib.dll>\<CID>; with no file there it loads nothing
            Directory.CreateDirectory(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "26007"));
            // The true flag stores the value as a 32-bit pair, which IsSimValue32 then reports for
            // 40600.
            board.WriteValueToCB(886666, 40600, true);
            Assert.True(board.IsSimValue32(40600));
            Assert.Equal(886666, board.GetSimValue(40600));
            board.WriteValueToCB(1, 40602, false);
            Assert.Equal(1, board.GetSimValue(42423)); // linked control register follows the user's write
            board.FactoryResetDone = DataTAC.FACTORY_RESET.DONE;
            // After this refresh, 40020 reads back the 32-bit value written to 40600, and the
            // board reports KWin with 40532 set to 1.
            board.ReadRegistersAsynchronous();
            int nValue = 0;
            Assert.True(board.GetRegisterValue(ref nValue, 40020, true));
            Assert.Equal(886666, nValue);
            Assert.True(board.HasKWin());
            Assert.Equal(1, board.GetSimValue(40532));
            short nS = 0, nMin = 0, nH = 0, nD = 0, nMon = 0, nY = 0, nWeekday = 0;
            Assert.True(board.GetTimeCB(ref nS, ref nMin, ref nH, ref nD, ref nMon, ref nY, ref nWeekday));
            Assert.Equal(DateTime.Now.Year, nY);
            // DayOfWeek counts from Sunday, so Sunday (0) maps to (0 + 6) % 7 = 6 and Monday (1)
            // maps to 0.
            Assert.Equal(((int)DateTime.Now.DayOfWeek + 6) % 7, nWeekday); // Monday = 0
            // Writing 42417 moves 40602 from 1 to 2 and clears the linked control register 42423
            // again.
            board.WriteValueToCB(1, 42417, false);
            Assert.Equal(2, board.GetSimValue(40602));
            Assert.Equal(0, board.GetSimValue(42423));
            // a factory reset wipes the image but keeps the three code registers
            board.WriteValueToCB(4321, 40547, false);
            // Writing 1 to 40251 starts the reset: 40600 drops back to 0 and also loses its 32-bit
            // flag.
            board.WriteValueToCB(1, 40251, false);
            Assert.Equal(0, board.GetSimValue(40600));
            Assert.False(board.IsSimValue32(40600));
            // Code 0 keeps the value just written to 40547, and code 1 still reads 1111.
            Assert.Equal(4321, board.AccessCode(0));
            Assert.Equal(1111, board.AccessCode(1));
        }

        [Fact]
        public void TypedSettingsAndReadingsGoThroughTheRegisters()
        {
            DataTAC board = new DataTAC();
            short nA = 0, nB = 0, nC = 0, nD = 0;
            double dValue = 0;
            bool bFlag = false;
            // Hour and minute for slot indices 2, 1 are set in one call and come back through
            // separate getters.
            board.SetTimeSlotStart(14, 30, 2, 1);
            Assert.True(board.GetTimeSlotHour(ref nA, 2, 1) && board.GetTimeSlotMinute(ref nB, 2, 1));
            Assert.Equal(new short[] { 14, 30 }, new[] { nA, nB });
            // An hour of -1 is stored and returned as it is, not rejected.
            board.SetTimeSlotStart(-1, 0, 2, 1);
            Assert.True(board.GetTimeSlotHour(ref nA, 2, 1));
            Assert.Equal(-1, nA);
            board.SetTimeSlotSetpointHeat(21.5, 0, 3);
            Assert.True(board.GetTimeSlotSetpointHeat(ref dValue, 0, 3));
            Assert.Equal(21.5, dValue);
            // A season period round-trips as four shorts, in the order they were set.
            board.SetSeasonPeriod(DataTAC.SEASON_FEATURE.HEATING, 1, 10, 30, 4);
            Assert.True(board.GetSeasonPeriod(DataTAC.SEASON_FEATURE.HEATING, ref nA, ref nB, ref nC, ref nD));
            Assert.Equal(new short[] { 1, 10, 30, 4 }, new[] { nA, nB, nC, nD });
            DataTAC.LANGUAGE_CB language = DataTAC.LANGUAGE_CB.EN;
            board.SetLanguageCB(DataTAC.LANGUAGE_CB.DE);
            Assert.True(board.GetLanguageCB(ref language));
            Assert.Equal(DataTAC.LANGUAGE_CB.DE, language);
            board.SetHeatSP(21.5);
            Assert.True(board.GetHeatSP(ref dValue));
            Assert.Equal(21.5, dValue);
            board.UserStart(1, 2, 0);
            Assert.True(board.UserStartFeedback(ref nA, ref nB, ref nC));
            Assert.Equal(new short[] { 1, 2, 0 }, new[] { nA, nB, nC });
            board.EnableComfort(false, true);
            Assert.True(board.IsUserCoolEnabled(ref bFlag));
            Assert.True(bFlag);
            board.SetKitCA(true);
            // Enabling the kit sets 40607 to 1 and leaves 40608 at 0.
            Assert.Equal(new[] { 1, 0 }, new[] { board.GetSimValue(40607), board.GetSimValue(40608) });
            // A single value of 3 in 40550 turns on both EBA and the postcooler, while KWext stays
            // false.
            board.SetSimValue(40550, 3, false);
            Assert.True(board.HasEBA(ref bFlag) && bFlag);
            Assert.True(board.HasPostcooler(ref bFlag) && bFlag);
            Assert.True(board.HasKWext(ref bFlag) && !bFlag);
            board.SetSimValue(40155, 215, false);
            // T1 is register 40155 in tenths, so raw 215 reads as 21.5.
            Assert.Equal(21.5, board.GetT1());
            Assert.False(board.GetTemperatureFromSensor(ref nA, 9));
            // DoReset only raises register 40250; FactoryReset raises 40251 and switches
            // FactoryResetDone from DONE to DOING.
            board.DoReset();
            Assert.Equal(1, board.GetSimValue(40250));
            board.FactoryResetDone = DataTAC.FACTORY_RESET.DONE;
            board.FactoryReset();
            Assert.Equal(1, board.GetSimValue(40251));
            Assert.Equal(DataTAC.FACTORY_RESET.DOING, board.FactoryResetDone);
        }

        [Fact]
        public void MaintenanceDaysAreRoundedAndClampedAtZero()
        {
            DataTAC board = new DataTAC();
            board.SetMaintenancePeriod(false, true); // 2138 h
            // With 2102 h counted in 40096, the rest is 2138 - 2102 = 36 h, which is 1.5 days and
            // rounds up to 2.
            board.SetSimValue(40096, 2102, true);
            Assert.Equal(2, board.GetMaintenancePeriodRest(false)); // 36 h = 1.5 days
            // A count past the period gives a negative rest, which is reported as 0.
            board.SetSimValue(40096, 3000, true);
            Assert.Equal(0, board.GetMaintenancePeriodRest(false));
        }

        [Fact]
        public void ExpressionsReadInternalValuesRegistersAndUnits()
        {
            DataTAC board = new DataTAC();
            board.SetSimValue(40155, 215, false);
            board.SetSimValue(40156, 198, false);
            // The comma in "1,5" is read as a decimal separator, so #k*2 gives 3.
            board.SetInternalValue("k", "1,5");
            board.SetInternalValue("ratio", "#40155/5");
            // The extra true flag marks these entries for auto-reset, yet only "on" is later
            // listed by GetInternalValueAutoReset.
            board.SetInternalValue("on", "#40155>200", true);
            board.SetInternalValue("off", "0", true);
            // Registers enter expressions as raw values: 215 * 2 + 1 = 431.
            Assert.Equal(431, board.ComputeExpression("#40155*2+1"));
            Assert.Equal(3, board.ComputeExpression("#k*2"));
            // An internal value holding an expression is evaluated on read: 215 / 5 = 43, so
            // #ratio+1 gives 44.
            Assert.Equal(43, board.GetInternalValueInteger("ratio"));
            Assert.Equal(44, board.ComputeExpression("#ratio+1"));
            // In boolean mode, comparisons give 0 or 1 and * combines them as AND. Here #on is 1
            // (215 > 200) and 40156 = 198 is 1, so the result is 1.
            Assert.Equal(1, board.ComputeExpression("#on*#40156=198", true));
            // Here 198 > 300 is 0, so the product is 0.
            Assert.Equal(0, board.ComputeExpression("#40155>200*#40156>300", true));
            // Here + acts as OR: 215 = 1 is 0 but 198 <= 198 is 1, giving 1.
            Assert.Equal(1, board.ComputeExpression("#40155=1+#40156<=198", true));
            Assert.Equal(new[] { "on" }, board.GetInternalValueAutoReset().Keys.ToArray());
            // UpdateInternalValues overwrites k and adds n, so the next expression gives 4 * 5 =
            // 20.
            board.UpdateInternalValues(new System.Collections.Generic.Dictionary<string, string> { { "k", "4" }, { "n", "5" } });
            Assert.Equal(20, board.ComputeExpression("#k*#n"));
            board.RemoveInternalValue("on");
            Assert.False(board.IsInternalValue("on"));
            Assert.Empty(board.GetInternalValueAutoReset());
            // After clearing, a missing name reads as an empty string and as integer 0.
            board.ClearInternalValues();
            Assert.Equal("", board.GetInternalValue("k"));
            Assert.Equal(0, board.GetInternalValueInteger("k"));
            bool bInteger = true;
            // Temperatures carry a factor of 10 and are not integers. So "21,5" becomes 215, and
            // 215 prints with one decimal in the current culture.
            Assert.Equal(10, board.GetMeasuredUnitFactorConversion(DataTAC.VALUE_TYPE.TEMPERATURE, ref bInteger));
            Assert.False(bInteger);
            Assert.Equal(215, board.ConvertExpressionToDataValue("21,5", DataTAC.VALUE_TYPE.TEMPERATURE));
            Assert.Equal(string.Format("{0:0.0}", 21.5), board.ConvertDataValueToExpression(DataTAC.VALUE_TYPE.TEMPERATURE, 215));
            // 36 hours print as 2 days, the same rounding as the maintenance rest.
            Assert.Equal("2", board.ConvertDataValueToExpression(DataTAC.VALUE_TYPE.DAY_FROM_HOURS, 36));
            Assert.Equal(425, board.ComputeExpression("21+#40155", false, 0, DataTAC.VALUE_TYPE.TEMPERATURE)); // 210 + raw 215
            // With a value type, each literal is scaled by 10 on either side of +, and a dot
            // decimal works as well as a comma. So 21+1 and 1+21 both give 220, and 21.5 gives
            // 215.
            Assert.Equal(new[] { 210.0, 220, 220, 215 }, new[] { "21", "21+1", "1+21", "21.5" }.Select(sExpression => board.ComputeExpression(sExpression, false, 0, DataTAC.VALUE_TYPE.TEMPERATURE)));
        }

        [Fact]
        public void ExpressionsKeepPrecedenceAssociativityAndFailOnBadOperands()
        {
            DataTAC board = new DataTAC();
            board.SetInternalValue("txt", "abc");
            // * and / bind tighter than + and -, and operators of equal rank run left to right:
            // 8/2/2 is (8/2)/2 = 2, and 10-2-3 is 5.
            Assert.Equal(7, board.ComputeExpression("2*3+1"));
            Assert.Equal(7, board.ComputeExpression("1+2*3"));
            Assert.Equal(2, board.ComputeExpression("8/2/2"));
            Assert.Equal(4, board.ComputeExpression("6/3*2"));
            Assert.Equal(5, board.ComputeExpression("10-2-3"));
            Assert.Equal(9, board.ComputeExpression("(1+2)*3"));
            // Division by zero returns the EXP_ERROR_CODE value instead of throwing.
            Assert.Equal(DataTAC.EXP_ERROR_CODE, board.ComputeExpression("4/0"));
            Assert.Equal(6, board.ComputeExpression("6|0")); // a zero right operand is only an error for '/'
            Assert.Equal(0, board.ComputeExpression("6" + (char)233 + "0"));
            // A non-numeric internal value makes the expression fail with the error code, while
            // GetInternalValueInteger turns the same value into 0.
            Assert.Equal(DataTAC.EXP_ERROR_CODE, board.ComputeExpression("#txt+1"));
            Assert.Equal(0, board.GetInternalValueInteger("txt"));
            // An empty expression gives 0, while a blank one in boolean mode gives 1.
            Assert.Equal(0, board.ComputeExpression(""));
            Assert.Equal(1, board.ComputeExpression(" ", true));
        }

        [Fact]
        public void SavesRegistersOnePerRowInRunsOf120()
        {
            // ParseConfig reads RegistersToSave only with a <Config>, which leaves simulation
            // (ComType="SIM" would load par.bin through LoadParSim, which cannot run here): the
            // registers come from the board stand-in.
            StringBuilder sList = new StringBuilder("<RegistersToSave>");
            // The list covers 40001 to 40131 except 40021. 40020 is marked 32-bit, and 130 entries
            // remain.
            for (int nReg = 40001; nReg <= 40131; nReg++)
            {
                if (nReg != 40021)
                {
                    sList.AppendFormat("<R Num=\"{0}\" Desc=\"R{0}\" {1}/>", nReg, nReg == 40020 ? "Type_32=\"1\"" : "");
                }
            }
            using (ControlBoardStandIn standIn = new ControlBoardStandIn())
            {
                DataTAC board = new DataTAC();
                Assert.True(board.LoadDoc(standIn.WriteConfig(sList + "</RegistersToSave>")));
                Host host = new Host(board);
                Assert.True(host.Start());
                Assert.True(host.PumpUntil(board.HasValidGeneralDataFromBoardAsynchronous));
                int nValue = 0;
                // The getter is called without the 32-bit flag, so each address, 40021 included,
                // is checked on its own.
                Func<int, bool> has = nReg => board.GetRegisterValue(ref nValue, (ushort)nReg, false);
                // Reads are requested in two runs, 120 registers from 40001 and then 11 from
                // 40121, until all 131 addresses have a value.
                Assert.True(host.PumpUntil(() =>
                {
                    if (!has(40120))
                    {
                        board.ReadRegistersAsynchronous(40001, 120);
                    }
                    else if (!has(40121))
                    {
                        board.ReadRegistersAsynchronous(40121, 11);
                    }
                    return Enumerable.Range(40001, 131).All(has);
                }));
                // A unique temp file keeps runs apart; it is read and deleted before the
                // assertions.
                string sFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".csv");
                Assert.True(board.SaveRegisters(sFile));
                board.EndCom();
                string[] arLines = File.ReadAllLines(sFile);
                File.Delete(sFile);
                Assert.StartsWith("SN;2301004567;VS;2.5.1.123;", arLines[0]);
                string[] arRows = arLines.Skip(1).ToArray();
                // There is one row per listed register: 40021 gets no row even though it was read,
                // and no row repeats.
                Assert.Equal(130, arRows.Length);
                Assert.Equal(arRows.Length, arRows.Distinct().Count());
                // Rows take the form number;description;value, and 40003 is saved as the CID
                // 26007.
                Assert.Contains("40003;R40003;26007", arRows);
                Assert.Contains("40020;R40020;1", arRows);
                Assert.DoesNotContain(arRows, sRow => sRow.StartsWith("40021;"));
                Assert.Contains("40101;R40101;500", arRows);
                // The rows end with 40131, the last register of the second run.
                Assert.Equal("40131;R40131;0", arRows.Last());
            }
        }
    }
}
