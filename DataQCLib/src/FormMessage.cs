using System.Windows.Forms;

namespace DataQCLib
{
    /// <summary>
    /// Operator message window (DataQC.ShowMessage). RESULT is 0 when OK closed it and 1 when
    /// Cancel did. The non-modal window is reused and gathers the messages added to it.
    /// </summary>
    public class FormMessage : Form
    {
        // Messages queued by ShowMessage(bDelayed) until ShowMessageDelayed shows them
        public static string MESSAGE_DELAYED = "";
        private TextBox m_textMessage = new TextBox();
        private short m_nResult = 0;

        // bResetCB: the caller (DataQC.ShowMessage) resets the board when OK closes the window
        public FormMessage(string sTextOK, string sTextCancel, bool bResetCB)
        {
            Text = "Message";
            Width = 500;
            Height = 300;
            StartPosition = FormStartPosition.CenterScreen;
            m_textMessage.Multiline = true;
            m_textMessage.ReadOnly = true;
            m_textMessage.ScrollBars = ScrollBars.Vertical;
            m_textMessage.Dock = DockStyle.Fill;
            FlowLayoutPanel panelButtons = new FlowLayoutPanel();
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.AutoSize = true;
            panelButtons.FlowDirection = FlowDirection.RightToLeft;
            if (sTextCancel != "")
                panelButtons.Controls.Add(NewButton(sTextCancel, 1));
            AcceptButton = NewButton(sTextOK == "" ? "OK" : sTextOK, 0);
            panelButtons.Controls.Add((Button)AcceptButton);
            Controls.Add(m_textMessage);
            Controls.Add(panelButtons);
        }
        public short RESULT
        {
            get { return m_nResult; }
        }
        // sText with sMessage added after it, on a new line when sText is not empty
        public static string AddMessage(string sMessage, string sText)
        {
            return sText == "" ? sMessage : sText + "\r\n" + sMessage;
        }
        public void AddMessage(string sMessage)
        {
            m_textMessage.Text = AddMessage(sMessage, m_textMessage.Text);
        }
        private Button NewButton(string sText, short nResult)
        {
            Button button = new Button();
            button.Text = sText;
            button.AutoSize = true;
            button.Click += (sender, e) => { m_nResult = nResult; Close(); };
            return button;
        }
    }
}
