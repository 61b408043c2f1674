/*
 * Drives a control board through the setup and QC stages of a unit test by writing Modbus
 * registers, and records some outcomes in a SQL database. DoSetup writes option registers,
 * SetQCParam writes temporary QC values, and RestoreParamAfterQC followed by repeated
 * CheckRestoredValues calls writes back and verifies the values to keep after QC. The shared state
 * is m_mapRegisterToValueRestore: WriteValueCB records a register there with either a fixed value
 * to restore or the marker 70000, which means its current value must first be read. ReadDoneEvent
 * fills those markers in, and the write overrides hold back writes while a marker is still open.
 */
using System;
using System.Collections.Generic;
using DataTACLib;
using System.Data;
using ModbusLib;

namespace DataQCLib
{
    public partial class DataQC : DataTAC
    {
        //На вход в функцию: функция: StoreDataInDB создано новое тестирование (лист в таблице Test),
        //параметры: SN вентустановки, код ошибки, id теста, ошибка в котором привела к невозможности продолжения следующих тестов
        public void StoreErrorcode(string sRecSN, string sErrorCode, string sSolvedBy, int nFailedTestID)
        {
            // The UDL file is loaded only through an OLE DB connection object to read its server
            // and database names; the insert itself runs on a SqlClient connection built from
            // those names and the QC credentials.
            System.Data.OleDb.OleDbConnection oledbCon = new System.Data.OleDb.OleDbConnection(string.Format("File Name= {0}", m_sUdl_dbEDNAQC));
            System.Data.SqlClient.SqlConnection sqlCon = new System.Data.SqlClient.SqlConnection(string.Format("Server={0};Database={1};User ID={2};Password={3};", oledbCon.DataSource, oledbCon.Database, m_gDB_QC_User, m_gDB_QC_Pswd));

            try
            {
                sqlCon.Open();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // A failed open shows the SQL error text and returns, so the error code is not
                // stored and nothing is thrown to the caller.
                ShowMessage(ex.Message, false);
                return;
            }

            string strSqlCommand = "INSERT INTO TESTS_WITH_ERROR_CODES (SN_AHU, ERROR_CODE, SOLVED_BY, TEST_ID) VALUES (@SN_AHU, @ERROR_CODE, @SOLVED_BY, @TEST_ID)";

            System.Data.SqlClient.SqlCommand sqlCommand = new System.Data.SqlClient.SqlCommand(strSqlCommand, sqlCon);
            sqlCommand.CommandText = strSqlCommand;
            // Null strings become empty text, so the three text columns never receive a null
            // parameter.
            sqlCommand.Parameters.AddWithValue("@SN_AHU", sRecSN ?? "");
            sqlCommand.Parameters.AddWithValue("@ERROR_CODE", sErrorCode ?? "");
            sqlCommand.Parameters.AddWithValue("@SOLVED_BY", sSolvedBy ?? "");
            sqlCommand.Parameters.AddWithValue("@TEST_ID", nFailedTestID);
            ExecuteQuerrySafe(sqlCon, sqlCommand);

            sqlCon.Close();
        }

        //Записывает на плату параметры SetUp.
        //Вернет false, если связь с платой потеряна.
        public bool DoSetup(ref string sStepID, ref string sFailureMessage)
        {
            // Sets the restore stage to 0; NewTest sets -1 and RestoreParamAfterQC sets 1. Every
            // write in this method uses the default restore argument, so none of them is undone
            // after QC.
            m_nParamRestored = 0;
            // The preset text goes back with each false return made before it is cleared below.
            sFailureMessage = "Setup options échoué";

            // Checks between groups of writes stop the sequence at the first lost link; writes
            // already issued stay on the board.
            if (!IsCommunicating()) return false;

            // Air Cleaner doit être mis OFF
            if (m_bAirCleaner)
                WriteValueCB(0, 40427, false);

            // K1 (ON/OFF) ON
            if (!RX)
                WriteValueCB(m_bKWin ? 1 : 0, 40602, false);
            else if (GetTypeCB() == TYPE_CB.NEXT && !m_bAirCleaner)
                WriteValueCB(m_bCCP ? 2 : 0, 43600, false);

            if (!IsCommunicating()) return false;

            // ON/OFF mode
            WriteValueCB(KWOUT ? 1 : (m_bNV ? 2 : 0), 40603, false);

            // Post-ventilation
            int nValPV = m_bCT || m_bCT_SpringReturn || m_bCT_NoSMO ? 1 : 0;
            // Post-ventilation is 1 when any of the three CT variants is set, otherwise 0.
            WriteValueCB(nValPV, 40604, false);

            // Proportional Bypass Mode
            WriteValueCB(BYPASS_MOD ? 1 : 0, 40605, false);

            // Draine pump
            WriteValueCB(m_bDrainPump ? 1 : 0, 40613, false);

            if (!IsCommunicating()) return false;

            // с Air Cleaner кол-во точек не записываем здесь
            if ((GetTypeCB() == TYPE_CB.CA || GetTypeCB() == TYPE_CB.NEXT) && (!m_bAirCleaner))
                WriteValueCB(CLI_NUM_DB, 44000, true);

            if (!IsCommunicating()) return false;

            // From here on a lost link returns false with an empty failure message.
            sFailureMessage = "";
            m_nOrgRXSpeedAt10V = -1;

            // TQ
            bool bWritePH08 = false;
            // With BW, 40607 and 40608 get opposite values from m_bTQ; without it, 40607, 40608
            // and 40612 are all written 0.
            if (m_bBW)
            {
                WriteValueCB(m_bTQ ? 0 : 1, 40607, false);
                WriteValueCB(m_bTQ ? 1 : 0, 40608, false);

                if (!IsCommunicating()) return false;

                if (!m_bTQ)
                {
                    int nVal = 0;
                    // Sensor type 1 gives 1, type 5 or any type from 7 up gives 2, and any other
                    // type or an air cleaner gives 0; for example type 8 writes 2.
                    if (m_nSensorTypeCA == 1 && !m_bAirCleaner) nVal = 1;
                    else if (m_nSensorTypeCA == 5 && !m_bAirCleaner) nVal = 2;
                    else if (m_nSensorTypeCA >= 7 && !m_bAirCleaner) nVal = 2;
                    WriteValueCB(nVal, 40612, false);
                    // Inside this branch m_bTQ is false, so this write and the one after the
                    // sensor blocks send 0 to 40608.
                    WriteValueCB(m_bTQ ? 1 : 0, 40608, false);

                    if (!IsCommunicating()) return false;

                    // Types 7 and 8 get their own fixed parameter sets; type 8 differs in PI25,
                    // PI35 and PK04 and does not touch 40618.
                    if (m_nSensorTypeCA == 7 && !m_bAirCleaner)
                    {
                        WriteValueCB(2, 43410, false); // PH04 = 2 kPa
                        WriteValueCB(2, 43411, false); // PH05 = 2 kPa
                        WriteValueCB(86, 43460, false); // PI24 = 86% debit nominal
                        WriteValueCB(80, 43461, false); // PI25 =  80% debit nominal
                        WriteValueCB(4, 43470, false); // PI34 = 4
                        WriteValueCB(4, 43471, false); // PI35 = 4

                        if (!IsCommunicating()) return false;

                        WriteValueCB(10, 43490, false); // PK14 = 10 kPa
                        WriteValueCB(10, 43491, false); // PK15 = 10 kPa
                        WriteValueCB(0, 40618, false);
                        WriteValueCB(3, 43480, false); // PK04 = 3 
                        WriteValueCB(2, 43481, false); // PK05 = 2 

                        // Only the type 7 set raises this flag, which later lets 3 go to 43482
                        // when m_bAF_PA is also set.
                        bWritePH08 = true;
                        if (!IsCommunicating()) return false;

                    }
                    else if (m_nSensorTypeCA == 8 && !m_bAirCleaner)
                    {
                        WriteValueCB(2, 43410, false); // PH04 = 2 kPa
                        WriteValueCB(2, 43411, false); // PH05 = 2 kPa
                        WriteValueCB(86, 43460, false); // PI24 = 86% de la débit nominal (débit de fonctionnement minimum)
                        WriteValueCB(86, 43461, false); // PI25 = 86% de la débit nominal

                        if (!IsCommunicating()) return false;

                        WriteValueCB(4, 43470, false); // PI34 = 4
                        WriteValueCB(24, 43471, false); // PI35 = 24
                        WriteValueCB(10, 43490, false); // PK14 = 10 kPa
                        WriteValueCB(10, 43491, false); // PK15 = 10 kPa
                        WriteValueCB(2, 43480, false); // PK04 = 2 
                        WriteValueCB(2, 43481, false); // PK05 = 2 

                        if (!IsCommunicating()) return false;

                    }

                    WriteValueCB(m_bTQ ? 1 : 0, 40608, false);
                }
                else
                    WriteValueCB(0, 40612, false);
            }
            else
            {

                WriteValueCB(0, 40607, false);
                WriteValueCB(0, 40608, false);
                WriteValueCB(0, 40612, false);

                if (!IsCommunicating()) return false;

            }

            // For RX, 40519 follows m_bAF_NONE and the 10 V speed is set only when m_nRxRPM_10V is
            // positive; for other units 40519 is written, as 0, only when m_bAF_NONE is set.
            if (RX)
            {
                WriteValueCB(m_bAF_NONE ? 1 : 0, 40519, false);
                // ВНИМАНИЕ!!! Для RX сразу устанавливается максимальная скорость на 10В
                if (m_nRxRPM_10V > 0)
                    SetSpeedRXat10V((short)m_nRxRPM_10V);

            }
            else if (m_bAF_NONE)
                WriteValueCB(0, 40519, false);

            WriteValueCB(m_bAF_PA ? 1 : 0, 40610, false);

            if (m_bAF_PA & bWritePH08)
                WriteValueCB(3, 43482, false);

            if (!IsCommunicating()) return false;

            // AirCleaner
            if (m_bAirCleaner)
            {
                WriteValueCB(0, 40220, false);
                WriteValueCB(1, 40203, false);
                WriteValueCB(2, 40223, false);
            }

            // The barcode patch runs only for a special-version barcode on a board with CID 26006
            // or more, K1 digit "0" and proportional bypass; it edits m_sOptions in memory and
            // saves it to REC_DATA with PROPORTIONAL_BYPASS = 1.
            if (m_bSpecialVersionBarcode && m_nCIDFromBoard >= 26006 && m_sDigitK1 == "0" && BYPASS_MOD)
            {
                System.Data.OleDb.OleDbConnection oledbCon = new System.Data.OleDb.OleDbConnection(string.Format("File Name= {0}", m_sUdl_dbEDNAQC));
                System.Data.SqlClient.SqlConnection sqlCon = new System.Data.SqlClient.SqlConnection(string.Format("Server={0};Database={1};User ID={2};Password={3};", oledbCon.DataSource, oledbCon.Database, m_gDB_QC_User, m_gDB_QC_Pswd));

                try
                {
                    sqlCon.Open();
                }
                catch (System.Data.SqlClient.SqlException ex)
                {
                    ShowMessage(ex.Message, false);
                    // A failed database open here makes setup return false with an empty message,
                    // after all board writes above were issued.
                    return false;
                }

                if (m_sOptions.Length > 6)
                {
                    // Insert followed by Remove replaces the single character at index 6; for
                    // example "ABCDEFGHI" with AF_BP becomes "ABCDEF8HI". The length guard makes
                    // sure index 6 exists.
                    m_sOptions = m_sOptions.Insert(6, AF_BP ? "8" : "4");
                    m_sOptions = m_sOptions.Remove(7, 1);
                }
                if (m_sOptions.Length > 22)
                {
                    // Same replacement at index 22 with "F", done only when the string has at
                    // least 23 characters.
                    m_sOptions = m_sOptions.Insert(22, "F");
                    m_sOptions = m_sOptions.Remove(23, 1);
                }

                string strSqlCommand = "UPDATE REC_DATA SET BARCODE = @BARCODE, PROPORTIONAL_BYPASS = 1 WHERE SERIAL_NUMBER = @SERIAL_NUMBER";
                System.Data.SqlClient.SqlCommand sqlCommand = new System.Data.SqlClient.SqlCommand(strSqlCommand, sqlCon);
                sqlCommand.CommandText = strSqlCommand;
                sqlCommand.Parameters.AddWithValue("@BARCODE", m_sOptions);
                sqlCommand.Parameters.AddWithValue("@SERIAL_NUMBER", m_sREC_SN ?? "");
                ExecuteQuerrySafe(sqlCon, sqlCommand);

                sqlCon.Close();
            }

            // Paramètre inversion flux
            if (m_nCIDFromBoard >= 26007)
            {
                WriteValueCB(1, 42505, false);
            }

            if (!IsCommunicating()) return false;

            return true;
        }

        /// <summary>
        /// Maps the type and board CID to a code: NC gives "T4" below CID 26006 and "T7" from it;
        /// BAP always gives "T7"; BACO gives "T7" below 26006 and "T8" from it; every other type
        /// gives "T8". For example NC with CID 26005 returns "T4".
        /// </summary>
        public string GetBA_AF_T(TYPE_BA typeBA)
        {
            if (typeBA == TYPE_BA.NC && m_nCIDFromBoard < 26006)
                return "T4";
            if ((typeBA == TYPE_BA.NC && m_nCIDFromBoard >= 26006) || typeBA == TYPE_BA.BAP || (typeBA == TYPE_BA.BACO && m_nCIDFromBoard < 26006))
                return "T7";

            return "T8";
        }

        //Записывает на плату параметры QC.
        //Вернет false, если связь с платой потеряна или регистры не прочитаны.
        public bool SetQCParam(ref string sStepID, ref string sFailureMessage)
        {
            // This text is returned by every false exit that does not set its own, including the
            // serial-number parse failure.
            sFailureMessage = "Erreur communication";

            if (!IsCommunicating()) return false;

            if (m_bBW)
            {
                WriteValueCB(m_bTQ ? 0 : 1, 40607, false);
                WriteValueCB(m_bTQ ? 1 : 0, 40608, false);
            }
            else
                m_bBW = false;

            // The three values start at 0 and are filled from registers 40055, 40101 and 40100
            // before any scaled flow is computed from them.
            short uValForUnit = 0;
            short uState = 0;
            short uValCust = 0;

            if (BYPASS_MOD && !RX)
            {
                // Non-RX units in bypass mode get 2 with AF_BP and 1 without; this write is not
                // recorded for restore.
                WriteValueCB(AF_BP ? 2 : 1, 40562, false);
            }

            // AirCleaner
            // Air cleaner doit être mis ON
            if (m_bAirCleaner)
            {
                WriteValueCB(0, 40501, false);
            }

            // Язык станции
            WriteValueCB(m_nLanguage, 40420, false);

            if (!IsCommunicating()) return false;

            {
                // The air-cleaner branch writes its own humidity sensor points; the later sensor
                // and potentiometer block runs only without an air cleaner.
                if (m_bAirCleaner)
                {
                    // Type de sonde
                    WriteValueCB(2, 40426, false);     // Humidity

                    WriteValueCB(10, 40438, false);
                    WriteValueCB(100, 40439, false);
                    WriteValueCB(200, 40440, false);	// 200 m3/h	
                    WriteValueCB(m_nQnominal, 40441, false);

                    if (!IsCommunicating()) return false;

                    if (CO2_TO_TEST)
                    {
                        // If any of the three registers cannot be read, the step ID and message
                        // are set and QC setup stops with false.
                        if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40055, ref uState))
                        {
                            sStepID = "STEP_SET_QC_PARAM";
                            sFailureMessage = "Relecture registre état impossible";
                            return false;
                        }

                        if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40101, ref uValForUnit) || !GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40100, ref uValCust))
                        {
                            sStepID = "STEP_SET_QC_PARAM";
                            sFailureMessage = "Relecture registre état impossible";
                            return false;
                        }

                        WriteValueCB(2, 40426, false);     // (RH%)
                        if (m_bPotentiometer)
                        {
                            WriteValueCB(20, 40438, false);
                            WriteValueCB(100, 40439, false);
                            // When uState is 3, fixed 20 and 100 are written; otherwise the flows
                            // come from the nominal flow, e.g. Qnominal 450 gives (int)(90 + 0.5)
                            // = 90 for 40440 and 450 for 40441.
                            if (uState != 3)
                                WriteValueCB(((int)(20 * m_nQnominal / 100.0 + 0.5)), 40440, false);
                            else
                                WriteValueCB(20, 40440, false);

                            if (uState != 3)
                                WriteValueCB(m_nQnominal, 40441, false);
                            else
                                WriteValueCB(100, 40441, false);

                            WriteValueCB(5, 40502, false);     // power 5
                        }

                        if (CO2_TO_TEST)
                        {
                            WriteValueCB(1, 40577, false);
                            WriteValueCB(m_nVMinCO2 * 10, 40580, false);
                            WriteValueCB(m_nVMaxCO2 * 10, 40581, false);
                            WriteValueCB(m_nMinCO2, 40582, false);
                            WriteValueCB(m_nMaxCO2, 40583, false);
                        }
                    }
                }

                // For the CT variants EnabletimeCT(false) disables the timer for QC and records
                // the register for restore.
                if (CT || CT_SpringReturn || CT_NoSMO)
                    EnabletimeCT(false);

                if (!IsCommunicating()) return false;

                DisablePostVentilationForQC();

                if (!IsCommunicating()) return false;

                // KWIN
                if (KWIN)
                {
                    // Only boards with CID 26002 or 26005 get 999 in 40586.
                    if (m_nCIDFromBoard == 26002 || m_nCIDFromBoard == 26005)
                        WriteValueCB(999, 40586, false, 70000);
                }

                // NV
                if (NV)
                {
                    // NEXT boards take this value in 43109, other boards in 40526.
                    WriteValueCB(10, GetTypeCB() == TYPE_CB.NEXT ? (ushort)43109 : (ushort)40526, false, 70000);
                    if (m_bSurfaceAFTSensor == true)
                    {
                        // The restore value is the fixed 120, so after QC this register is set to
                        // 120 rather than to what it held before.
                        WriteValueCB(0, 40554, false, 120);
                    }
                }

                if (!IsCommunicating()) return false;

                // A last argument of 70000 records the register so that its value from before QC
                // is read and written back by RestoreParamAfterQC.
                WriteValueCB(0, 40589, false, 70000);
                // Calibration...
                WriteValueCB(0, 40425, false, 70000);

                // RX units take -79 in 43601, other units in 40518; either way the previous value
                // is kept for restore.
                WriteValueCB(-79, RX ? (ushort)43601 : (ushort)40518, false, 70000);

                if (!IsCommunicating()) return false;

                // Restore value 1, so after QC 40519 is set to 1 whatever it held before.
                if (!m_bKWin && !RX && !AF_BP)
                    WriteValueCB(0, 40519, false, 1);   // AF-No

                // Стартовый момент
                WriteValueCB(m_nStartTorque, 40508, false, 70000);

                if (!IsCommunicating()) return false;

                // Qмин/qмакс
                if (!m_bAirCleaner && (CO2_TO_TEST || RH_TO_TEST || m_bPotentiometer))
                {
                    // Outside the air-cleaner branch, uState and the two flows are read here
                    // before any of them is used.
                    if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40055, ref uState))
                    {
                        sStepID = "STEP_SET_QC_PARAM";
                        sFailureMessage = "Relecture registre état impossible";
                        return false;
                    }

                    if (!GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40101, ref uValForUnit) || !GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), 40100, ref uValCust))
                    {
                        sStepID = "STEP_SET_QC_PARAM";
                        sFailureMessage = "Relecture registre état impossible";
                        return false;
                    }

                    WriteValueCB(2, 40426, false);     // (RH%)

                    if (!IsCommunicating()) return false;
                    if (m_bPotentiometer && m_nQnominal > 0)
                    {
                        // The lower voltage point is the customer flow (40100) as a percentage of
                        // the nominal flow, rounded, plus 1, and never below 20. For example, with
                        // uValCust 300 and Qnominal 450: 1 + (int)(0.5 + 66.7) = 68. The check on
                        // m_nQnominal > 0 guards against dividing by zero.
                        int uV = Math.Max(20, 1 + (int)(0.5 + 100.0 * uValCust / m_nQnominal));
                        WriteValueCB(uV, 40438, false);
                        WriteValueCB(100, 40439, false);
                        // With uState 3 the fixed 20 and 100 are written; otherwise 40440 is uV
                        // percent of nominal, e.g. uV 68 and Qnominal 450 give (int)(306 + 0.5) =
                        // 306.
                        if (uState != 3)
                            WriteValueCB(((int)(uV * m_nQnominal / 100.0 + 0.5)), 40440, false);
                        else
                            WriteValueCB(20, 40440, false);
                        if (uState != 3)
                            WriteValueCB(m_nQnominal, 40441, false);
                        else
                            WriteValueCB(100, 40441, false);

                        WriteValueCB(5, 40502, false);     // power 5
                    }
                    if (!IsCommunicating()) return false;
                    //Рассчет мин И макс рел.влажности
                    if (RH_TO_TEST)
                    {
                        // Voltages are written times ten: m_nVMinRH 2 sends 20.
                        WriteValueCB(m_nVMinRH * 10, 40580, false);
                        WriteValueCB(m_nVMaxRH * 10, 40581, false);
                        WriteValueCB(m_nMinRH, 40582, false);
                        WriteValueCB(m_nMaxRH, 40583, false);
                        if (!IsCommunicating()) return false;
                    }

                    //Рассчет нижнего предела СО2 или R.H./CO2
                    if (CO2_TO_TEST)
                    {
                        // The CO2 points replace the 40438 to 40441 values written for the
                        // potentiometer above. With uState not 3, 40440 is m_nQMinCO2 percent of
                        // uValForUnit: 30 and 400 give (int)(120 + 0.5) = 120. When RH is also
                        // tested, 40577 is set to 1 while 40580 to 40583 keep the RH limits.
                        WriteValueCB(m_nVMinCO2 * 10, 40438, false);
                        WriteValueCB(m_nVMaxCO2 * 10, 40439, false);
                        if (uState != 3)
                            WriteValueCB(((int)(m_nQMinCO2 * uValForUnit / 100.0 + 0.5)), 40440, false);
                        else
                            WriteValueCB(m_nQMinCO2, 40440, false);

                        if (uState != 3)
                            WriteValueCB(((int)(m_nQMaxCO2 * uValForUnit / 100.0 + 0.5)), 40441, false);
                        else
                            WriteValueCB(m_nQMaxCO2, 40441, false);
                        if (RH_TO_TEST)
                            WriteValueCB(1, 40577, false);

                        if (!IsCommunicating()) return false;
                    }
                    else if (RH_TO_TEST)
                    {
                        // RH alone uses the same scheme with the RH limits and flows.
                        WriteValueCB(m_nVMinRH * 10, 40438, false);
                        WriteValueCB(m_nVMaxRH * 10, 40439, false);
                        if (uState != 3)
                            WriteValueCB(((int)(m_nQMinRH * uValForUnit / 100.0 + 0.5)), 40440, false);
                        else
                            WriteValueCB(m_nQMinRH, 40440, false);
                        if (uState != 3)
                            WriteValueCB(((int)(m_nQMaxRH * uValForUnit / 100.0 + 0.5)), 40441, false);
                        else
                            WriteValueCB(m_nQMaxRH, 40441, false);

                        if (!IsCommunicating()) return false;
                    }
                }

                //MODbus alarm delay
                if (!UPDATE_ONLY && (HasFieldBusExtender() || (TestHMI() && Q_HMI > 0)))
                    WriteValueCB(GetTypeCB() == TYPE_CB.NEXT ? 2 : 1, 40611, false, 0);

                // Without an air cleaner these three registers are set with their values kept for
                // restore; with an air cleaner and BW without TQ, 40612 is set from the sensor
                // type instead.
                if (!m_bAirCleaner)
                {
                    WriteValueCB(0, 40548, false, 70000);
                    WriteValueCB(0, 40549, false, 70000);
                    WriteValueCB(1, 40228, false, 70000);
                }

                else if (m_bBW && !m_bTQ)
                {
                    // Here type 1 or any type from 7 up gives 1 and type 5 gives 2, a different
                    // mapping from the one in DoSetup.
                    int nVal = 0;
                    if (m_nSensorTypeCA == 1 || m_nSensorTypeCA >= 7) nVal = 1;       // CO2 only 
                    else if (m_nSensorTypeCA == 5) nVal = 2;                                // PZ and CO2                
                    WriteValueCB(nVal, 40612, false);
                }

                if (!IsCommunicating()) return false;

                // Only NEXT boards get the values below, the serial number parts and the unit
                // name.
                if (GetTypeCB() == TYPE_CB.NEXT)
                {
                    WriteValueCB(0, 40504, false);
                    WriteValueCB(0, 40596, false);

                    if (KWIN)
                    {
                        WriteValueCB(2, 42300, false);
                        // Only the four listed m_nRecCID_PS values change 40559 and 40599; any
                        // other value leaves them as they are.
                        if (m_nRecCID_PS == 886666)
                        {
                            WriteValueCB(57, 40559, false);
                            WriteValueCB(54, 40599, false);
                        }
                        else if (m_nRecCID_PS == 886506)
                        {
                            WriteValueCB(53, 40559, false);
                            WriteValueCB(54, 40599, false);
                        }
                        else if (m_nRecCID_PS == 886667)
                        {
                            WriteValueCB(70, 40559, false);
                            WriteValueCB(72, 40599, false);
                        }
                        else if (m_nRecCID_PS == 886508)
                        {
                            WriteValueCB(68, 40559, false);
                            WriteValueCB(72, 40599, false);
                        }
                    }
                    else
                    {
                        if (m_nRecCID_PS == 886508)
                        {
                            WriteValueCB(75, 40559, false);
                            WriteValueCB(72, 40599, false);
                        }
                    }

                    if (!IsCommunicating()) return false;

                    // Модель вентустановки
                    int nID = 0;
                    try
                    {
                        // A serial number that does not parse as a 32-bit integer shows the parse
                        // error and stops with false.
                        nID = Convert.ToInt32(REC_SN);
                    }
                    catch (FormatException ex)
                    {
                        ShowMessage(ex.Message, false);
                        return false;
                    }


                    short nIDHead = 0;
                    short nNumber = 0;

                    // The two values written to 49158 and 49159 come from REC_SN through
                    // BuildNumberSN_AHU.
                    ZalleTo.ZalleTo.BuildNumberSN_AHU(REC_SN, ref nIDHead, ref nNumber);

                    WriteValueCB(nIDHead, 49158, false);
                    WriteValueCB(nNumber, 49159, false);

                    // Имя вентустановки
                    string str44004 = m_sUnitName;
                    string str44020 = "";
                    string str44030 = "";

                    // Repeated spaces are collapsed in this copy only; when a split point is found
                    // below, all three parts are cut from the unaltered m_sUnitName instead.
                    for (; str44004.IndexOf("  ") >= 0; str44004 = str44004.Replace("  ", " ")) ;

                    // Splits the unit name at the first " <digit>", whichever digit it is. For
                    // example, "AHU X 450 HP 2" gives "AHU X", 450 and "HP 2". A non-numeric
                    // middle part is written as 0.
                    int startIndex = -1;
                    for (int i = 0; startIndex < 0 && i + 1 < m_sUnitName.Length; i++)
                        if (m_sUnitName[i] == ' ' && m_sUnitName[i + 1] >= '0' && m_sUnitName[i + 1] <= '9')
                            startIndex = i;

                    if (startIndex >= 0)
                    {
                        // The middle part ends at the next space or at the end of the name; with
                        // no further space the third part is empty.
                        int secondSpaceIndex = m_sUnitName.IndexOf(" ", startIndex + 1);
                        secondSpaceIndex = secondSpaceIndex < 0 ? m_sUnitName.Length : secondSpaceIndex;
                        str44004 = m_sUnitName.Substring(0, startIndex);
                        str44020 = m_sUnitName.Substring(startIndex + 1, (secondSpaceIndex) - startIndex - 1);
                        str44030 = secondSpaceIndex < m_sUnitName.Length ? m_sUnitName.Substring(secondSpaceIndex + 1) : "";
                    }

                    if (!IsCommunicating()) return false;

                    ushort nStrNum = 0;
                    try
                    {
                        // With no split point str44020 is empty, which also throws FormatException
                        // here and leaves 0.
                        nStrNum = Convert.ToUInt16(str44020);
                    }
                    catch (FormatException)
                    {
                    }

                    // The first part goes to 44004 with a size argument of 8 and the third part to
                    // 44030 with 4.
                    WriteTextToCB(str44004, 44004, 8);
                    WriteValueCB(nStrNum, 44020, false);
                    WriteTextToCB(str44030, 44030, 4);
                }

                // This one REC_ID gets a fixed set of points without restore tracking, so they
                // stay after QC.
                if (REC_ID == 884153)
                {
                    WriteValueCB(300, 40428, false);
                    WriteValueCB(600, 40429, false);
                    WriteValueCB(750, 40430, false);

                    WriteValueCB(20, 40438, false);
                    WriteValueCB(60, 40439, false);

                    WriteValueCB(300, 40440, false);
                    WriteValueCB(750, 40441, false);

                    WriteValueCB(1, 40431, false);
                    WriteValueCB(750, 40434, false);
                    WriteValueCB(140, 40435, false);
                    WriteValueCB(100, 40432, false);
                    WriteValueCB(750, 40436, false);
                    WriteValueCB(170, 40437, false);
                    WriteValueCB(100, 40433, false);

                    WriteValueCB(190, 40425, false);

                    WriteValueCB(8553, 40458, false);
                }

                if (!IsCommunicating()) return false;

            }
            return true;
        }

        //////////////////////////////////////////////////
        /// Отключение пост-вентиляции на время QC
        private void DisablePostVentilationForQC()
        {
            // Only KWIN or KWOUT units get 1 in 48001, with restore value 0; RestoreParamAfterQC
            // writes that 0 after every other register.
            if (KWIN || KWOUT)
                WriteValueCB(1, 48001, false, 0);
        }

        // Востановить параметры
        public bool RestoreParamAfterQC(ref string sStepID, ref string sMessage)
        {
            // QC read and write bookkeeping is cleared and the group index reset before the
            // restore writes are issued.
            ResetGroupToRead();
            m_mapRegisterToTimeRead.Clear();
            m_mapRegisterToTimeWrite.Clear();
            m_mapRegisterToRetryRead.Clear();
            m_mapRegisterToRetryWrite.Clear();
            m_arRegistersToWrite.Clear();
            m_arValuesToWrite.Clear();
            m_nIndexGroupToRead = 0;

            m_modbus.ResetReceivedValues();

            sStepID = "";
            sMessage = "";
            m_nParamRestored = 1;

            // Запись восстановленных значений
            foreach (KeyValuePair<ushort, int> mp in m_mapRegisterToValueRestore)
            {
                // A value still at 70000 means the register's value from before QC was never read.
                // The method stops at the first such entry, after the writes for entries met
                // earlier in the loop.
                if (mp.Value >= 70000)
                {
                    sStepID = "STEP_RESTORE_PAR";
                    sMessage = "Reset paramètres échoué";
                    return false;
                }

                // 48001 is held back here and written after all other registers.
                if (mp.Key == 48001)
                {
                }
                else
                    WriteValueCB(mp.Value, mp.Key, false);
            }

            if (m_mapRegisterToValueRestore.ContainsKey(48001))
                WriteValueCB(m_mapRegisterToValueRestore[48001], 48001, false);

            // The counters used by CheckRestoredValues start from zero for the new restore pass.
            m_nReadCriticalParamQRetry = 0;
            m_nReadCriticalParamQ = 0;
            return true;
        }

        // Проверка сохраненных значений. nRegisterFailed - регистр, значение которого не совпало с записанным, nExpectedValue - которое должно быть, nReadValue - которое записалось
        public bool CheckRestoredValues(ref int nRegisterFailed, ref int nExpectedValue, ref int nReadValue)
        {
            // Meant to be called repeatedly: each call drops the registers that already read back
            // their restore value and stops at the first one that does not.
            nRegisterFailed = -1;
            List<ushort> arRegistersFound = new List<ushort>();

            foreach (KeyValuePair<ushort, int> mp in m_mapRegisterToValueRestore)
            {
                short nRegValue = -2;
                // A register fails when no value was received for it or the received value differs
                // from the restore value cast to short.
                if (!(GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), mp.Key, ref nRegValue) && (nRegValue == (short)mp.Value)))
                {
                    // After three retry rounds the register, expected value and read value are
                    // reported; nReadValue starts at -2 before the read.
                    if (m_nReadCriticalParamQRetry >= 3)
                    {
                        nRegisterFailed = mp.Key;
                        nExpectedValue = mp.Value;
                        nReadValue = nRegValue;
                    }
                    else
                    {
                        int nIndex = -1;
                        // If the register is still queued, its pending value is set back to the
                        // restore value.
                        for (short i = 0; nIndex < 0 && i < m_arRegistersToWrite.Count; i++)
                            nIndex = m_arRegistersToWrite[i] != mp.Key ? -1 : i;

                        if (nIndex >= 0)
                            m_arValuesToWrite[nIndex] = (mp.Value);

                        // The counter gives one rewrite on the first failing call and then one
                        // every 125 calls: the first call takes it from 0 to 1 and queues the
                        // write; calls that find 1 to 124 only count; the call that finds 125
                        // queues again, resets it to 0 and counts a retry. The write is added only
                        // when a value was received and the register is not already queued.
                        if (m_nReadCriticalParamQ++ > 124 || m_nReadCriticalParamQ == 1)
                        {
                            if (GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), mp.Key, ref nRegValue) && nIndex < 0)
                            {
                                m_arRegistersToWrite.Add(mp.Key);
                                m_arValuesToWrite.Add(mp.Value);
                            }

                            if (m_nReadCriticalParamQ != 1)
                                m_nReadCriticalParamQ = 0;
                        }
                        if (m_nReadCriticalParamQ == 0)
                            m_nReadCriticalParamQRetry++;
                    }

                    // Only one failing register is handled per call; later entries wait for the
                    // next call.
                    break;
                }

                // Each matching register resets both counters.
                m_nReadCriticalParamQ = 0;
                m_nReadCriticalParamQRetry = 0;

                arRegistersFound.Add(mp.Key);
            }

            // Matched registers are removed from both maps after the loop, since a Dictionary
            // cannot change while it is enumerated.
            for (short i = 0; i < arRegistersFound.Count; i++)
            {
                if (m_mapRegisterToValueRestore.ContainsKey(arRegistersFound[i]))
                {
                    m_mapRegisterToValueRestore.Remove(arRegistersFound[i]);
                    m_mapRegistersReadRequested.Remove(arRegistersFound[i]);
                }

            }

            // Once every register has matched, 40585 is set to 1 for litre-per-second units and
            // the check reports success.
            if (m_mapRegisterToValueRestore.Count == 0)
            {
                if (m_bLiterPerSecond)
                    WriteValueCB(1, 40585, false);

                return true;
            }

            return false;
        }

        public void NewTest()
        {
            m_nParamRestored = -1;

            REC_ORDER = "";
            REC_OPTION = "";
            REC_SN = "";

            //Вентилятор не инверсирован
            INVERSE = false;

        }

        public override void ResetReadingInfo()
        {
            base.ResetReadingInfo();
        }

        public override void ReadDoneEvent(Dictionary<int, int> mapRegValRec)
        {
            // A null map returns without calling the base handler.
            if (mapRegValRec == null)
                return;

            foreach (KeyValuePair<int, int> mpRegVal in mapRegValRec)
            {
                // Only registers still waiting for their value from before QC (70000) take the
                // value just read; fixed restore values are left alone.
                ushort nRegister = (ushort)mpRegVal.Key;
                //Записываем считанные параметры
                if (m_mapRegisterToValueRestore.ContainsKey(nRegister) && m_mapRegisterToValueRestore[nRegister] == 70000)
                    m_mapRegisterToValueRestore[nRegister] = mpRegVal.Value;
            }

            base.ReadDoneEvent(mapRegValRec);
        }

        public override void WriteDoneEvent(ComWriteDoneEventArgs arEventWriteDone)
        {
            base.WriteDoneEvent(arEventWriteDone);

            if (arEventWriteDone == null)
                return;
        }//override WriteDoneEvent

        public void EnabletimeCT(bool bEnable = true)
        {
            ushort nRegCT = 40598;

            if (bEnable == false)
            {
                // Non-NEXT boards get 1 in 48000 with restore value 0; NEXT boards get 0 in 40598
                // with the old value kept for restore.
                if (GetTypeCB() != TYPE_CB.NEXT)
                    WriteValueCB(1, 48000, false, 0);
                else
                    WriteValueCB(0, nRegCT, false, 70000);    //disable
            }
            else
            {
                if (GetTypeCB() != TYPE_CB.NEXT)
                    WriteValueCB(0, 48000, false);
                else    //next
                {
                    // On NEXT boards 40598 is set to 30; a recorded real value is dropped from the
                    // restore map so the restore does not overwrite the 30, while a pending 70000
                    // entry stays.
                    if (m_mapRegisterToValueRestore.ContainsKey(nRegCT) && m_mapRegisterToValueRestore[nRegCT] < 70000)
                    {
                        WriteValueCB(30, nRegCT, false);
                        m_mapRegisterToValueRestore.Remove(nRegCT);
                    }
                    else
                        WriteValueCB(30, nRegCT, false);
                }

            }
        }

        /// <summary>
        /// nValueToRestore decides restore tracking: the default 70001 records nothing, 70000
        /// records the register's current value, and any lower value is the fixed value to write
        /// back after QC. 32-bit writes are never recorded.
        /// </summary>
        protected void WriteValueCB(int nValue, ushort nRegister, bool b32, int nValueToRestore = 70001)
        {
            if (!b32 && nValueToRestore < 70001)
            {
                // Only the first record counts, so a second QC write to the same register cannot
                // replace the value kept from before QC.
                if (!m_mapRegisterToValueRestore.ContainsKey(nRegister))
                {
                    m_mapRegisterToValueRestore.Add(nRegister, nValueToRestore);
                    short nValueReceived = -2;
                    if (nValueToRestore == 70000)
                    {
                        // If a value has already been received it is stored at once; otherwise the
                        // entry stays 70000 until ReadDoneEvent fills it.
                        if (GetRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister, ref nValueReceived))
                            m_mapRegisterToValueRestore[nRegister] = nValueReceived;
                    }
                }
                m_modbus.RemoveRegisterValueReceived((ushort)Convert.ToInt32(m_sModbusAddress), nRegister);
            }

            WriteValueToControlBoard(nValue, nRegister, b32);
        }

        public override void WriteRegistersAsynchronous()
        {
            bool bRestoreValueAwaited = false;
            // If any queued register still waits for its value from before QC, a read is started
            // instead of the writes.
            for (short i = 0; !bRestoreValueAwaited && i < m_arRegistersToWrite.Count; i++)
                bRestoreValueAwaited = m_mapRegisterToValueRestore.ContainsKey(m_arRegistersToWrite[i]) && m_mapRegisterToValueRestore[m_arRegistersToWrite[i]] == 70000;


            if (bRestoreValueAwaited)
            {
                ReadRegistersAsynchronous(0, 0);
                return;
            }

            base.WriteRegistersAsynchronous();
        }

        public override void WriteValueToCB(int nValue, ushort nRegister, bool b32)
        {
            // Writes to a register whose value from before QC is still unknown are skipped here.
            if (m_mapRegisterToValueRestore.ContainsKey(nRegister) && m_mapRegisterToValueRestore[nRegister] == 70000)
                return;

            base.WriteValueToCB(nValue, nRegister, b32);
        }

        public string GetCodeManual(TYPE_MANUAL typeManual, short nLanguageNum, ref short nCustomerInTable)
        {
            string sLangManual = "";
            nCustomerInTable = -1;

            DataRow[] arRows = null;
            // The rows are those for the current customer or for CLINUM 0, taken from the table
            // that matches the manual type; any other type returns "" with nCustomerInTable left
            // at -1.
            if (typeManual == TYPE_MANUAL.MI)
                arRows = m_dataMI.Select(string.Format("CLINUM = {0} OR CLINUM = 0", CLI_NUM_DB));
            else if (typeManual == TYPE_MANUAL.MC)
                arRows = m_dataMC.Select(string.Format("CLINUM = {0} OR CLINUM = 0", CLI_NUM_DB));
            else if (typeManual == TYPE_MANUAL.SCH)
                arRows = m_dataSCH.Select(string.Format("CLINUM = {0} OR CLINUM = 0", CLI_NUM_DB));
            else
                return sLangManual;

            // No rows at all sets nCustomerInTable to 0.
            if (arRows.Length == 0)
            {
                nCustomerInTable = 0;
                return "";
            }

            short nCondNum = 0;
            short nLabelWoCustomer = 0;

            // The first row whose Condition evaluates to 1 is chosen; rows before it with CLINUM 0
            // are counted.
            for (nCondNum = 0; nCondNum < arRows.Length; nCondNum++)
            {
                string sCondition = arRows[nCondNum]["Condition"].ToString();
                if (ComputeExpression(sCondition) == 1)
                {
                    break;
                }
                nLabelWoCustomer = (short)(arRows[nCondNum]["CLINUM"].ToString() == "0" ? nLabelWoCustomer + 1 : nLabelWoCustomer);
            }

            if (nCondNum >= arRows.Length)
            {
                // If no condition matched, nCustomerInTable becomes 0 only when every row had
                // CLINUM 0, and stays -1 when any customer row was present; e.g. two rows, both
                // CLINUM 0 and both false, give 0.
                nCustomerInTable = (short)(nLabelWoCustomer == arRows.Length ? 0 : nCustomerInTable);
                return "";
            }

            nCustomerInTable = 1;

            DataRow row = arRows[nCondNum];

            // nLanguageNum 1 selects m_nLanguage, any other number m_nLanguage2. Indexes 0, 8 and
            // 10 read the GB column; -1 or any unlisted index gives "". For example index 2
            // returns the DE text.
            short nLang = nLanguageNum == 1 ? m_nLanguage : m_nLanguage2;
            // Помещение имени языков данных в строку
            if (nLang == 0)
                sLangManual = row["GB"].ToString();
            else if (nLang == 1)
                sLangManual = row["FR"].ToString();
            else if (nLang == 2)
                sLangManual = row["DE"].ToString();
            else if (nLang == 3)
                sLangManual = row["NL"].ToString();
            else if (nLang == 4)
                sLangManual = row["SV"].ToString();
            else if (nLang == 5)
                sLangManual = row["DA"].ToString();
            else if (nLang == 6)
                sLangManual = row["NO"].ToString();
            else if (nLang == 7)
                sLangManual = row["PO"].ToString();
            else if (nLang == 8)
                sLangManual = row["GB"].ToString();
            else if (nLang == 9)
                sLangManual = row["IT"].ToString();
            else if (nLang == 10)
                sLangManual = row["GB"].ToString();
            else if (nLang == -1)
                sLangManual = "";

            return sLangManual;
        }
    }
}
