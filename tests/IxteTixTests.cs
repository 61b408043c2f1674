/*
 * Tests the IxteTix parameter layer, in which dataFunction and Function turn XML catalogue nodes
 * into parameters. These types keep static state bound to one simulated DataTAC. The constructor
 * rebinds and clears that state, and xUnit builds a new instance for each test, so every test
 * starts with an empty catalogue, no units and MODIFIED at 0. Helpers wrap an XML fragment in a
 * root element and parse it. The tests then check how values are read, scaled, limited, edited and
 * written back through registers or internal values.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading;
using System.Xml;
using DataTACLib;
using IxteTix;
using Xunit;

namespace Tests
{
    public class IxteTixTests
    {
        readonly DataTAC m_board = new DataTAC();

        public IxteTixTests()
        {
            dataFunction.DATA_TAC = m_board;
            Function.ResetFunctions();
            dataFunction.ClearUnitData();
            dataFunction.MODIFIED = 0;
        }

        static XmlNode Node(string sXml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(sXml);
            return doc.DocumentElement;
        }

        static dataFunction Parse(string sXml)
        {
            List<dataFunction> list = new List<dataFunction>();
            // The fragment is wrapped in <B> so that its element is a child of the parsed node.
            // With no function given, the result goes into the list, and only its first entry is
            // returned.
            dataFunction.ParseDataFunction(Node("<B>" + sXml + "</B>"), list, null, "", "", "", "", -1);
            return list[0];
        }

        [Fact]
        public void ParsesCatalogueIntoFunctionsAndGuides()
        {
            // Conditions are resolved while parsing, with 40020 at 1 and 40021 never set here;
            // parts whose condition fails are left out.
            m_board.SetSimValue(40020, 1, false);
            Function fn = Function.CreateFunction("F_MAIN", "", "main.png", "F_MAIN_DESC", false, false);
            Function guide = Function.CreateFunction("G_SETUP", "#40020=2", "", "", true, true);
            dataFunction.ParseDataFunction(Node("<S><Value Name='P_FLOW' Num='40101'/><List Condition='#40020=1'><Header><Column Name='H_T'/></Header>" +
                "<Value Name='P_T1' Num='40155' Condition='#40021=0'/><Value Name='P_T2' Num='40156' Condition='#40021=1'/></List></S>"), null, fn, "S_MAIN", "", "S_DESC", "0", -1);
            // The whole S_OFF section is dropped, because its condition #40020=2 is false.
            dataFunction.ParseDataFunction(Node("<S><Value Name='P_OFF' Num='40157'/></S>"), null, fn, "S_OFF", "#40020=2", "", "1", -1);
            // The guide's own condition is false, so the guide is disabled, and its list is empty
            // for the same reason.
            dataFunction.ParseDataFunction(Node("<S><List Condition='#40020=2'><Value Name='P_L' Num='40158'/></List></S>"), null, guide, "S_G", "", "", "1", -1);

            List<dataFunction> list = fn.GetDataFunction();
            // The list flattens the section, the plain value, the column header and the one list
            // value whose condition holds; P_T2 is absent.
            Assert.Equal(new[] { "S_MAIN", "P_FLOW", "H_T", "P_T1" }, list.ConvertAll(d => d.GetNameTextID()));
            Assert.Equal(dataFunction.PARAMETER_TYPE.SECTION, list[0].TYPE);
            Assert.Equal("S_DESC", list[0].DESCRIPTION_TEXT);
            Assert.False(list[0].IsUserVisible());
            Assert.Equal(dataFunction.PARAMETER_TYPE.COLUMN_HEADER, list[2].TYPE);
            Assert.Empty(guide.GetDataFunction());
            Assert.True(fn.IsFunctionEnabled());
            Assert.False(guide.IsFunctionEnabled());
            // Guides are counted and indexed apart from ordinary functions: guide index 0 is
            // G_SETUP, and index 1 returns null.
            Assert.Equal(1, Function.GetFunctionsQ(true));
            Assert.Same(guide, Function.GetFunction(0, true));
            Assert.Null(Function.GetFunction(1, true));
            Assert.Same(fn, Function.GetFunction("F_MAIN", false));
            Assert.Same(list[3], Function.GetDataFunction("P_T1", false));
            Assert.Null(Function.GetDataFunction("P_T2", false));
            // ResetFunctions clears the functions and also the name lookup of their parameters.
            Function.ResetFunctions();
            Assert.Equal(0, Function.GetFunctionsQ(false));
            Assert.Null(Function.GetDataFunction("P_T1", false));
        }

        [Fact]
        public void NameBeforeNumReadsTheRegisterWhileNoNumKeepsAnInternalValue()
        {
            // A Num attribute makes the parameter read its register, and no internal value of the
            // same name is created.
            m_board.SetSimValue(40101, 7, false);
            Assert.Equal("7", Parse("<Value Name='P_A' Num='40101'/>").GetValue());
            Assert.False(m_board.IsInternalValue("P_A"));
            dataFunction internalFn = Parse("<Value Name='P_I'/>");
            Assert.True(internalFn.IsInternalValue());
            // Without Num, the edited value is stored as text in an internal value under the
            // parameter's name.
            internalFn.EDITING_VALUE = 4;
            internalFn.UpdateValueFromEditing();
            Assert.Equal("4", m_board.GetInternalValue("P_I"));
            Assert.Equal(5, dataFunction.MODIFIED);
        }

        [Fact]
        public void ParsesPopupConfiguration()
        {
            List<PopupConfigured> listPopups = new List<PopupConfigured>();
            // One popup node yields nested messages, buttons with sub-icons and settings, and
            // icons. Index is parsed into a short and Num into REGISTER.
            dataFunction.ParsePopupAttributes(Node("<Popup Type='FILTER' Condition='#40020=1'>" +
                "<Messages><Message Type='INFO' Text='MSG_1' Condition='#40021=0'><Value Name='P_M' Num='40101'/></Message></Messages>" +
                "<Buttons><Button Name='BTN_OK' Index='2' Text='ID_OK' Image='ok.png' Action='CLOSE' Condition='#40602=1'>" +
                "<SubIcon Name='SI' Image='si.png' RelativePosition='TOP' Text='T' Condition=''/><Value Name='P_SET' Num='40300' Set='1'/></Button></Buttons>" +
                "<Icon Type='ICON_1' Image='i.png' Condition='#40602=1'/></Popup>"), listPopups);
            PopupConfigured popup = Assert.Single(listPopups);
            Assert.Equal("FILTER", popup.TYPE);
            Assert.Equal("#40020=1", popup.CONDITION);
            MessageScreen message = Assert.Single(popup.LIST_MESSAGES);
            Assert.Equal("MSG_1", message.TEXT);
            Assert.Equal(40101, Assert.Single(message.LIST_VALUES).REGISTER);
            ButtonScreen button = Assert.Single(popup.LIST_BUTTONS);
            Assert.Equal(new object[] { "BTN_OK", (short)2, "ID_OK", "ok.png", "CLOSE", "#40602=1" }, new object[] { button.NAME, button.INDEX, button.TEXT, button.IMAGE, button.ACTION, button.CONDITION });
            Assert.Equal("TOP", Assert.Single(button.LIST_SUBICONS).RELATIVE_POSITION);
            Assert.Equal(1, Assert.Single(button.LIST_SETTINGS).GetSetValue());
            IconScreen icon = Assert.Single(popup.LIST_ICONS);
            Assert.Equal(new[] { "ICON_1", "i.png", "#40602=1" }, new[] { icon.NAME, icon.IMAGE, icon.CONDITION });
        }

        [Fact]
        public void ReadsPrintsEditsAndWritesValues()
        {
            // Unit U_T scales raw values by 0.1 and prints them with °C, so raw 215 shows as 21.5.
            dataFunction.AddUnit("U_T", "°C", "", "0.1", 1);
            m_board.SetSimValue(40155, 215, false);
            dataFunction temp = Parse("<Value Name='P_T' Num='40155' ValueType='#U_T' Min='10' Max='30'/>");
            Assert.Equal("21.5", temp.GetValue());
            Assert.Equal("21.5 °C", temp.GetPrintedValue(true));
            // Editing text is cut back to a number with the unit's single decimal, and trailing
            // characters are dropped.
            Assert.Equal("21.5", temp.CorrectEditingValue("21.57x"));
            // Edited values are clamped to Min and Max and held raw: 35 becomes 30 (300), and 5
            // becomes 10 (100).
            temp.UpdateEditedValue("35");
            Assert.Equal(300, temp.EDITING_VALUE);
            temp.UpdateEditedValue("5");
            Assert.Equal(100, temp.EDITING_VALUE);
            temp.UpdateEditedValue("22.5");
            // Writing 22.5 stores raw 225 and marks the parameter as edited.
            temp.UpdateValueFromEditing();
            Assert.Equal(225, m_board.GetSimValue(40155));
            Assert.Equal(1, temp.FLAG_EDITED);

            m_board.SetSimValue(40020, 1, false);
            // The selection entry without '=' is skipped, which leaves two choices; the printed
            // value is the ID whose number matches the register.
            dataFunction mode = Parse("<Value Name='P_MODE' Num='40020' Type='DISCRETE' Selection='ID_OFF=0; ID_ON=1; bad'/>");
            Assert.Equal(2, mode.GetDiscreteValues().Count);
            Assert.Equal("ID_ON", mode.GetPrintedValue(false));
            mode.WriteValue(0);
            Assert.Equal("ID_OFF", mode.GetPrintedValue(false));
            // 4294967295 does not fit an int and is kept as -1, its 32-bit two's-complement value.
            Assert.Equal(-1, Parse("<Value Name='P_TIME' Num='40022' Type='DISCRETE' Selection='ID_H=3600; ID_PERPETUAL=4294967295'/>").GetDiscreteValues()[1].Value);

            // The first character lands in the register's low byte and the second in its high
            // byte, yet GetValue returns all three characters.
            dataFunction text = Parse("<Value Name='P_TXT' Num='40300' Type='TEXT' Length='2'/>");
            text.UpdateEditedValue("HEY");
            text.UpdateValueFromEditing();
            Assert.Equal('H' + ('E' << 8), m_board.GetSimValue(40300));
            Assert.Equal("HEY", text.GetValue());

            m_board.SetSimValue(49154, 30292, false);
            m_board.SetSimValue(49155, 16, false);
            m_board.SetSimValue(49156, 12800, false);
            // The serial number spans three registers, and an edited number round-trips through
            // the same text form.
            dataFunction sn = Parse("<Value Name='P_SN' Num='49154' Type='SN' Length='4'/>");
            Assert.Equal("2301004567", sn.GetValue());
            sn.UpdateEditedValue("2301004568");
            sn.UpdateValueFromEditing();
            Assert.Equal("2301004568", sn.GetValue());

            dataFunction ip = Parse("<Value Name='P_IP' Num='40500'/>");
            ip.TYPE = dataFunction.PARAMETER_TYPE.IP;
            // The last part, 70000, is above 255, and the address reads back as 0.0.0.0.
            ip.UpdateEditedValue("10.0.0.70000");
            ip.UpdateValueFromEditing();
            Assert.Equal("0.0.0.0", ip.GetValue());
        }

        [Fact]
        public void SetValuesAndLimitsFollowRegistersInternalValuesAndScale()
        {
            m_board.SetSimValue(40101, 500, false);
            m_board.SetInternalValue("LIM", "40");
            // Min reads internal value LIM, while Max and Set read register 40101. The limits and
            // Set stay raw (40 and 500), and only GetValueSet applies the 0,5 scale: 500 * 0.5 =
            // 250.
            dataFunction fn = Parse("<Value Name='P_S' Num='40100' ScaleFactor='0,5' Min='#LIM' Max='#40101' Set='#40101'/>");
            int nLimit = 0;
            Assert.True(fn.GetLimitValue(ref nLimit, false));
            Assert.Equal(40, nLimit);
            Assert.True(fn.GetLimitValue(ref nLimit, true));
            Assert.Equal(500, nLimit);
            Assert.Equal(500, fn.GetSetValue());
            Assert.Equal("250", fn.GetValueSet());
            // Without a Max, the call fails and leaves the limit at int.MaxValue.
            Assert.False(Parse("<Value Name='P_N' Num='40100'/>").GetLimitValue(ref nLimit, true));
            Assert.Equal(int.MaxValue, nLimit);
        }

        [Fact]
        public void NegativeOffsetsAndDecimalLimitsConvertInAnyCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // fr-FR uses a comma as its decimal separator, so this checks that "-20.5" and the
            // negative offset parse the same in any culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            try
            {
                dataFunction fn = Parse("<Value Name='P_O' Num='40400' Offset='-40' Min='-20.5'/>");
                // The edited -10 reads back as -10 after passing through the -40 offset.
                fn.UpdateEditedValue("-10");
                fn.UpdateValueFromEditing();
                Assert.Equal("-10", fn.GetValue());
                int nLimit = 0;
                // The raw limit subtracts the offset: -20.5 - (-40) = 19.5, which rounds to 20.
                Assert.True(fn.GetLimitValue(ref nLimit, false));
                Assert.Equal(20, nLimit); // 19.5 rounded
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void TranslatesThroughTheResourcesFallingBackToTheID()
        {
            // The resource for ID_STEP is null here. IDs without a translation fall back to their
            // own text, and "+" joins the parts with a space.
            Assert.Null(IxteTix.Properties.Resources.ID_STEP);
            Assert.Equal("ID_A ID_B", dataFunction.GetTextTranslated("ID_A + ID_B"));
            dataFunction fn = Parse("<Value Name='P_X' Desc='P_X_DESC' Num='40100'/>");
            // Name and Desc attributes without a translation come back unchanged.
            Assert.Equal("P_X", fn.NAME_TEXT);
            Assert.Equal("P_X_DESC", fn.DESCRIPTION_TEXT);
        }

        [Fact]
        public void WrittenRegistersAreModifiedOnlyOnceEveryWriteIsReadBack()
        {
            dataFunction fnA = Parse("<Value Name='P_A' Num='40101'/>");
            dataFunction fnB = Parse("<Value Name='P_B' Num='40102'/>");
            fnA.WriteValue(600);
            fnB.WriteValue(7);
            // Both writes leave MODIFIED at 1, because each write must first be confirmed and then
            // read back.
            Assert.Equal(1, dataFunction.MODIFIED);
            // A read that arrives before WriteDoneEvent leaves MODIFIED unchanged.
            dataFunction.ReadDoneEvent(new Dictionary<int, int> { { 40101, 600 }, { 40102, 7 } });
            Assert.Equal(1, dataFunction.MODIFIED);
            dataFunction.WriteDoneEvent(1, 40101);
            dataFunction.WriteDoneEvent(1, 40102);
            // After both writes are confirmed, reading back 40101 alone is not enough. MODIFIED
            // changes only once 40102 has been read as well.
            dataFunction.ReadDoneEvent(new Dictionary<int, int> { { 40101, 600 } });
            Assert.Equal(1, dataFunction.MODIFIED);
            dataFunction.ReadDoneEvent(new Dictionary<int, int> { { 40102, 7 } });
            Assert.Equal(3, dataFunction.MODIFIED);
        }
    }
}
