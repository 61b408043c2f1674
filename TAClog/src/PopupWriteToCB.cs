/*
 * Reads a register file the user picks, writes each value that differs from the device, reads the
 * written registers back to confirm them, then resets the device, with progress shown in this
 * popup. The constructor applies the configured texts and wires three dispatcher timers that run
 * as a chain. The OK handler parses the file into m_mapDataReadPrev and the selected configured
 * entries, then starts the write timer. The write tick enables the read-back timer when it
 * finishes, and a successful read-back enables the reset timer. The internal value DATA_WRITE_STEP
 * is incremented as each phase ends, and is set to -1 on a timeout or -2 on a mismatch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.IO;
using System.Windows.Threading;
using IxteTix;

namespace TAClog
{
    /// <summary>
    /// Interaction logic for PopupWriteToCB.xaml
    /// </summary>
    public partial class PopupWriteToCB : PopupSet
    {
        /// <summary>
        /// Messages and buttons whose CONDITION is non-empty and does not evaluate to 1 are
        /// skipped, so when several entries of one type match, the last one applied wins. The
        /// timers are only wired here and stay disabled until the OK handler starts the write
        /// phase.
        /// </summary>
        public PopupWriteToCB(PopupConfigured popupConfigured, string sFileSaved, List<DataLog> listDataLog) : base(popupConfigured)
        {
            InitializeComponent();

            if (POPUP_CONFIGURED != null)
            {
                foreach (MessageScreen messageScreen in POPUP_CONFIGURED.LIST_MESSAGES)
                {
                    if ((messageScreen.CONDITION != "") && (dataFunction.ComputeExpression(messageScreen.CONDITION, true) != 1)) continue;

                    if (messageScreen.TYPE == "labelTitle") this.Title = (labelTitle.Text = dataFunction.GetTextTranslated(messageScreen.TEXT));
                    else if (messageScreen.TYPE == "labelInstruction") labelInstruction.Text = dataFunction.GetTextTranslated(messageScreen.TEXT);
                }
                foreach (ButtonScreen buttonScreen in POPUP_CONFIGURED.LIST_BUTTONS)
                {
                    if ((buttonScreen.CONDITION != "") && (dataFunction.ComputeExpression(buttonScreen.CONDITION, true) != 1)) continue;

                    if (buttonScreen.NAME == "labelOK") labelOK.Text = dataFunction.GetTextTranslated(buttonScreen.TEXT);
                    else if (buttonScreen.NAME == "labelCancel") labelCancel.Content = dataFunction.GetTextTranslated(buttonScreen.TEXT);
                }
            }

            m_sFileSaved = sFileSaved;
            m_listDataSaveOrg = listDataLog;
            // No interval is set for the write timer here; the OK handler sets it to 1 ms just
            // before enabling it.
            m_timerDataWrite.IsEnabled = false;
            m_timerDataWrite.Tick += new EventHandler(timerDataWrite_Tick);
            m_timerDataReadBack.IsEnabled = false;
            // TimeSpan(long) counts 100-nanosecond ticks, so 100 here is 10 microseconds.
            m_timerDataReadBack.Interval = new TimeSpan(100);
            m_timerDataReadBack.Tick += new EventHandler(timerDataReadBack_Tick);
            m_timerResetCB.IsEnabled = false;
            // 100000 ticks is 10 ms, so the reset phase's limit of 500 ticks matches its 5 second
            // limit only at the nominal rate.
            m_timerResetCB.Interval = new TimeSpan(100000);
            m_timerResetCB.Tick += new EventHandler(timerResetCB_Tick);
        }

        /// <summary>
        /// Shows the pressed image while the button is held; the release handler restores the
        /// normal image.
        /// </summary>
        private void rectCancel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            imageRectCancel.ImageSource = new BitmapImage(new Uri("pack://application:,,,/TAClog;component/Images/btn_two_row_pressed.png"));
        }

        private void rectCancel_MouseUp(object sender, MouseButtonEventArgs e)
        {
            imageRectCancel.ImageSource = new BitmapImage(new Uri("pack://application:,,,/TAClog;component/Images/btn_two_row.png"));
            // Closes with "labelCancel", the same name used when the file dialog is dismissed or
            // the file cannot be read.
            Close("labelCancel");
        }

        private void rectOK_MouseDown(object sender, MouseButtonEventArgs e)
        {
            imageRectOK.ImageSource = new BitmapImage(new Uri("pack://application:,,,/TAClog;component/Images/btn_two_row_pressed.png"));
        }

        private void rectOK_MouseUp(object sender, MouseButtonEventArgs e)
        {
            imageRectOK.ImageSource = new BitmapImage(new Uri("pack://application:,,,/TAClog;component/Images/btn_two_row.png"));
            // The read-back tick sets this text after it stops, so from then on the same button
            // only closes the popup. A configured translation equal to "OK" would also take this
            // path.
            if (labelOK.Text == "OK")
            {
                this.Close("labelOK");

                return;
            }

            // A second click while the write timer runs is ignored, so the file is not parsed
            // again into the same map.
            if (m_timerDataWrite.IsEnabled) return;
            
            // Every button, including the close cross, is hidden for the run; the read-back and
            // reset ticks or a timeout show them again.
            rectOK.Visibility = labelOK.Visibility = rectCancel.Visibility = labelCancel.Visibility = imageCross.Visibility = Visibility.Collapsed;
            short nOptionCSV = 2;  // 1,2,3,4

            // restore m_sDirApp
            if (m_sDirApp.IndexOf("file:\\") == 0) m_sDirApp = m_sDirApp.Remove(0, 6);

            // The dialog opens in the application directory, and RestoreDirectory puts the process
            // working directory back after it closes.
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.InitialDirectory = m_sDirApp;
            dlg.Filter = "CSV files (*.CSV)|*.CSV|text files (*.txt)|*.txt";
            dlg.FilterIndex = 1;
            dlg.RestoreDirectory = true;
            // Process open file dialog box results
            if ((dlg.ShowDialog() == false) || (dlg.FileName == ""))
            {
                // A dismissed dialog or an empty file name ends the popup as a cancel.
                Close("labelCancel");

                return;
            }

            // Filter 2 (*.txt) selects option 1, with tab-separated fields. Filter 1 (*.CSV)
            // selects option 2, with ';' fields, which the loop below may refine to option 3 or 4.
            nOptionCSV = (short)((dlg.FilterIndex == 2) ? 1 : 2);
            m_sFileSaved = dlg.FileName;
            StreamReader sr = null;
            try
            {
                sr = File.OpenText(m_sFileSaved);
                char[] charSeparators = new char[] { '\t' };
                char[] charSeparatorsSpace = new char[] { ' ' };
                char[] charSeparatorsDate = new char[] { '/' };
                char[] charSeparatorsTime = new char[] { ':' };
                // Column holding the value, while the register is always column 0; option 3 moves
                // the value to column 1.
                short nIndexParam = 2;


                if (nOptionCSV == 2)
                {
                    charSeparators[0] = ';';
                    charSeparatorsDate[0] = '.';
                }
                string[] arrDate = null;
                bool bIsheaderOK = false;
                bool bIsFormatRead = true;
                bool bIsSpaceFormat = false;
                DateTime dtHeader = DateTime.Now;
                // Each register keeps the first value found for it, and later duplicates are
                // ignored.
                while (sr.Peek() >= 0)
                {
                    string line = sr.ReadLine();
                    string[] valueLine = line.Split(charSeparators);
                    // Option 2 inspects every line until it settles on a format, and option 1
                    // inspects only the first line. Any line with exactly two fields marks the
                    // file as space format.
                    if (nOptionCSV == 2 || bIsFormatRead)
                    {
                        bIsFormatRead = false;
                        bIsSpaceFormat |= (valueLine.Length == 2);
                        // A header line has exactly two dots and a colon after the last dot, in
                        // the pattern "dd.mm.yyyy hh:mm".
                        if ((line.Count(x => x == '.') == 2) && (line.Count(x => x == ':') >= 1) && line.LastIndexOf('.') < line.IndexOf(':'))
                        {
                            arrDate = line.Trim().Split(charSeparatorsSpace);
                            bIsheaderOK = (arrDate.Length >= 2);
                            // In option 2 a header switches to option 3: ';' fields with the value
                            // in column 1. After that this block is skipped, because nOptionCSV is
                            // no longer 2 and bIsFormatRead is false.
                            if (nOptionCSV == 2)
                            {
                                charSeparators[0] = ';';
                                charSeparatorsDate[0] = '.';
                                nIndexParam = 1;
                                nOptionCSV = 3;
                                bIsSpaceFormat = true;
                            }
                            // A trailing ';' stuck to the last header token is trimmed off.
                            if (bIsheaderOK && (arrDate[arrDate.Length - 1].IndexOf(';') == (arrDate[arrDate.Length - 1].Length - 1)))
                            {
                                arrDate[arrDate.Length - 1] = arrDate[arrDate.Length - 1].Substring(0, arrDate[arrDate.Length - 1].Length - 1);
                            }
                            continue;
                        }
                        else if (nOptionCSV == 2 && (!bIsSpaceFormat))
                        {
                            // Option 2 with neither a two-field line nor a header becomes option
                            // 4: ';' fields with the value still in column 2, and later lines skip
                            // this block.
                            nOptionCSV = 4;
                        }
                        // Until a header is seen, lines that reach here are dropped. In options 1
                        // and 4 that affects only the first line; space-format option 2 keeps
                        // dropping lines until a header turns it into option 3.
                        if (!bIsheaderOK) continue;
                    }
                    // Outside option 3, space-format rows need at least five fields and are
                    // skipped otherwise.
                    if ((!(nOptionCSV == 3)) && bIsSpaceFormat)
                    {
                        bIsFormatRead = false;
                        if (valueLine.Length < 5) continue;
                        arrDate = valueLine[4].Split(charSeparatorsSpace);
                    }
                    ushort nRegister = 0;
                    ushort nNValue = 1;
                    int nValue = 0;
                    // A row with a blank or non-numeric cell is skipped. Only FormatException is
                    // caught here; an overflow or a missing column reaches the outer catch and
                    // closes the popup.
                    try
                    {
                        nRegister = (ushort)Convert.ToInt32(valueLine[0]);
                        nNValue = (nOptionCSV == 1 && valueLine.Length > 3) ? (ushort)Convert.ToInt32(valueLine[3]) : nNValue;
                        // An empty value cell counts as 0. For example, in option 4 the row
                        // "12;x;345" gives register 12 and value 345.
                        nValue = valueLine[nIndexParam] == "" ? 0 : Convert.ToInt32(valueLine[nIndexParam]);
                    }
                    catch (FormatException)
                    {
                        continue;
                    }
                    if (!m_mapDataReadPrev.ContainsKey(nRegister))
                    {
                        m_mapDataReadPrev.Add(nRegister, nValue);
                    }
                }
                // The write phase starts only when the file yielded at least one register.
                if (m_mapDataReadPrev.Count > 0) // Write the data first
                {
                    m_listDataSave = new List<DataLog>();
                    foreach (DataLog dataLogTmp in m_listDataSaveOrg)
                    {
                        // Only configured entries marked WRITE, whose register appears in the file
                        // and whose CONDITION passes, are kept, in configured order.
                        if (m_mapDataReadPrev.ContainsKey(dataLogTmp.REGISTER) && dataLogTmp.WRITE)
                        {
                            if ((dataLogTmp.CONDITION != "") && (dataFunction.DATA_TAC.ComputeExpression(dataLogTmp.CONDITION, true) != 1))
                                continue;
                            // The total is twice the sum of the selected delays and is the
                            // progress denominator. For example, delays 10 and 20 give 60, so one
                            // full pass (30) shows half the bar.
                            m_nTotalTime += 2 * dataLogTmp.DELAY_NEXT_WRITE;
                            m_listDataSave.Add(dataLogTmp);
                        }
                    }

                    // When the total is zero, because nothing matched or every delay is zero, no
                    // timer starts here.
                    if (m_nTotalTime > 0)
                    {
                        // Before any file value is written, the settings configured on the OK
                        // button are applied. Internal values are set directly; other settings are
                        // written to the device, with LENGTH > 1 passed as the flag.
                        if (POPUP_CONFIGURED != null)
                        {
                            foreach (ButtonScreen buttonScreen in POPUP_CONFIGURED.LIST_BUTTONS)
                            {
                                if ((buttonScreen.CONDITION != "") && (dataFunction.ComputeExpression(buttonScreen.CONDITION, true) != 1))
                                    continue;

                                if (buttonScreen.NAME == labelOK.Name)
                                {
                                    foreach (dataFunction function in buttonScreen.LIST_SETTINGS)
                                    {
                                        if ((function.CONDITION_TO_SHOW == "") || (dataFunction.ComputeExpression(function.CONDITION_TO_SHOW, true) == 1))
                                        {
                                            if (dataFunction.DATA_TAC.IsInternalValue(function.GetNameTextID()))
                                            {
                                                dataFunction.DATA_TAC.SetInternalValue(function.GetNameTextID(), function.GetValueSet(), false);
                                            }
                                            else
                                            {
                                                dataFunction.DATA_TAC.WriteValueToCB(function.GetSetValue(), function.REGISTER, function.LENGTH > 1);
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // The first tick comes after 1 ms (10000 ticks), and the progress bar
                        // starts at zero.
                        m_timerDataWrite.Interval = new TimeSpan(10000);
                        m_nCurrentTime = 0;
                        m_timerDataWrite.IsEnabled = true;
                        progressWrite.Visibility = Visibility.Visible;
                        progressWrite.Value = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure while reading or parsing shows its message and closes the popup as a
                // cancel; the finally block closes the reader in every case.
                Console.WriteLine("The file could not be read:");
                Console.WriteLine(ex.Message);
                MessageBox.Show(ex.Message, "The file could not be read!");
                Close("labelCancel");
            }
            finally
            {
                if (sr != null) sr.Close();
            }
        }

        /// <summary>
        /// The close cross mirrors the buttons: pressed image on mouse down, then normal image and
        /// close on mouse up.
        /// </summary>
        private void Image_MouseDown(object sender, MouseButtonEventArgs e)
        {
            imageCross.Source = new BitmapImage(new Uri("pack://application:,,,/TAClog;component/Images/btn_close_pressed.png"));
        }

        private void Image_MouseUp(object sender, MouseButtonEventArgs e)
        {
            imageCross.Source = new BitmapImage(new Uri("pack://application:,,,/TAClog;component/Images/btn_close.png"));
            Close("imageCross");
        }

        /// <summary>
        /// Runs one step of the write phase per tick and re-arms itself through Interval and
        /// IsEnabled.
        /// </summary>
        private void timerDataWrite_Tick(object sender, EventArgs e)
        {
            // Each tick starts from 1 ms; the branches below lengthen or shorten the interval.
            m_timerDataWrite.Interval = new TimeSpan(10000);
            // Without a Modbus connection the phase simply stops, and no read-back follows.
            if (dataFunction.DATA_TAC.m_modbus == null)
            {
                m_timerDataWrite.IsEnabled = false;
                return;
            }
            // While an earlier write is still in progress, the tick retries at one 100 ns tick
            // without touching the list.
            if (dataFunction.DATA_TAC.m_modbus.IsWriting())
            {
                m_timerDataWrite.Interval = new TimeSpan(1);
                return;

            }
            // The timer stays off during processing and is enabled again at the end unless the
            // phase finished or timed out.
            m_timerDataWrite.IsEnabled = false;

            labelInstruction.Text = String.Format("{0} {1}/3 - {2}. {3}", IxteTix.Properties.Resources.ID_STEP, Convert.ToInt32(dataFunction.DATA_TAC.GetInternalValue("DATA_WRITE_STEP")), IxteTix.Properties.Resources.DATA_WRITE, IxteTix.Properties.Resources.ID_OPERATION_RUNNING);

            bool bWriteFinished = false;
            bool bContinue = true;
            // Entries whose device value already equals the file value are passed over within the
            // same tick. The loop stops at the first read that is not complete or at the first
            // write.
            while ((m_nIndexDataWrite < m_listDataSave.Count) && bContinue)
            {
                int nValue = 0;
                // A read that is not yet complete ends this tick and the same register is read
                // again on the next; the counter only resets after a successful read.
                if (!dataFunction.DATA_TAC.GetRegisterValue(ref nValue, m_listDataSave[m_nIndexDataWrite].REGISTER, (m_listDataSave[m_nIndexDataWrite].LENGTH == 2), 3)) // not finished
                {
                    // After more than 2000000 incomplete reads of one register, the phase ends
                    // with a timeout. The timer is left off and only the cross is shown.
                    if (++m_nQTryRead > 2000000)
                    {
                        bWriteFinished = true;
                        labelInstruction.Text = IxteTix.Properties.Resources.ID_FAILURE_TIMEOUT;
                        dataFunction.DATA_TAC.SetInternalValue("DATA_WRITE_STEP", "-1", false);
                        progressWrite.Visibility = Visibility.Collapsed;
                        imageCross.Visibility = Visibility.Visible;

                        return;
                    }
                    bContinue = false;
                }
                else
                {
                    m_nQTryRead = 0;
                    // The delay is counted whether or not a write is needed, so progress advances
                    // for every entry.
                    m_nCurrentTime += m_listDataSave[m_nIndexDataWrite].DELAY_NEXT_WRITE;

                    // Registers whose device value equals the file value are not written.
                    if (nValue == m_mapDataReadPrev[m_listDataSave[m_nIndexDataWrite].REGISTER]) // not need to write
                    {
                        progressWrite.Visibility = bWriteFinished ? Visibility.Collapsed : Visibility.Visible;
                        progressWrite.Value = (progressWrite.Maximum * m_nCurrentTime) / m_nTotalTime;
                    }
                    else
                    {
                        // Written entries are kept for read-back; an entry that still differs on a
                        // later pass is appended again.
                        m_listDataWrite.Add(m_listDataSave[m_nIndexDataWrite]);
                        dataFunction.DATA_TAC.WriteValueToCB(m_mapDataReadPrev[m_listDataSave[m_nIndexDataWrite].REGISTER], m_listDataSave[m_nIndexDataWrite].REGISTER, m_listDataSave[m_nIndexDataWrite].LENGTH == 2);
                        // The next tick waits DELAY_NEXT_WRITE milliseconds at 10000 ticks each,
                        // so a delay of 50 gives 50 ms.
                        m_timerDataWrite.Interval = new TimeSpan(10000 * m_listDataSave[m_nIndexDataWrite].DELAY_NEXT_WRITE);
                        bContinue = false;
                    }
                    m_nIndexDataWrite++;
                }
            }
            bWriteFinished |= (m_nIndexDataWrite >= m_listDataSave.Count);
            // make a second try
            if (bWriteFinished)
            {
                // The post-increment restarts passes that end with counts 0 and 1, so the list is
                // processed three times in all. Each restart waits 5 seconds after clearing
                // received values, and the third pass finishes the phase.
                if (m_nQWriteOperations++ < 2) // allow 2 times
                {
                    bWriteFinished = false;
                    m_nIndexDataWrite = 0;
                    dataFunction.DATA_TAC.m_modbus.ResetReceivedValues();
                    m_timerDataWrite.Interval = new TimeSpan(0, 0, 5);
                }
            }
            m_timerDataWrite.IsEnabled = !bWriteFinished;

            progressWrite.Visibility = bWriteFinished ? Visibility.Collapsed : Visibility.Visible;
            // With three passes the numerator reaches three times the delay sum against a total of
            // twice it. For example, delays summing to 30 give 30, 60 and then 90 over 60.
            progressWrite.Value = (progressWrite.Maximum * m_nCurrentTime) / m_nTotalTime;
            // Finishing hands over to read-back, and the shared try counter is cleared for it.
            m_timerDataReadBack.IsEnabled = bWriteFinished;
            if (bWriteFinished)
            {
                m_nQTryRead = 0;
                dataFunction.DATA_TAC.SetInternalValue("DATA_WRITE_STEP", string.Format("{0}", Convert.ToInt32(dataFunction.DATA_TAC.GetInternalValue("DATA_WRITE_STEP")) + 1), false);
            }
        }

        /// <summary>
        /// read back and compare with current data
        /// </summary>
        private void timerDataReadBack_Tick(object sender, EventArgs e)
        {
            // Each tick handles at most one read of one written entry and enables itself again to
            // continue.
            m_timerDataReadBack.IsEnabled = false;

            labelInstruction.Text = String.Format("{0} {1}/3 - {2}", IxteTix.Properties.Resources.ID_STEP, Convert.ToInt32(dataFunction.DATA_TAC.GetInternalValue("DATA_WRITE_STEP")), IxteTix.Properties.Resources.ID_READ_BACK_VALUES);
            
            int nValue = 0;
            // When nothing was written, the index is already at the end, and the tick goes
            // straight to the success check.
            if (m_nIndexDataReadBack < m_listDataWrite.Count)
            {
                if (!dataFunction.DATA_TAC.GetRegisterValue(ref nValue, m_listDataWrite[m_nIndexDataReadBack].REGISTER, (m_listDataWrite[m_nIndexDataReadBack].LENGTH == 2), 3)) // not finished
                {
                    // After more than 10000 incomplete reads of one entry, read-back ends with a
                    // timeout. Returning here skips the lines that set "OK", so only the cross is
                    // shown.
                    if (++m_nQTryRead > 10000)
                    {
                        labelInstruction.Text = IxteTix.Properties.Resources.ID_FAILURE_TIMEOUT;
                        dataFunction.DATA_TAC.SetInternalValue("DATA_WRITE_STEP", "-1", false);
                        progressWrite.Visibility = Visibility.Collapsed;
                        imageCross.Visibility = Visibility.Visible;

                        return;
                    }
                    else
                    {
                        m_timerDataReadBack.IsEnabled = true;
                    }
                }
                else
                {
                    if (nValue != m_mapDataReadPrev[m_listDataWrite[m_nIndexDataReadBack].REGISTER])
                    {
                        // A mismatch is read again, as a read that has not arrived is, and listed
                        // once more than 1000 retries have all differed.
                        if (++m_nQTryRead > 1000)
                        {
                            // The register is listed with its expected and read values, and the
                            // step becomes -2. The timer stays off for this entry, so the check
                            // below moves on to the next one.
                            labelInstruction.Text = IxteTix.Properties.Resources.ID_FAILURE_VALUES_MISMATCH;
                            listReadBackError.Visibility = Visibility.Visible;
                            if (listReadBackError.Items.Count == 0) listReadBackError.Items.Add(IxteTix.Properties.Resources.ID_FAILURE_VALUES_MISMATCH_LIST);
                            listReadBackError.Items.Add(String.Format("{0}\t{1}:{2} , {3}:{4}", m_listDataWrite[m_nIndexDataReadBack].REGISTER,IxteTix.Properties.Resources.ID_VALUE_EXPECTED, m_mapDataReadPrev[m_listDataWrite[m_nIndexDataReadBack].REGISTER], IxteTix.Properties.Resources.ID_VALUE_READ, nValue));
                            dataFunction.DATA_TAC.SetInternalValue("DATA_WRITE_STEP", "-2", false);
                            progressWrite.Visibility = Visibility.Collapsed;
                            imageCross.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            m_timerDataReadBack.IsEnabled = true;
                        }
                    }
                    // A timer still off means this entry is settled, either matched or given up;
                    // the next entry starts with a fresh counter.
                    if (!m_timerDataReadBack.IsEnabled)
                    {
                        m_nQTryRead = 0;
                        m_nIndexDataReadBack++;
                        m_timerDataReadBack.IsEnabled = (m_nIndexDataReadBack < m_listDataWrite.Count);
                    }
                }
            }

            // The buttons reappear only once read-back stops, and labelOK becomes "OK" so the next
            // click closes instead of parsing again.
            rectOK.Visibility = labelOK.Visibility = imageCross.Visibility = (m_timerDataReadBack.IsEnabled) ? Visibility.Collapsed :Visibility.Visible;
            labelOK.Text = "OK";

            progressWrite.Visibility = (m_timerDataReadBack.IsEnabled == false) ? Visibility.Collapsed : Visibility.Visible;
            // Read-back fills one third of the bar: 2 of 4 entries done gives Maximum*2/12, a
            // sixth. With nothing written the bar shows full.
            progressWrite.Value = (m_listDataWrite.Count > 0) ? (progressWrite.Maximum * m_nIndexDataReadBack) / (3 * m_listDataWrite.Count) : progressWrite.Maximum;
            // Success needs every entry read back and an empty error list; any listed mismatch
            // blocks the reset.
            if ((m_nIndexDataReadBack >= m_listDataWrite.Count) && (listReadBackError.Items.Count == 0))
            {
                listReadBackError.Visibility = Visibility.Visible;
                listReadBackError.Items.Add(IxteTix.Properties.Resources.ID_OPERATION_SUCCESSFUL);
                rectOK.Visibility = labelOK.Visibility = imageCross.Visibility = Visibility.Collapsed;
                progressWrite.Visibility = Visibility.Visible;
                progressWrite.Value = 0;

                // The device is reset only if at least one register was written.
                if (m_listDataWrite.Count>0) dataFunction.DATA_TAC.DoReset(1);

                // Starting the counter at 500 makes the first reset tick stop the timer, so
                // without writes the reset phase ends at once. Otherwise it runs for up to 500
                // ticks or 5 seconds.
                m_nTickResetCB = (short)((m_listDataWrite.Count > 0) ? 0 : 500);
                m_timerResetCB.IsEnabled = true;
                m_timeResetStart = DateTime.Now;
                dataFunction.DATA_TAC.SetInternalValue("DATA_WRITE_STEP", string.Format("{0}", Convert.ToInt32(dataFunction.DATA_TAC.GetInternalValue("DATA_WRITE_STEP")) + 1), false);

                labelInstruction.Text = String.Format("{0} {1}/3 - {2}", IxteTix.Properties.Resources.ID_STEP, Convert.ToInt32(dataFunction.DATA_TAC.GetInternalValue("DATA_WRITE_STEP")), IxteTix.Properties.Resources.ID_RESET_CB);
            }
        }


        private void timerResetCB_Tick(object sender, EventArgs e)
        {
            // The phase ends at 500 ticks or 5 seconds after m_timeResetStart, whichever comes
            // first, and progress shows the elapsed fraction of 5 seconds.
            m_timerResetCB.IsEnabled = (++m_nTickResetCB < 500) && DateTime.Now.Subtract(m_timeResetStart).TotalSeconds < 5;
            rectOK.Visibility = labelOK.Visibility = imageCross.Visibility = (m_timerResetCB.IsEnabled) ? Visibility.Collapsed :Visibility.Visible;
            progressWrite.Visibility = (m_timerResetCB.IsEnabled == false) ? Visibility.Collapsed : Visibility.Visible;
            progressWrite.Value = (progressWrite.Maximum * DateTime.Now.Subtract(m_timeResetStart).TotalSeconds) / 5;
            labelInstruction.Text = m_timerResetCB.IsEnabled ? labelInstruction.Text : IxteTix.Properties.Resources.ID_OPERATION_END;
            // At the end, communication is restarted and the step incremented a last time; OK and
            // the cross reappear, and OK still reads "OK", so it closes.
            if (m_timerResetCB.IsEnabled==false)
            {
                m_timeResetStart = DateTime.Now;
                dataFunction.DATA_TAC.ResetCom();
                dataFunction.DATA_TAC.SetInternalValue("DATA_WRITE_STEP", string.Format("{0}", Convert.ToInt32(dataFunction.DATA_TAC.GetInternalValue("DATA_WRITE_STEP")) + 1), false);
            }
        }
        /// <summary>
        /// Path of the file to read, replaced by the dialog's choice.
        /// </summary>
        private string m_sFileSaved = "";
        /// <summary>
        /// Configured entries selected for writing, in configured order.
        /// </summary>
        private List<DataLog> m_listDataSave;
        /// <summary>
        /// Entries actually written, checked during read-back; the list can hold repeats across
        /// passes.
        /// </summary>
        private List<DataLog> m_listDataWrite = new List<DataLog>();
        /// <summary>
        /// Full configured list passed in, which is only read.
        /// </summary>
        private List<DataLog> m_listDataSaveOrg;
        private DispatcherTimer m_timerDataWrite = new DispatcherTimer();
        private DispatcherTimer m_timerDataReadBack = new DispatcherTimer();
        private DispatcherTimer m_timerResetCB = new DispatcherTimer();
        /// <summary>
        /// Register to file value, first occurrence kept; the reference for both writing and
        /// read-back.
        /// </summary>
        private Dictionary<ushort, int> m_mapDataReadPrev = new Dictionary<ushort, int>();
        /// <summary>
        /// Write passes completed so far, compared with 2 to decide on a restart.
        /// </summary>
        private short m_nQWriteOperations = 0;
        private short m_nIndexDataWrite = 0;
        private short m_nIndexDataReadBack = 0;
        private short m_nTickResetCB = 0;
        /// <summary>
        /// Consecutive incomplete or mismatched reads of the current entry, shared by the write and
        /// read-back phases.
        /// </summary>
        private int m_nQTryRead = 0;

        /// <summary>
        /// Progress denominator, twice the sum of the selected delays.
        /// </summary>
        private int m_nTotalTime = 0;
        /// <summary>
        /// Progress numerator, adding each processed entry's delay on every pass.
        /// </summary>
        private int m_nCurrentTime = 0;
        /// <summary>
        /// Start time of the reset phase, restarted when that phase ends.
        /// </summary>
        private DateTime m_timeResetStart = DateTime.Now;
        /// <summary>
        /// Assembly CodeBase is a file URI, so this directory can keep a "file:\" prefix, which the
        /// OK handler strips before using it.
        /// </summary>
        protected string m_sDirApp = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().CodeBase);
    }
}
