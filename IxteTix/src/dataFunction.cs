/*
 * Models one configurable device parameter described in XML and moves its value between the screen
 * and a DataTAC instance held in a static reference. ParseDataFunction and the other Parse methods
 * walk XML elements, build parameter, popup, message, button and icon objects, and set their
 * properties; naming a registerless parameter creates an internal value in DataTAC. Reads go
 * through GetValue, which applies the bit mask, offset and scale, and the printing methods format
 * the result using a static table of unit groups. Edits flow through CorrectEditingValue,
 * UpdateEditedValue and UpdateValueFromEditing, which write to DataTAC and record each written
 * register in a static map; WriteDoneEvent and ReadDoneEvent then advance that map and MODIFIED.
 * DATA_TAC must be assigned before parsing or any value access, because property setters and
 * expression evaluation call it.
 */
using System;
using System.Collections.Generic;
using DataTACLib;
using System.Xml;
using System.Text.RegularExpressions;
using System.IO.Ports;
using System.Threading;

namespace IxteTix
{
    /// <summary>
    /// Instance fields hold one parameter's configuration as read from XML, while the static fields
    /// further down (pending writes, MODIFIED, DataTAC, list conditions, unit groups) are shared by
    /// every instance and every parsed screen.
    /// </summary>
    public class dataFunction
    {
        /// <summary>
        /// Raw register address; 0 means the value is held internally by name.
        /// </summary>
        protected ushort m_nRegister;
        /// <summary>
        /// Number of registers. A value of 2 is passed as the flag for the two-register form of
        /// reads and writes, and TEXT, SN and the zero-fill loop use it as a register count, two
        /// characters per register for TEXT.
        /// </summary>
        protected ushort m_nLength = 1;
        /// <summary>
        /// Boolean expression text; empty means editable, and anything else is evaluated on each
        /// IsReadOnly call.
        /// </summary>
        protected string m_sReadOnly = "";
        protected string m_sValidation = "1";
        /// <summary>
        /// Boolean expression text evaluated by IsParameterVisible; empty shows the parameter.
        /// </summary>
        protected string m_sConditionToShow = "";
        /// <summary>
        /// Resource ID used for the displayed name and also the key of this parameter's internal
        /// value in DataTAC; the ID "APP_S_COM_PORT" makes GetDiscreteValues list serial ports
        /// instead of the Selection text.
        /// </summary>
        protected string m_sNameTextID = "";
        protected string m_sDescriptionTextID = "";
        protected string m_sSection = "";

        //list of values like 'Continuous=0; 1 hour =3600; 6 hours=21600; 12 hours =43200; 1 day =86400; 1 week =604800; 14 days =1209600; 1 month =2592000; Perpetual =4294967295'
        protected string m_sDiscreteValues = "";
        /// <summary>
        /// Min, Max and Set are kept as text: "#name" for an internal value, "#number" for a
        /// register, or a number converted with the limit rules in ConvertExpressionToDataValue.
        /// </summary>
        protected string m_sMinValue = "";
        protected string m_sMaxValue = "";
        protected string m_sSetValue = "";

        /// <summary>
        /// Chosen from the ValueType attribute and passed to expression evaluation together with
        /// the unit scale.
        /// </summary>
        protected DataTACLib.DataTAC.VALUE_TYPE m_valueType;

        /// <summary>
        /// Value under edit in raw register units, before offset and scale; UpdateValueFromEditing
        /// writes it for the numeric and discrete types.
        /// </summary>
        protected int m_nEditingValue;
        /// <summary>
        /// -1 means no mask; any value 0 or above is ANDed with raw values.
        /// </summary>
        protected int m_nBitMask = -1;
        /// <summary>
        /// Edited text for TEXT, IP and SN, which are written from this text rather than from the
        /// numeric editing value.
        /// </summary>
        protected string m_sValueText = "";
        /// <summary>
        /// Scale and offset stay as expression text and are evaluated on each access to
        /// SCALE_FACTOR and OFFSET, so they can follow other values at run time.
        /// </summary>
        protected string m_sScaleFactor = "1";
        protected string m_sOffset = "0";

        /// <summary>
        /// Last shown number and text, set only by SetPreviousValue and compared by ValueChanged.
        /// </summary>
        protected Double m_dValPrev;

        /// <summary>
        /// Layout values are only stored here; the column index stays -1 when no ColumnIndex
        /// attribute is given.
        /// </summary>
        protected short m_nColumnIndex = -1;
        protected short m_nWidthPrecent;
        protected short m_nLeftMarginPrecent;

        protected string m_sTextAppend = "";

        /// <summary>
        /// User-controlled visibility, separate from the condition checked by IsParameterVisible; 1
        /// shown, 0 hidden.
        /// </summary>
        protected short m_nVisible = 1;
        protected string m_sValPrev = "";

        /// <summary>
        /// Raw ValueType attribute text; a leading '#' makes the rest a key into the unit groups of
        /// m_mapUnits.
        /// </summary>
        protected string m_sValueTypeText = "";

        /// <summary>
        /// Leaves TYPE as UNDEFINED; ParseDataFunction sets the type before any attribute is
        /// applied.
        /// </summary>
        public dataFunction()
        {
        }

        /// <summary>
        /// Shared across all parameters: register to write state (0 written, 1 confirmed) until
        /// read back.
        /// </summary>
        private static Dictionary<ushort, int> m_mapModified = new Dictionary<ushort, int>();
        /// <summary>
        /// Shared edit state: 1 after a register write, 5 after an internal value edit, 3 once
        /// every pending register has been read back, and 0 after a reset through MODIFIED.
        /// </summary>
        private static short m_nModified = 0;
        private static DataTACLib.DataTAC m_dataTAC = null;
        /// <summary>
        /// Condition text of each List element, addressed by INDEX_LIST; the list is created by the
        /// first AddListCondition call.
        /// </summary>
        private static List<string> m_arListConditions = null;
        /// <summary>
        /// Set to 1 by UpdateValueFromEditing and cleared only through FLAG_EDITED.
        /// </summary>
        private short m_nFlagEdited;
        /// <summary>
        /// -1 means the parameter belongs to no List, so only its own condition decides visibility.
        /// </summary>
        protected short m_nIndexList = -1;

        /// <summary>
        /// Walks only the direct children of nodeParent. Value and Column elements become
        /// parameters handed to fn when it is given, otherwise added to listDataFn, otherwise only
        /// built; List elements recurse. The section strings are passed to fn unchanged. Attributes
        /// apply in document order, so a later one overrides an earlier one. Unknown attributes and
        /// Type values are ignored, and Convert calls throw FormatException or OverflowException on
        /// malformed numbers.
        /// </summary>
        public static void ParseDataFunction(XmlNode nodeParent, List<dataFunction> listDataFn, Function fn, string sSection, string sSectionCondition, string sSectionsDecription, string sSectionVisible, short nIndexList)
        {
            for (short doc = 0; nodeParent != null && doc < nodeParent.ChildNodes.Count; doc++)
            {
                XmlNode dataNode = nodeParent.ChildNodes.Item(doc);
                // An element with no attributes is skipped entirely, so a List element without a
                // Condition attribute has none of its children parsed either.
                if (dataNode != null && dataNode.Attributes != null && dataNode.Attributes.Count != 0)
                {
                    if (dataNode.Name == "List")
                    {
                        // A missing Condition attribute leaves the slot empty, which
                        // IsParameterVisible treats as true.
                        string sCondition = "";
                        for (short a = 0; dataNode != null && a < dataNode.Attributes.Count; a++)
                        {
                            if (dataNode.Attributes[a].Name == "Condition")
                            {
                                sCondition = dataNode.Attributes[a].Value;
                            }
                        }
                        // Each List element gets its own condition slot; its Header children and
                        // values share that index.
                        nIndexList = AddListCondition(-1, sCondition);
                        for (short docIndexHeader = 0; dataNode != null && docIndexHeader < dataNode.ChildNodes.Count; docIndexHeader++)
                        {
                            XmlNode headerNode = dataNode.ChildNodes.Item(docIndexHeader);
                            if (headerNode != null && headerNode.Name == "Header")
                            {
                                // Header children are parsed with their header node as parent, so
                                // their values become COLUMN_HEADER when a Function is given.
                                ParseDataFunction(headerNode, null, fn, sSection, sSectionCondition, sSectionsDecription, sSectionVisible, nIndexList);
                            }
                        }
                        // The List itself is parsed again so its direct Value and Column children
                        // register under the same index; Header nodes are skipped there because
                        // they are not Value or Column.
                        ParseDataFunction(dataNode, null, fn, sSection, sSectionCondition, sSectionsDecription, sSectionVisible, nIndexList);
                    }
                    else if (dataNode.Name == "Value" || dataNode.Name == "Column")
                    {
                        dataFunction myData = new dataFunction();
                        // The type is set before attributes, so an explicit Type attribute
                        // overrides the COLUMN_HEADER or VALUE default.
                        myData.TYPE = (fn != null && nodeParent.Name == "Header") ? PARAMETER_TYPE.COLUMN_HEADER : PARAMETER_TYPE.VALUE;
                        // Nested values carry the index of the nearest enclosing List, or the
                        // caller's index, which is -1 for button settings and message values.
                        myData.INDEX_LIST = nIndexList;
                        if (fn != null)
                        {
                            // The object is handed over before attributes are read; the owner sees
                            // it fill in afterwards.
                            fn.AddData(sSection, sSectionCondition, sSectionsDecription, sSectionVisible, myData);
                        }
                        else if (listDataFn != null)
                        {
                            // With neither fn nor a list the object is still built and its setters
                            // still run, so a Name attribute can still create an internal value in
                            // DataTAC.
                            listDataFn.Add(myData);
                        }

                        for (short a = 0; dataNode != null && a < dataNode.Attributes.Count; a++)
                        {
                            if (dataNode.Attributes[a].Name == "Num")
                            {
                                // The attribute order matters: Num resets internal values created
                                // by Name, so Num must come after Name.
                                myData.REGISTER = Convert.ToUInt16(dataNode.Attributes[a].Value);
                            }
                            else if (dataNode.Attributes[a].Name == "Name")
                            {
                                // Setting the name can create an internal value "0" in DataTAC
                                // when no register has been set yet; see NAME_TEXT.
                                myData.NAME_TEXT = dataNode.Attributes[a].Value;
                            }
                            else if (dataNode.Attributes[a].Name == "Selection")
                            {
                                myData.DISCRETE_VALUES = dataNode.Attributes[a].Value;
                            }
                            else if (dataNode.Attributes[a].Name == "Validation")
                            {
                                myData.VALIDATION = dataNode.Attributes[a].Value;
                            }
                            else if (dataNode.Attributes[a].Name == "Condition")
                            {
                                myData.CONDITION_TO_SHOW = dataNode.Attributes[a].Value;
                            }
                            else if (dataNode.Attributes[a].Name == "Min")
                            {
                                // Min, Max and Set are stored as written and resolved only when
                                // GetLimitValue, GetSetValue or GetValueSet run.
                                myData.MIN_VALUE = dataNode.Attributes[a].Value;
                            }
                            else if (dataNode.Attributes[a].Name == "Max")
                            {
                                myData.MAX_VALUE = dataNode.Attributes[a].Value;
                            }
                            else if (dataNode.Attributes[a].Name == "Set")
                            {
                                myData.SET_VALUE = dataNode.Attributes[a].Value;
                            }
                            else if (dataNode.Attributes[a].Name == "Desc")
                            {
                                myData.DESCRIPTION_TEXT = dataNode.Attributes[a].Value;
                            }
                            else if (dataNode.Attributes[a].Name == "bitMask")
                            {
                                // bitMask is written in binary. Example: "1100" is 12.
                                myData.BIT_MASK = Convert.ToUInt16(dataNode.Attributes[a].Value, 2);
                            }
                            else if (dataNode.Attributes[a].Name == "Length")
                            {
                                myData.LENGTH = Convert.ToUInt16(dataNode.Attributes[a].Value);
                            }
                            else if (dataNode.Attributes[a].Name == "ReadOnly")
                            {
                                myData.READ_ONLY = dataNode.Attributes[a].Value;
                            }
                            else if (dataNode.Attributes[a].Name == "ColumnIndex")
                            {
                                // ColumnIndex, WidthPercent and LeftMarginPercent go through
                                // Convert.ToInt16, so they must be whole numbers in short range.
                                myData.COLUMN_INDEX = Convert.ToInt16(dataNode.Attributes[a].Value);
                            }
                            else if (dataNode.Attributes[a].Name == "WidthPercent")
                            {
                                myData.WIDTH_PERCENT = Convert.ToInt16(dataNode.Attributes[a].Value);
                            }
                            else if (dataNode.Attributes[a].Name == "LeftMarginPercent")
                            {
                                myData.LEFT_MARGIN_PERCENT = Convert.ToInt16(dataNode.Attributes[a].Value);
                            }
                            else if (dataNode.Attributes[a].Name == "TextConcat")
                            {
                                myData.TEXT_APPEND = dataNode.Attributes[a].Value;
                            }
                            else if (dataNode.Attributes[a].Name == "Type")
                            {
                                // Type strings are matched exactly and case-sensitively. IP,
                                // SECTION, COLUMN_HEADER and UNDEFINED cannot be selected here,
                                // and an unknown string keeps the type set before.
                                if (dataNode.Attributes[a].Value == "DISCRETE")
                                {
                                    myData.TYPE = PARAMETER_TYPE.DISCRETE;
                                }
                                else if (dataNode.Attributes[a].Value == "DISCRETE_LIST")
                                {
                                    myData.TYPE = PARAMETER_TYPE.DISCRETE_LIST;
                                }
                                else if (dataNode.Attributes[a].Value == "DISCRETE_TOGGLE")
                                {
                                    myData.TYPE = PARAMETER_TYPE.DISCRETE_TOGGLE;
                                }
                                else if (dataNode.Attributes[a].Value == "DISCRETE_BUTTONS")
                                {
                                    myData.TYPE = PARAMETER_TYPE.DISCRETE_BUTTONS;
                                }
                                else if (dataNode.Attributes[a].Value == "DISCRETE_LED")
                                {
                                    myData.TYPE = PARAMETER_TYPE.DISCRETE_LED;
                                }
                                else if (dataNode.Attributes[a].Value == "VALUE")
                                {
                                    myData.TYPE = PARAMETER_TYPE.VALUE;
                                }
                                else if (dataNode.Attributes[a].Value == "TEXT")
                                {
                                    myData.TYPE = PARAMETER_TYPE.TEXT;
                                }
                                else if (dataNode.Attributes[a].Value == "AUTORESET")
                                {
                                    myData.TYPE = PARAMETER_TYPE.AUTORESET;
                                }
                                else if (dataNode.Attributes[a].Value == "SN")
                                {
                                    myData.TYPE = PARAMETER_TYPE.SN;
                                }
                                else if (dataNode.Attributes[a].Value == "HOUR")
                                {
                                    myData.TYPE = PARAMETER_TYPE.HOUR;
                                }
                                else if (dataNode.Attributes[a].Value == "MINUTE")
                                {
                                    myData.TYPE = PARAMETER_TYPE.MINUTE;
                                }
                                else if (dataNode.Attributes[a].Value == "DAY")
                                {
                                    myData.TYPE = PARAMETER_TYPE.DAY;
                                }
                                else if (dataNode.Attributes[a].Value == "MONTH")
                                {
                                    myData.TYPE = PARAMETER_TYPE.MONTH;
                                }
                            }
                            else if (dataNode.Attributes[a].Name == "ScaleFactor")
                            {
                                // Both ',' and '.' are accepted as decimal marks and converted to
                                // the current culture's separator before evaluation.
                                myData.SCALE_FACTOR_SET = dataNode.Attributes[a].Value.Replace(",", ".").Replace(".", Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                            }
                            else if (dataNode.Attributes[a].Name == "Offset")
                            {
                                // Example: under a culture whose separator is ',', "0.5" and "0,5"
                                // both become "0,5"; OFFSET evaluates this text on every read.
                                myData.OFFSET_SET = dataNode.Attributes[a].Value.Replace(",", ".").Replace(".", Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator);
                            }
                            else if (dataNode.Attributes[a].Name == "ValueType")
                            {
                                // The raw text is kept for unit lookup, and the tests below only
                                // pick the VALUE_TYPE; text that matches none leaves ValueType
                                // unchanged.
                                myData.ValueTypeText = dataNode.Attributes[a].Value;
                                // IndexOf > 0 matches only when the keyword occurs after the first
                                // character, so a value starting with the keyword is not matched;
                                // "%", "V" and "RPM" need an exact match.
                                if (dataNode.Attributes[a].Value.IndexOf("AIRFLOW") > 0)
                                {
                                    // Example: "#AIRFLOW" has the keyword at index 1, so it lands
                                    // here, while "AIRFLOW" alone has it at index 0 and matches
                                    // nothing.
                                    myData.ValueType = DataTACLib.DataTAC.VALUE_TYPE.AIRFLOW;
                                }
                                else if (dataNode.Attributes[a].Value.IndexOf("FAN_SETPOINT_SUP") > 0)
                                {
                                    myData.ValueType = DataTACLib.DataTAC.VALUE_TYPE.FAN_SETPOINT_SUP;
                                }
                                else if (dataNode.Attributes[a].Value.IndexOf("FAN_SETPOINT_EXH") > 0)
                                {
                                    myData.ValueType = DataTACLib.DataTAC.VALUE_TYPE.FAN_SETPOINT_EXH;
                                }
                                else if (dataNode.Attributes[a].Value.IndexOf("PRESSURE") > 0)
                                {
                                    myData.ValueType = DataTACLib.DataTAC.VALUE_TYPE.PRESSURE;
                                }
                                else if (dataNode.Attributes[a].Value.IndexOf("TEMPERATURE") > 0)
                                {
                                    myData.ValueType = DataTACLib.DataTAC.VALUE_TYPE.TEMPERATURE;
                                }
                                else if (dataNode.Attributes[a].Value == "%")
                                {
                                    myData.ValueType = DataTACLib.DataTAC.VALUE_TYPE.PERCENT;
                                }
                                else if (dataNode.Attributes[a].Value == "V")
                                {
                                    myData.ValueType = DataTACLib.DataTAC.VALUE_TYPE.VOLT;
                                }
                                else if (dataNode.Attributes[a].Value.IndexOf("HOUR") > 0)
                                {
                                    // The tests run top to bottom, so text holding several
                                    // keywords takes the first one tested; text containing both
                                    // HOUR and DAY becomes HOUR.
                                    myData.ValueType = DataTACLib.DataTAC.VALUE_TYPE.HOUR;
                                }
                                else if (dataNode.Attributes[a].Value.IndexOf("MINUTE") > 0)
                                {
                                    myData.ValueType = DataTACLib.DataTAC.VALUE_TYPE.MINUTE;
                                }
                                else if (dataNode.Attributes[a].Value.IndexOf("SECOND") > 0)
                                {
                                    myData.ValueType = DataTACLib.DataTAC.VALUE_TYPE.SECOND;
                                }
                                else if (dataNode.Attributes[a].Value.IndexOf("YEAR") > 0)
                                {
                                    myData.ValueType = DataTACLib.DataTAC.VALUE_TYPE.YEAR;
                                }
                                else if (dataNode.Attributes[a].Value.IndexOf("MONTH") > 0)
                                {
                                    myData.ValueType = DataTACLib.DataTAC.VALUE_TYPE.MONTH;
                                }
                                else if (dataNode.Attributes[a].Value.IndexOf("DAY") > 0)
                                {
                                    myData.ValueType = DataTACLib.DataTAC.VALUE_TYPE.DAY;
                                }
                                else if (dataNode.Attributes[a].Value == "RPM")
                                {
                                    myData.ValueType = DataTACLib.DataTAC.VALUE_TYPE.RPM;
                                }
                                else if (dataNode.Attributes[a].Value.IndexOf("REAL") > 0)
                                {
                                    myData.ValueType = DataTACLib.DataTAC.VALUE_TYPE.REAL;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// ValueChanged compares against this pair until the next call.
        /// </summary>
        public void SetPreviousValue(Double dValPrev, string sValPrev)
        {
            m_dValPrev = dValPrev;
            m_sValPrev = sValPrev;
        }

        /// <summary>
        /// Returns true when either the number or its text differs from the stored pair. Example:
        /// previous (0, "00") and new (0, "") give false, while previous (1, "01") and new (1, "1")
        /// give true, because the zero exception applies only to 0.
        /// </summary>
        public bool ValueChanged(Double dVal, string sVal)
        {
            // Treats "" and "00" as the same previous value when both numbers are zero, since
            // GetValue formats zero as "00" while other paths leave the text empty.
            if (dVal == m_dValPrev && dVal == 0)
            {
                if ((sVal == "" && m_sValPrev == "00") || (sVal == "00" && m_sValPrev == ""))
                {
                    return false;
                }
            }
            return dVal != m_dValPrev || sVal != m_sValPrev;
        }

        /// <summary>
        /// Only a node named Popup produces anything; null or any other node is ignored. Type and
        /// Condition are kept as text, and other attributes are skipped.
        /// </summary>
        public static void ParsePopupAttributes(XmlNode node, List<PopupConfigured> listPopups)
        {
            if (node != null && node.Name == "Popup")
            {
                PopupConfigured myPopup = new PopupConfigured();
                for (short a = 0; a < node.Attributes.Count; a++)
                {
                    if (node.Attributes[a].Name == "Type")
                    {
                        myPopup.TYPE = node.Attributes[a].Value;
                    }
                    else if (node.Attributes[a].Name == "Condition")
                    {
                        myPopup.CONDITION = node.Attributes[a].Value;
                    }
                }

                // The popup is added before its lists are filled; its messages, buttons and icons
                // come from child Messages, Buttons and Icon elements.
                listPopups.Add(myPopup);
                myPopup.LIST_MESSAGES = new List<MessageScreen>();
                dataFunction.ParseMessage(node, myPopup.LIST_MESSAGES);
                myPopup.LIST_BUTTONS = new List<ButtonScreen>();
                dataFunction.ParseButtons(node, myPopup.LIST_BUTTONS);
                myPopup.LIST_ICONS = new List<IconScreen>();
                dataFunction.ParseIcons(node, myPopup.LIST_ICONS);
            }
        }

        /// <summary>
        /// Reads SubIcon elements that are direct children of node, one SubIconScreen each in
        /// document order, and keeps only the five listed attributes.
        /// </summary>
        public static void ParseSubIcons(XmlNode node, List<SubIconScreen> listSubIcons)
        {
            for (short a = 0; a < node.ChildNodes.Count; a++)
            {
                XmlNode nodeSub = node.ChildNodes.Item(a);
                if (nodeSub != null && nodeSub.Name == "SubIcon")
                {
                    SubIconScreen mySubIcon = new SubIconScreen();
                    for (short b = 0; nodeSub != null && b < nodeSub.Attributes.Count; b++)
                    {
                        if (nodeSub.Attributes[b].Name == "Name")
                        {
                            mySubIcon.NAME = nodeSub.Attributes[b].Value;
                        }
                        else if (nodeSub.Attributes[b].Name == "Image")
                        {
                            mySubIcon.IMAGE = nodeSub.Attributes[b].Value;
                        }
                        else if (nodeSub.Attributes[b].Name == "RelativePosition")
                        {
                            mySubIcon.RELATIVE_POSITION = nodeSub.Attributes[b].Value;
                        }
                        else if (nodeSub.Attributes[b].Name == "Text")
                        {
                            mySubIcon.TEXT = nodeSub.Attributes[b].Value;
                        }
                        else if (nodeSub.Attributes[b].Name == "Condition")
                        {
                            mySubIcon.CONDITION = nodeSub.Attributes[b].Value;
                        }
                    }
                    // Added after all attributes are read, unlike ParseDataFunction, which hands
                    // its object over first.
                    listSubIcons.Add(mySubIcon);
                }
            }
        }

        /// <summary>
        /// Reads direct Icon children into the IconScreen list. Each is built as a SubIconScreen,
        /// and its Type attribute is stored in NAME.
        /// </summary>
        public static void ParseIcons(XmlNode node, List<IconScreen> listIcons)
        {
            for (short a = 0; a < node.ChildNodes.Count; a++)
            {
                XmlNode nodeSub = node.ChildNodes.Item(a);
                if (nodeSub != null && nodeSub.Name == "Icon")
                {
                    IconScreen mySubIcon = new SubIconScreen();
                    for (short b = 0; nodeSub != null && b < nodeSub.Attributes.Count; b++)
                    {
                        if (nodeSub.Attributes[b].Name == "Type")
                        {
                            mySubIcon.NAME = nodeSub.Attributes[b].Value;
                        }
                        else if (nodeSub.Attributes[b].Name == "Image")
                        {
                            mySubIcon.IMAGE = nodeSub.Attributes[b].Value;
                        }
                        else if (nodeSub.Attributes[b].Name == "Condition")
                        {
                            mySubIcon.CONDITION = nodeSub.Attributes[b].Value;
                        }
                    }
                    listIcons.Add(mySubIcon);
                }
            }
        }

        /// <summary>
        /// Looks two levels down, at Button elements inside Buttons children of node. Each button's
        /// sub-icons and settings are parsed from the Button element's own children before the
        /// button is added.
        /// </summary>
        public static void ParseButtons(XmlNode node, List<ButtonScreen> listButtons)
        {
            for (short a = 0; a < node.ChildNodes.Count; a++)
            {
                XmlNode nodeButtons = node.ChildNodes.Item(a);
                if (nodeButtons != null && nodeButtons.Name == "Buttons")
                {
                    for (short aButton = 0; aButton < nodeButtons.ChildNodes.Count; aButton++)
                    {
                        XmlNode nodeButton = nodeButtons.ChildNodes.Item(aButton);
                        if (nodeButton != null && nodeButton.Name == "Button")
                        {
                            ButtonScreen myButton = new ButtonScreen();
                            for (short b = 0; nodeButton != null && b < nodeButton.Attributes.Count; b++)
                            {
                                if (nodeButton.Attributes[b].Name == "Name")
                                {
                                    myButton.NAME = nodeButton.Attributes[b].Value;
                                }
                                else if (nodeButton.Attributes[b].Name == "Index")
                                {
                                    // Index goes through Convert.ToInt16, so a non-numeric or
                                    // out-of-range Index throws and stops parsing.
                                    myButton.INDEX = Convert.ToInt16(nodeButton.Attributes[b].Value);
                                }
                                else if (nodeButton.Attributes[b].Name == "Text")
                                {
                                    myButton.TEXT = nodeButton.Attributes[b].Value;
                                }
                                else if (nodeButton.Attributes[b].Name == "Image")
                                {
                                    myButton.IMAGE = nodeButton.Attributes[b].Value;
                                }
                                else if (nodeButton.Attributes[b].Name == "Action")
                                {
                                    myButton.ACTION = nodeButton.Attributes[b].Value;
                                }
                                else if (nodeButton.Attributes[b].Name == "Condition")
                                {
                                    myButton.CONDITION = nodeButton.Attributes[b].Value;
                                }
                            }
                            myButton.LIST_SUBICONS = new List<SubIconScreen>();
                            // Only SubIcon elements directly under the Button are read.
                            dataFunction.ParseSubIcons(nodeButton, myButton.LIST_SUBICONS);
                            myButton.LIST_SETTINGS = new List<dataFunction>();
                            // Settings under a button go to its own list and carry no list
                            // condition (-1).
                            dataFunction.ParseDataFunction(nodeButton, myButton.LIST_SETTINGS, null, "", "", "", "", -1);
                            listButtons.Add(myButton);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same two-level walk as ParseButtons, reading Message elements under Messages
        /// children. Type, Text and Condition stay text, and the message's Value and Column
        /// children become its values.
        /// </summary>
        public static void ParseMessage(XmlNode node, List<MessageScreen> listMessages)
        {
            for (short a = 0; a < node.ChildNodes.Count; a++)
            {
                XmlNode nodeMessages = node.ChildNodes.Item(a);
                if (nodeMessages != null && nodeMessages.Name == "Messages")
                {
                    for (short aMessage = 0; aMessage < nodeMessages.ChildNodes.Count; aMessage++)
                    {
                        XmlNode nodeMessage = nodeMessages.ChildNodes.Item(aMessage);
                        if (nodeMessage != null && nodeMessage.Name == "Message")
                        {
                            MessageScreen myMessage = new MessageScreen();
                            for (short b = 0; b < nodeMessage.Attributes.Count; b++)
                            {
                                if (nodeMessage.Attributes[b].Name == "Type")
                                {
                                    myMessage.TYPE = nodeMessage.Attributes[b].Value;
                                }
                                else if (nodeMessage.Attributes[b].Name == "Text")
                                {
                                    myMessage.TEXT = nodeMessage.Attributes[b].Value;
                                }
                                else if (nodeMessage.Attributes[b].Name == "Condition")
                                {
                                    myMessage.CONDITION = nodeMessage.Attributes[b].Value;
                                }
                            }
                            myMessage.LIST_VALUES = new List<dataFunction>();
                            // Values inside a message use list index -1, so only their own
                            // condition controls visibility.
                            dataFunction.ParseDataFunction(nodeMessage, myMessage.LIST_VALUES, null, "", "", "", "", -1);
                            listMessages.Add(myMessage);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The members are numbered explicitly. GetPrintedValue prints HOUR, MINUTE, DAY and MONTH
        /// as two-digit numbers and maps the four DISCRETE kinds other than DISCRETE_LED to their
        /// Selection labels.
        /// </summary>
        public enum PARAMETER_TYPE
        {
            UNDEFINED = 0,
            VALUE = 1,
            DISCRETE = 2,
            DISCRETE_TOGGLE = 3,
            DISCRETE_LIST = 4,
            DISCRETE_BUTTONS = 5,
            DISCRETE_LED = 6,
            AUTORESET = 7,
            IP = 8,
            TEXT = 9,
            SECTION = 10,
            SN = 11,
            HOUR = 12,
            MINUTE = 13,
            DAY = 14,
            MONTH = 15,
            COLUMN_HEADER = 16
        }

        /// <summary>
        /// UNDEFINED matches no type branch in UpdateValueFromEditing, PrintValue or
        /// GetPrintedValue.
        /// </summary>
        protected PARAMETER_TYPE m_type = PARAMETER_TYPE.UNDEFINED;

        /// <summary>
        /// Sets the fields directly instead of going through NAME_TEXT, so no internal value is
        /// created and DATA_TAC is not needed.
        /// </summary>
        public dataFunction(PARAMETER_TYPE parameterType, string sNameTextID, string sDescriptionTextID)
        {
            this.TYPE = parameterType;
            m_sNameTextID = sNameTextID;
            m_sDescriptionTextID = sDescriptionTextID;
        }

        /// <summary>
        /// Both conditions are evaluated in boolean mode on every call, so any result other than
        /// exactly 1 hides the parameter, and visibility follows the current values. bForReport
        /// first strips day-of-week terms through AdaptedConditionForReport.
        /// </summary>
        public bool IsParameterVisible(bool bForReport = false)
        {
            // Visible only when both its own condition and the condition of the List it belongs to
            // evaluate to 1. An empty condition, a negative index or an index beyond the condition
            // list counts as true.
            return (
                m_sConditionToShow == "" || dataFunction.ComputeExpression(AdaptedConditionForReport(bForReport, m_sConditionToShow), true) == 1
            ) && (
                INDEX_LIST < 0 || INDEX_LIST >= m_arListConditions.Count ||
                m_arListConditions[INDEX_LIST] == "" || dataFunction.ComputeExpression(AdaptedConditionForReport(bForReport, m_arListConditions[INDEX_LIST]), true) == 1
            );
        }

        /// <summary>
        /// Used only for report checks; outside report mode the condition passes through untouched.
        /// </summary>
        private string AdaptedConditionForReport(bool bForReport, string sCondition)
        {
            if (!bForReport)
            {
                return sCondition;
            }
            else
            {
                // In report mode every space is removed and terms "#TS_DAY=n*", "#TS_DAY=n+" and
                // "#TS_DAY=n" for n from 0 to 6 are stripped. The longer forms go first so their
                // trailing operator is removed with them.
                sCondition = sCondition.Trim();
                sCondition = sCondition.Replace(" ", "");
                // Example: " #TS_DAY=2*#X=1 " is trimmed, loses its spaces, and then loses
                // "#TS_DAY=2*", leaving "#X=1".
                for (short a = 0; a < 7; a++)
                {
                    string sTemp = string.Format("#TS_DAY={0}*", a);
                    sCondition = sCondition.Replace(sTemp, "");
                    sTemp = string.Format("#TS_DAY={0}+", a);
                    sCondition = sCondition.Replace(sTemp, "");
                    sTemp = string.Format("#TS_DAY={0}", a);
                    sCondition = sCondition.Replace(sTemp, "");
                }
                return sCondition;
            }
        }

        /// <summary>
        /// Independent of IsParameterVisible; neither method checks the other.
        /// </summary>
        public bool IsUserVisible()
        {
            return m_nVisible != 0;
        }

        public void SetUserVisible(bool bVisible)
        {
            m_nVisible = (short)(bVisible ? 1 : 0);
        }

        /// <summary>
        /// A static wrapper over DataTAC.ComputeExpression. It passes null for the two output lists
        /// that IsReadOnly uses to collect the registers and internal values an expression refers
        /// to.
        /// </summary>
        public static Double ComputeExpression(string sExpression, bool bBoolean = false, Double dUnitScale = 0, DataTACLib.DataTAC.VALUE_TYPE valueType = DataTAC.VALUE_TYPE.NONE)
        {
            return m_dataTAC.ComputeExpression(sExpression, bBoolean, dUnitScale, valueType, false, null, null);
        }

        /// <summary>
        /// Without the flag, empty READ_ONLY text means editable, and any other text is evaluated
        /// as a boolean each call, so the state can follow other values.
        /// </summary>
        public bool IsReadOnly(bool bByRegistersOnly = false)
        {
            // With bByRegistersOnly the parameter counts as read-only only if the expression is
            // true and references no register and no internal value, that is, it is constant.
            if (bByRegistersOnly && m_sReadOnly != "")
            {
                List<ushort> outListRegisters = new List<ushort>();
                List<string> outListInternalValues = new List<string>();
                // Example: "1" evaluates true and refers to nothing, so it counts; a true
                // expression that reads a register returns false here but true without the flag.
                return m_dataTAC.ComputeExpression(m_sReadOnly, true, 0, DataTAC.VALUE_TYPE.NONE, false, outListRegisters, outListInternalValues) == 1 &&
                    outListRegisters.Count == 0 && outListInternalValues.Count == 0;
            }
            return (m_sReadOnly != "" && dataFunction.ComputeExpression(m_sReadOnly, true) == 1);
        }

        /// <summary>
        /// Builds a new label and value list on every call; the order follows the Selection text or
        /// the port enumeration.
        /// </summary>
        public List<KeyValuePair<string, int>> GetDiscreteValues()
        {
            List<KeyValuePair<string, int>> listValues = new List<KeyValuePair<string, int>>();
            if (m_sNameTextID == "APP_S_COM_PORT")
            {
                // The port list is taken from the machine at call time, so it changes as ports
                // appear or disappear.
                foreach (string s in SerialPort.GetPortNames())
                {
                    // Port names are assumed to be "COM" followed by a number; the number becomes
                    // the value.
                    listValues.Add(new KeyValuePair<string, int>(s, Convert.ToInt32(s.Substring(3))));
                }
            }
            else
            {
                // Entries are "label=value" separated by ';'. Entries without exactly one '=' are
                // skipped, and labels are translated. A value such as 4294967295 keeps its 32-bit
                // pattern (-1), as a 32-bit register reads it.
                foreach (string sValue in m_sDiscreteValues.Split(';'))
                {
                    KeyValuePair<string, int> myPair;
                    // Example: "1 hour =3600" splits into "1 hour " and "3600", giving the
                    // translated "1 hour" paired with 3600; an empty entry after a trailing ';'
                    // has no '=' and is skipped.
                    string[] arData = sValue.Split('=');
                    if (arData.Length == 2)
                    {
                        myPair = new KeyValuePair<string, int>(dataFunction.GetTextTranslated(arData[0].Trim()), (int)Convert.ToInt64(arData[1].Trim()));
                        listValues.Add(myPair);
                    }
                }
            }

            return listValues;
        }

        /// <summary>
        /// Returns display text. Short TEXT comes from the internal value, IP from four registers,
        /// SN from the serial decoder, long TEXT as read, and every other type as the scaled number
        /// with the unit's decimal count. A failed register read in GetValue(ref, ref) is not
        /// passed on, and the number stays 0 and is formatted.
        /// </summary>
        public string GetValue()
        {
            Double dValue = 0;
            string sValue = "";

            // Short TEXT is held as an internal value keyed by the name ID; TEXT with LENGTH 2 or
            // more comes from registers.
            if ((m_type == PARAMETER_TYPE.TEXT) &&
                (m_nLength < 2))
            {
                return m_dataTAC.GetInternalValue(m_sNameTextID);
            }

            if (m_type == PARAMETER_TYPE.IP)
            {
                // Each octet occupies a whole register and is printed as read.
                int[] arDataIP = new int[4];
                for (short a = 0; a < arDataIP.Length; a++)
                {
                    // The four octets are read from four consecutive registers starting at
                    // REGISTER.
                    m_dataTAC.GetRegisterValue(ref arDataIP[a], (ushort)(m_nRegister + a), m_nLength == 2, 3);
                }
                return string.Format("{0}.{1}.{2}.{3}", arDataIP[0], arDataIP[1], arDataIP[2], arDataIP[3]);
            }
            if (m_type == PARAMETER_TYPE.SN)
            {
                return GetValueSN();
            }
            GetValue(ref dValue, ref sValue);

            if ((m_type == PARAMETER_TYPE.TEXT) &&
                (m_nLength >= 2))
            {
                return sValue;
            }
            // Decimals come from GetPrintDecimal, so HOUR to MONTH are not zero-padded here,
            // unlike in GetPrintedValue.
            return GetFormattedDecimalValue(dValue);
        }

        public bool IsInternalValue()
        {
            return m_dataTAC.IsInternalValue(m_sNameTextID);
        }

        /// <summary>
        /// The core read behind the printing methods. It returns false only when a register or
        /// register-text read fails. The SN and TEXT paths and a failed read leave dValue as the
        /// caller passed it.
        /// </summary>
        public bool GetValue(ref Double dValue, ref string sValue)
        {
            int nVal = 0;
            // Cleared first so paths that produce no text, such as short TEXT, return an empty
            // string.
            sValue = "";
            // The internal-value path is taken only with no register, a known name and a non-TEXT
            // type. A value containing '=', '>' or '<' after its first character is evaluated as a
            // boolean.
            if (m_nRegister == 0 && m_sNameTextID != "" && m_dataTAC.IsInternalValue(m_sNameTextID) && this.TYPE != PARAMETER_TYPE.TEXT)
            {
                // Example: an internal value "#A>2" has '>' at index 2, so it is evaluated as a
                // boolean and gives 0 or 1 before offset and scale.
                dValue = dataFunction.ComputeExpression(m_dataTAC.GetInternalValue(m_sNameTextID), (m_dataTAC.GetInternalValue(m_sNameTextID).IndexOf('=') > 0) || (m_dataTAC.GetInternalValue(m_sNameTextID).IndexOf('>') > 0) || 
                    (m_dataTAC.GetInternalValue(m_sNameTextID).IndexOf('<') > 0), GetScaleFactorUnit(), ValueType);
                if (m_nBitMask >= 0)
                {
                    // The mask is applied to the raw value before offset and scale, matching the
                    // register path.
                    dValue = (int)dValue & m_nBitMask;
                }
                dValue = OFFSET + dValue * SCALE_FACTOR;
            }
            else if (TYPE == PARAMETER_TYPE.SN)
            {
                sValue = GetValueSN();
            }
            else
            {
                if ((this.TYPE == PARAMETER_TYPE.TEXT) && (m_nLength >= 2))
                {
                    if (!m_dataTAC.GetRegisterText(ref sValue, m_nRegister, m_nLength))
                    {
                        return false;
                    }
                }
                if (this.TYPE != PARAMETER_TYPE.TEXT)
                {
                    if (!m_dataTAC.GetRegisterValue(ref nVal, m_nRegister, m_nLength == 2, 3))
                    {
                        return false;
                    }
                    if (m_nBitMask >= 0)
                    {
                        // Bits stay in place and are not shifted down. Example: raw 6 (binary
                        // 0110) with mask 12 (binary 1100) gives 4.
                        nVal = nVal & m_nBitMask;
                    }
                    // Example: raw 250 with OFFSET -40 and SCALE_FACTOR 0.5 gives 85.
                    dValue = OFFSET + nVal * SCALE_FACTOR;
                }
            }

            // HOUR and DAY keep the integer part; MINUTE and MONTH keep the last two digits.
            // Example: 1430 read as MINUTE gives 30.
            if ((this.TYPE == PARAMETER_TYPE.HOUR) || (this.TYPE == PARAMETER_TYPE.DAY))
            {
                dValue = Math.Truncate(dValue);
            }
            else if ((this.TYPE == PARAMETER_TYPE.MINUTE) || (this.TYPE == PARAMETER_TYPE.MONTH))
            {
                // % keeps the sign of the dividend, so -1430 gives -30.
                dValue = dValue % 100;
            }
            // The text is rounded while dValue keeps its fraction, so 21.5 gives the text "22".
            if (this.TYPE != PARAMETER_TYPE.SN && this.TYPE != PARAMETER_TYPE.TEXT && this.TYPE != PARAMETER_TYPE.IP)
            {
                // "00" pads to two digits, so 5 becomes "05" and 0 becomes "00".
                sValue = string.Format("{0:00}", dValue);
            }   
            return true;
        }

        /// <summary>
        /// Reads LENGTH words upward from REGISTER, truncates each to ushort and passes them to
        /// m_zalleTo.GetSerialNumberFromRegisters; the results of the reads are not checked.
        /// </summary>
        protected string GetValueSN()
        {
            List<ushort> listData = new List<ushort>();
            for (short a = 0; a < LENGTH; a++)
            {
                int nValue = 0;
                // Serial-number registers are read one per word for LENGTH words, never as 32-bit
                // pairs.
                m_dataTAC.GetRegisterValue(ref nValue, (ushort)(REGISTER + a), false, 3);
                listData.Add((ushort)nValue);
            }
            return m_dataTAC.m_zalleTo.GetSerialNumberFromRegisters(listData);
        }

        /// <summary>
        /// Evaluates SET_VALUE and returns it as text after mask, offset and scale, or returns raw
        /// text when evaluation fails. Example: if the expression evaluates to 100, scale 0.1 and
        /// offset 0 give "10".
        /// </summary>
        public string GetValueSet()
        {
            Double dValue = dataFunction.ComputeExpression(SET_VALUE, (SET_VALUE.IndexOf('=') > 0) || (SET_VALUE.IndexOf('>') > 0) ||
                    (SET_VALUE.IndexOf('<') > 0), GetScaleFactorUnit(), ValueType);
            int nPos = SET_VALUE.IndexOf('#', 0);
            // When the set expression does not evaluate and contains '#', the text after '#' is
            // looked up as an internal value. If that name is unknown, execution falls through and
            // the error code itself is masked and scaled.
            if (dValue == DataTAC.EXP_ERROR_CODE && nPos >= 0)
            {
                string sInternalValue = SET_VALUE.Substring(nPos + 1);
                if (m_dataTAC.IsInternalValue(sInternalValue))
                {
                    return m_dataTAC.GetInternalValue(sInternalValue);
                }
            }
            else if (dValue == DataTAC.EXP_ERROR_CODE)
            {
                // Without '#', a failed evaluation returns the set text unchanged.
                return SET_VALUE;
            }
            if (m_nBitMask >= 0)
            {
                dValue = (int)dValue & m_nBitMask;
            }
            dValue = OFFSET + dValue * SCALE_FACTOR;
            // Formatted with the current culture and no fixed decimal count.
            return String.Format("{0}", dValue);
        }

        /// <summary>
        /// Puts the limit in raw register units into nLimitValue; bMinOrMax true selects Max.
        /// Returns false when no limit text is set or when reading a referenced register fails.
        /// </summary>
        public bool GetLimitValue(ref int nLimitValue, bool bMinOrMax)
        {
            // The default is int.MaxValue for a max and int.MinValue for a min, so a missing limit
            // never clamps.
            nLimitValue = bMinOrMax ? Int32.MaxValue : Int32.MinValue;
            string sLimit = "";
            if (bMinOrMax)
            {
                sLimit = m_sMaxValue;
            }
            else
            {
                sLimit = m_sMinValue;
            }
            // "#name" reads an internal value; "#number" reads that register directly with this
            // parameter's length. Any other non-empty text is an expression converted to raw
            // units.
            if (sLimit.Trim().IndexOf('#') == 0)
            {
                if (m_dataTAC.IsInternalValue(sLimit.Substring(1)))
                {
                    // The internal value must hold a whole number, because Convert.ToInt32 throws
                    // on text such as "1.5".
                    nLimitValue = Convert.ToInt32(m_dataTAC.GetInternalValue(sLimit.Substring(1)));
                }
                else
                {
                    // A '#' text that names no internal value is parsed as a register number, so
                    // it must be numeric.
                    return m_dataTAC.GetRegisterValue(ref nLimitValue, Convert.ToUInt16(sLimit.Substring(1)), m_nLength == 2, 3);
                }
            }
            else if (sLimit != "")
            {
                // Example: Max "30.5" with OFFSET 0 and scale 0.1 gives 305; with a bit mask, or
                // for HOUR or DAY, scale 1 is used and the same text gives 31.
                nLimitValue = ConvertExpressionToDataValue(sLimit, true);
            }
            else
            {
                // false means no limit is configured, and callers skip the comparison.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Commits the current edit to DataTAC. Numeric and discrete types write EDITING_VALUE to
        /// an internal value or to REGISTER, while IP, long TEXT and SN spread VALUE_TEXT over
        /// consecutive registers. Every register written is recorded as pending and MODIFIED is
        /// set. Short TEXT with an internal value updates that value only and leaves MODIFIED
        /// unchanged. DISCRETE_LED, SECTION and COLUMN_HEADER write nothing.
        /// </summary>
        public void UpdateValueFromEditing()
        {
            if ((m_type == PARAMETER_TYPE.VALUE) ||
                (m_type == PARAMETER_TYPE.HOUR) ||
                (m_type == PARAMETER_TYPE.MINUTE) ||
                (m_type == PARAMETER_TYPE.DAY) ||
                (m_type == PARAMETER_TYPE.MONTH) ||
                (m_type == PARAMETER_TYPE.DISCRETE) ||
                (m_type == PARAMETER_TYPE.DISCRETE_LIST) ||
                (m_type == PARAMETER_TYPE.DISCRETE_TOGGLE) ||
                (m_type == PARAMETER_TYPE.DISCRETE_BUTTONS) ||
                (m_type == PARAMETER_TYPE.AUTORESET))
            {
                if (m_dataTAC.IsInternalValue(m_sNameTextID))
                {
                    // AUTORESET passes true as the last argument of SetInternalValue, and every
                    // other type passes false.
                    m_dataTAC.SetInternalValue(m_sNameTextID, string.Format("{0}", EDITING_VALUE), m_type == PARAMETER_TYPE.AUTORESET);
                }
                else
                {
                    m_dataTAC.WriteValueToCB(EDITING_VALUE, REGISTER, m_nLength == 2);
                    // Each written register is tracked with state 0 until WriteDoneEvent marks it
                    // 1; only then can a matching read remove it.
                    if (!m_mapModified.ContainsKey(REGISTER))
                    {
                        m_mapModified.Add(REGISTER, 0);
                    }
                }
                // MODIFIED becomes 5 for an internal value and 1 for a register write;
                // ReadDoneEvent later moves it to 3 once every written register has been read
                // back.
                m_nModified = (short)(m_dataTAC.IsInternalValue(m_sNameTextID) ? 5 : 1);
            }
            else if (m_type == PARAMETER_TYPE.IP)
            {
                string[] arData = m_sValueText.Split('.');
                ushort[] arIpData = new ushort[4];
                // Applies only with exactly four numeric parts; any parse failure writes nothing.
                bool bArrayFormatOK = arData.Length == 4;
                for (short a = 0; bArrayFormatOK && a < arData.Length; a++)
                {
                    try
                    {
                        arIpData[a] = Convert.ToUInt16(arData[a]);
                    }
                    catch (FormatException)
                    {
                        bArrayFormatOK = false;
                    }
                    catch (OverflowException)
                    {
                        bArrayFormatOK = false;
                    }
                }
                for (short a = 0; bArrayFormatOK && a < arData.Length; a++)
                {
                    m_dataTAC.WriteValueToCB(arIpData[a], (ushort)(REGISTER + a), false);
                    if (!m_mapModified.ContainsKey((ushort)(REGISTER + a)))
                    {
                        m_mapModified.Add((ushort)(REGISTER + a), 0);
                    }
                }
                m_nModified = (short)(m_dataTAC.IsInternalValue(m_sNameTextID) ? 5 : 1);
            }
            else if (m_type == PARAMETER_TYPE.TEXT && REGISTER <= 0 && m_dataTAC.IsInternalValue(m_sNameTextID))
            {
                // The internal value is replaced with the text as typed, and no register is
                // recorded for confirmation.
                m_dataTAC.SetInternalValue(m_sNameTextID, string.Format("{0}", m_sValueText), false);
            }
            else if (m_type == PARAMETER_TYPE.TEXT)
            {
                // Writes at most 2 * LENGTH characters; longer text is silently cut.
                for (short a = 0; a < m_sValueText.Length && a < 2 * m_nLength; a += 2)
                {
                    // Packs two characters per register, low byte first and high byte second; only
                    // the second character is cut to a byte. Example: "AB" becomes 'A' + ('B' <<
                    // 8) in REGISTER.
                    Int32 nVal = (m_sValueText[a]) + ((a + 1 < m_sValueText.Length) ? ((byte)m_sValueText[a+1] << 8) : 0);
                    m_dataTAC.WriteValueToCB(nVal, (ushort)(REGISTER + a / 2), false);
                    if (!m_mapModified.ContainsKey((ushort)(REGISTER + a / 2)))
                    {
                        m_mapModified.Add((ushort)(REGISTER + a / 2), 0);
                    }
                }
                // Registers after the last one holding text are zero-filled up to LENGTH. Example:
                // 3 characters with LENGTH 4 fill registers 0 and 1 and zero registers 2 and 3.
                for (short a = (short)(m_sValueText.Length / 2 + m_sValueText.Length % 2); a < m_nLength; a++)
                {
                    m_dataTAC.WriteValueToCB(0, (ushort)(REGISTER + a), false);
                    if (!m_mapModified.ContainsKey((ushort)(REGISTER + a)))
                    {
                        m_mapModified.Add((ushort)(REGISTER + a), 0);
                    }
                }
                m_nModified = (short)(m_dataTAC.IsInternalValue(m_sNameTextID) ? 5 : 1);
            }
            else if (m_type == PARAMETER_TYPE.SN)
            {
                List<ushort> listData = new List<ushort>();
                for (short a = 0; a < LENGTH; a++)
                {
                    listData.Add(0);
                }
                // The buffer is pre-sized to LENGTH zeros so BuildNumberSN fills a fixed number of
                // words.
                m_dataTAC.m_zalleTo.BuildNumberSN(m_sValueText, ref listData);

                // All LENGTH words of the buffer are written, whatever BuildNumberSN left in them.
                for (short a = 0; a < LENGTH; a++)
                {
                    m_dataTAC.WriteValueToCB(listData[a], (ushort)(REGISTER + a), false);
                    if (!m_mapModified.ContainsKey((ushort)(REGISTER + a)))
                    {
                        m_mapModified.Add((ushort)(REGISTER + a), 0);
                    }
                }
                m_nModified = (short)(m_dataTAC.IsInternalValue(m_sNameTextID) ? 5 : 1);
            }
            // Marks the edit even when the type matched no branch.
            m_nFlagEdited = 1;
        }

        /// <summary>
        /// Writes a raw value straight to REGISTER without limits, scaling or the internal-value
        /// check, and sets MODIFIED to 1 even when an internal value exists.
        /// </summary>
        public void WriteValue(int nValue)
        {
            m_dataTAC.WriteValueToCB(nValue, REGISTER, m_nLength == 2);
            m_nModified = 1;
            if (!m_mapModified.ContainsKey(REGISTER))
            {
                m_mapModified.Add(REGISTER, 0);
            }
        }

        /// <summary>
        /// Cleans keyboard input during editing. Only VALUE and IP are changed, and every other
        /// type returns the input at once.
        /// </summary>
        public string CorrectEditingValue(string sEditingValue)
        {
            if (m_type != PARAMETER_TYPE.VALUE && m_type != PARAMETER_TYPE.IP)
            {
                return sEditingValue;
            }
            string sRegexFilter = "[^0-9]";
            // VALUE uses the culture separator; IP always uses '.'.
            char cSeparator = m_type == PARAMETER_TYPE.VALUE ? Convert.ToChar(Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator) : '.';
            // VALUE without decimals keeps this six-character cap unless its ValueType is
            // pressure, pressure pre-alarm or percent.
            short nMaxLength = 6;
            if (this.m_type == PARAMETER_TYPE.VALUE)
            {
                // Digits and '-' are kept.
                sRegexFilter = "[^0-9-]";
                // With decimals the length cap drops to 4 and the separator is allowed; anything
                // after a second separator is discarded. Example: "1.2.3" becomes "1.2".
                if (GetPrintDecimal() >= 1)
                {
                    nMaxLength = 4;
                    sRegexFilter = string.Format("[^0-9-{0}-]", cSeparator);
                    string[] arParts = sEditingValue.Split(cSeparator);
                    if (arParts.Length > 2)
                    {
                        sEditingValue = string.Format("{0}{1}{2}", arParts[0], cSeparator, arParts[1]);
                    }
                }
                else if (ValueType == DataTAC.VALUE_TYPE.PRESSURE || ValueType == DataTAC.VALUE_TYPE.PRESSURE_PREALARM || ValueType == DataTAC.VALUE_TYPE.PERCENT)
                {
                    // Example: "1234" is cut to "123".
                    nMaxLength = 3;
                }
            }
            else if (m_type == PARAMETER_TYPE.IP)
            {
                nMaxLength = 15;
                sRegexFilter = string.Format("[^0-9{0}]", cSeparator);
            }
            else if (m_type == PARAMETER_TYPE.TEXT)
            {
                nMaxLength = (short)(2 * m_nLength);
            }
            // The length cut happens before filtering, so stripped characters still count toward
            // the limit.
            if (sEditingValue.Length > nMaxLength)
            {
                sEditingValue = sEditingValue.Substring(0, nMaxLength);
            }
            // Example: VALUE without decimals and "12a3456" is cut to "12a345" and then filtered
            // to "12345", five characters.
            sEditingValue = Regex.Replace(sEditingValue, sRegexFilter, "");
            return sEditingValue;
        }

        /// <summary>
        /// Applies the finished input. Numeric types become a clamped raw EDITING_VALUE, and every
        /// other type, discrete ones included, stores the text in VALUE_TEXT. This method does not
        /// set EDITING_VALUE for discrete types.
        /// </summary>
        public void UpdateEditedValue(string sEditedValue)
        {
            char cSeparator = m_type == PARAMETER_TYPE.VALUE ? Convert.ToChar(Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator) : '.';

            //in order to allow '.7' or '3.' before conversion when value with decimal are edited
            if (m_type != PARAMETER_TYPE.TEXT)
            {
                // Strips one leading or trailing separator so partial input such as ".7" or "3."
                // converts.
                if (sEditedValue.Length > 0 && sEditedValue[0] == cSeparator)
                {
                    sEditedValue = sEditedValue.Substring(1);
                }
                if (sEditedValue.Length > 0 && sEditedValue[sEditedValue.Length - 1] == cSeparator)
                {
                    sEditedValue = sEditedValue.Substring(0, sEditedValue.Length - 1);
                }
            }

            if (m_type == PARAMETER_TYPE.VALUE ||
                (m_type == PARAMETER_TYPE.HOUR) ||
                (m_type == PARAMETER_TYPE.MINUTE) ||
                (m_type == PARAMETER_TYPE.DAY) ||
                (m_type == PARAMETER_TYPE.MONTH))
            {
                // An empty edit falls back to the current editing value so clearing the field does
                // not write zero.
                if (sEditedValue == "")
                {
                    sEditedValue = PrintValue(false, EDITING_VALUE);
                }

                // Example: Min "10", scale 0.1 and input "5" give nValue 50 and limit 100, so
                // EDITING_VALUE becomes the conversion of the printed limit "10", which is 100.
                int nLimitValue = 0;
                // nValue is the unscaled limit-form value used only for comparisons, while
                // EDITING_VALUE stores the scaled raw value.
                int nValue = ConvertExpressionToDataValue(sEditedValue, true);
                this.EDITING_VALUE = this.ConvertExpressionToDataValue(sEditedValue);
                // An edit below the minimum or above the maximum is replaced by the limit, printed
                // and converted back so it passes through the same scaling.
                if (this.GetLimitValue(ref nLimitValue, false) && nLimitValue > nValue)
                {
                    this.EDITING_VALUE = this.ConvertExpressionToDataValue(PrintValue(false, nLimitValue));
                }
                // Max is checked after Min, so when Min exceeds Max the Max check decides.
                if (this.GetLimitValue(ref nLimitValue, true) && nLimitValue < nValue)
                {
                    this.EDITING_VALUE = this.ConvertExpressionToDataValue(PrintValue(false, nLimitValue));
                }
            }
            else
            {
                // TEXT, IP, SN and discrete input is stored as typed, after the separator trimming
                // above for the non-TEXT types.
                m_sValueText = sEditedValue;
            }
        }

        public int ConvertExpressionToDataValue(string sEditedValue, bool bForLimitValue = false)
        {
            // An empty edit is treated as zero rather than failing the parse.
            if (sEditedValue == "")
            {
                sEditedValue = "0";
            }
            Double dScaleFactor = 0;
            // Limit and set expressions skip the scale factor when a bit mask applies or the type
            // is HOUR or DAY, so those limits are compared as raw register units.
            if (bForLimitValue && (m_nBitMask >= 0 || (this.TYPE == PARAMETER_TYPE.HOUR) || (this.TYPE == PARAMETER_TYPE.DAY)))
            {
                dScaleFactor = 1;
            }
            else
            {
                dScaleFactor = SCALE_FACTOR;
            }
            // Converts a display value back to a raw register value: (value - OFFSET) / scale,
            // rounded half away from zero by adding 0.5 with the sign of that raw value. Commas
            // and points are both normalised to the current culture's decimal separator before
            // parsing. Example: "21.5" with OFFSET 0 and scale 0.1 gives 215 + 0.5, truncated to
            // 215; "-10" with OFFSET -40 and scale 1 gives 30.
            Double dValue = (Convert.ToDouble(sEditedValue.Replace(",", ".").Replace(".", Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator)) - OFFSET) / dScaleFactor;
            // Example: -2.5 becomes -3.0 and casts to -3, and 2.4 becomes 2.9 and casts to 2.
            int nValue = (int)(dValue + 0.5 * Math.Sign(dValue));
            if (m_nBitMask >= 0)
            {
                // The masked result is narrowed to short, so a mask reaching bit 15 yields a
                // negative value.
                nValue = (short)(nValue & m_nBitMask);
            }
            return nValue;
        }

        /// <summary>
        /// Builds display text from a new read. Numeric types are formatted here, HOUR to MONTH as
        /// two digits and VALUE with the unit's decimals, and the unit is added on request.
        /// Discrete types show their label, IP does a second full read, and other types return
        /// GetValue's text.
        /// </summary>
        public string GetPrintedValue(bool bWithUnit, dataFunction editedData = null)
        {
            string sValue = "";
            Double dValue = 0;
            // Falls back to the value being edited only when the read fails and both objects
            // address the same register. Short TEXT is never read here.
            if (!((this.TYPE == PARAMETER_TYPE.TEXT && LENGTH < 2) || GetValue(ref dValue, ref sValue)) && editedData != null && REGISTER == editedData.REGISTER)
            {
                //Cannot read: user is editing...
                int nValue = editedData.EDITING_VALUE;
                if (m_nBitMask >= 0)
                {
                    // The fallback repeats GetValue's mask, scaling and date-part rules, so both
                    // sources print alike.
                    nValue = nValue & m_nBitMask;
                }
                dValue = OFFSET + nValue * SCALE_FACTOR;
                if ((this.TYPE == PARAMETER_TYPE.HOUR) || (this.TYPE == PARAMETER_TYPE.DAY))
                {
                    dValue = Math.Truncate(dValue);
                }
                else if ((this.TYPE == PARAMETER_TYPE.MINUTE) || (this.TYPE == PARAMETER_TYPE.MONTH))
                {
                    dValue = dValue % 100;
                }
                // The edited object's VALUE_TEXT supplies the text for types that are not
                // formatted below.
                sValue = editedData.m_sValueText;
            }
            if ((m_type == PARAMETER_TYPE.VALUE) || (this.TYPE == PARAMETER_TYPE.HOUR) || (this.TYPE == PARAMETER_TYPE.MINUTE) || (this.TYPE == PARAMETER_TYPE.DAY) || (this.TYPE == PARAMETER_TYPE.MONTH))
            {
                string sUnit = GetPrintedUnit();
                if (this.TYPE != PARAMETER_TYPE.VALUE)
                {
                    // Example: 5 prints "05", and 123 prints "123", because "00" sets only a
                    // minimum width.
                    sValue = string.Format("{0:00}", dValue);
                }
                else
                {
                    sValue = GetFormattedDecimalValue(dValue);
                }
                if (bWithUnit)
                {
                    // The unit follows a single space, and an empty unit leaves a trailing space.
                    sValue += string.Format(" {0}", sUnit);
                }
            }
            else if (m_type == PARAMETER_TYPE.DISCRETE || m_type == PARAMETER_TYPE.DISCRETE_LIST || m_type == PARAMETER_TYPE.DISCRETE_TOGGLE || m_type == PARAMETER_TYPE.DISCRETE_BUTTONS)
            {
                // A double is compared with an int, so a fractional scaled value such as 2.5
                // matches no label.
                foreach (KeyValuePair<string, int> dataValue in GetDiscreteValues())
                {
                    // A value not found in the discrete list leaves the text as GetValue produced
                    // it.
                    if (dataValue.Value == dValue)
                    {
                        sValue = dataValue.Key;
                        break;
                    }
                }
            }
            else if (m_type == PARAMETER_TYPE.IP)
            {
                // IP is read again through GetValue(), because GetValue(ref, ref) leaves the IP
                // text empty.
                sValue = GetValue();
            }
            else if (m_type == PARAMETER_TYPE.TEXT && LENGTH < 2)
            {
                sValue = m_dataTAC.GetInternalValue(m_sNameTextID);
            }
            return sValue;
        }

        /// <summary>
        /// Formats a raw value, such as EDITING_VALUE or a limit, without reading DataTAC. Unlike
        /// GetPrintedValue, HOUR to MONTH use GetFormattedDecimalValue here and are not
        /// zero-padded. Discrete types return their label, or "" when no label matches, and other
        /// types return "".
        /// </summary>
        public string PrintValue(bool bWithUnit, int nValue)
        {
            if ((m_type == PARAMETER_TYPE.VALUE) || (this.TYPE == PARAMETER_TYPE.HOUR) || (this.TYPE == PARAMETER_TYPE.MINUTE) || (this.TYPE == PARAMETER_TYPE.DAY) || (this.TYPE == PARAMETER_TYPE.MONTH))
            {
                string sUnit = GetPrintedUnit();
                if (m_nBitMask >= 0)
                {
                    nValue = nValue & m_nBitMask;
                }
                // Mirrors GetValue's scaling, so a raw editing value prints the same as a register
                // read.
                Double dValue = OFFSET + nValue * SCALE_FACTOR;
                if ((this.TYPE == PARAMETER_TYPE.HOUR) || (this.TYPE == PARAMETER_TYPE.DAY))
                {
                    dValue = Math.Truncate(dValue);
                }
                else if ((this.TYPE == PARAMETER_TYPE.MINUTE) || (this.TYPE == PARAMETER_TYPE.MONTH))
                {
                    dValue = dValue % 100;
                }
                string sValue = GetFormattedDecimalValue(dValue);
                if (!bWithUnit)
                {
                    return sValue;
                }
                return sValue + string.Format(" {0}", sUnit);
            }
            else if (m_type == PARAMETER_TYPE.DISCRETE || m_type == PARAMETER_TYPE.DISCRETE_LIST || m_type == PARAMETER_TYPE.DISCRETE_TOGGLE || m_type == PARAMETER_TYPE.DISCRETE_BUTTONS)
            {
                foreach (KeyValuePair<string, int> dataValue in GetDiscreteValues())
                {
                    if (dataValue.Value == nValue)
                    {
                        return dataValue.Key;
                    }
                }
                return "";
            }
            return "";
        }

        /// <summary>
        /// Only 1 to 4 decimals get a fixed pattern, and any other count prints in general form
        /// using the current culture. Example: 21.5 with 2 decimals gives "21.50", and with 0 it
        /// gives "21.5".
        /// </summary>
        private string GetFormattedDecimalValue(Double dValue)
        {
            string sValue = "";
            short nPrintDecimal = GetPrintDecimal();
            if (nPrintDecimal == 1)
            {
                sValue = string.Format("{0:0.0}", dValue);
            }
            else if (nPrintDecimal == 2)
            {
                sValue = string.Format("{0:0.00}", dValue);
            }
            else if (nPrintDecimal == 3)
            {
                sValue = string.Format("{0:0.000}", dValue);
            }
            else if (nPrintDecimal == 4)
            {
                sValue = string.Format("{0:0.0000}", dValue);
            }
            else
            {
                sValue = string.Format("{0}", dValue);
            }
            return sValue;
        }

        /// <summary>
        /// sValueTypeText defaults to this parameter's ValueType text. Example: group "#T" with
        /// units A and B returns the translation of the first one whose condition holds. If none
        /// holds, the text "#T" is translated, and an empty unit text returns "#T" untranslated.
        /// </summary>
        public string GetPrintedUnit(string sValueTypeText = "", bool bOriginalText = false)
        {
            if (sValueTypeText == "")
            {
                sValueTypeText = m_sValueTypeText;
            }
            // "#id" refers to a unit group. The first unit whose condition is empty or true is
            // chosen, and nested "#" unit texts resolve recursively. With bOriginalText a plain
            // unit text returns the "#id" itself.
            if (sValueTypeText.Trim().IndexOf('#') == 0)
            {
                if (m_mapUnits.ContainsKey(sValueTypeText.Substring(1)))
                {
                    foreach (DataUnit unit in m_mapUnits[sValueTypeText.Substring(1)])
                    {
                        if (unit.Condition == "" || ComputeExpression(unit.Condition, true) == 1)
                        {
                            return (unit.UnitText.Trim().IndexOf('#') != 0 && bOriginalText) || unit.UnitText.Trim() == "" ? sValueTypeText : GetPrintedUnit(unit.UnitText, bOriginalText);
                        }
                    }
                }
            }
            // Anything else is shown as a translated text ID.
            return dataFunction.GetTextTranslated(sValueTypeText);
        }

        /// <summary>
        /// With no argument it first resolves nested groups through GetPrintedUnit(..., true), so
        /// the key it tests is the innermost group whose matching unit text is plain.
        /// </summary>
        public short GetPrintDecimal(string sValueTypeText = "")
        {
            if (sValueTypeText == "")
            {
                sValueTypeText = GetPrintedUnit(m_sValueTypeText, true);
            }
            // Decimal places come from the first unit in the group that matches; a bare "%" gives
            // 2, and everything else gives 0.
            if (sValueTypeText.Trim().IndexOf('#') == 0)
            {
                if (m_mapUnits.ContainsKey(sValueTypeText.Substring(1)))
                {
                    foreach (DataUnit unit in m_mapUnits[sValueTypeText.Substring(1)])
                    {
                        if (unit.Condition == "" || ComputeExpression(unit.Condition, true) == 1)
                        {
                            // Example: a first true unit with Decimal 1 makes 21.53 print as
                            // "21.5".
                            return unit.Decimal;
                        }
                    }
                }
            }
            else if (sValueTypeText.Trim() == "%")
            {
                return 2;
            }
            return 0;
        }

        /// <summary>
        /// Uses the same group resolution as GetPrintDecimal and returns the matching unit's scale
        /// expression evaluated as a number.
        /// </summary>
        public Double GetScaleFactorUnit(string sValueTypeText = "")
        {
            if (sValueTypeText == "")
            {
                sValueTypeText = GetPrintedUnit(m_sValueTypeText, true);
            }
            if (sValueTypeText.Trim().IndexOf('#') == 0)
            {
                if (m_mapUnits.ContainsKey(sValueTypeText.Substring(1)))
                {
                    foreach (DataUnit unit in m_mapUnits[sValueTypeText.Substring(1)])
                    {
                        if (unit.Condition == "" || ComputeExpression(unit.Condition, true) == 1)
                        {
                            // The unit scale multiplies SCALE_FACTOR, so switching units changes
                            // the raw-to-display conversion. Without a matching unit the result is
                            // 1.
                            return ComputeExpression(unit.ScaleFactorUnit, false);
                        }
                    }
                }
            }
            return 1;
        }

        public string GetNameTextID()
        {
            return m_sNameTextID;
        }

        /// <summary>
        /// Example: "ID_A+ID_B" looks up both IDs and joins the two texts with one space, and an ID
        /// with no resource contributes its own text.
        /// </summary>
        public static string GetTextTranslated(string sTextID)
        {
            // IDs joined by '+' are translated separately and joined with spaces. Missing
            // resources fall back to the ID text itself.
            var textIds = sTextID.Split('+');
            var content = "";
            foreach (var subTextId in textIds)
            {
                if (content != "")
                {
                    content += " ";
                }

                try
                {
                    // When Culture is null, ResourceManager uses the current UI culture.
                    var text = Properties.Resources.ResourceManager.GetString(subTextId.Trim(), Properties.Resources.Culture);
                    
                    if (text == null)
                    {
                        text = subTextId;
                    }
                    
                    content += text.Trim();
                }
                catch (ArgumentNullException)
                {
                    content = content ?? "";
                }
                catch (InvalidOperationException)
                {
                    content = content ?? "";
                }
                catch (System.Resources.MissingManifestResourceException)
                {
                    // A missing resource file adds the ID itself.
                    content += subTextId.Trim();
                }
                catch (System.Resources.MissingSatelliteAssemblyException)
                {
                    content = content ?? "";
                }

                // When nothing has been produced, the raw sub-ID is appended unless the whole ID
                // is "ID_EMPTY".
                if (content == null || content == "" && sTextID != "ID_EMPTY")
                {
                    content += subTextId;
                }
            }
            return content;
        }

        /// <summary>
        /// Register 0 marks a parameter whose value lives in DataTAC as an internal value, so
        /// setting 0 leaves internal values alone.
        /// </summary>
        public ushort REGISTER
        {
            get
            {
                return m_nRegister;
            }
            set
            {
                m_nRegister = value;
                // Giving a parameter a register removes any internal value stored under its name,
                // so reads go to the register from then on.
                if (m_nRegister != 0)
                {
                    if (m_dataTAC.IsInternalValue(m_sNameTextID))
                    {
                        m_dataTAC.RemoveInternalValue(m_sNameTextID);
                    }
                }
            }
        }
        public string VALIDATION
        {
            get
            {
                return m_sValidation;
            }
            set
            {
                m_sValidation = value;
            }
        }
        public string CONDITION_TO_SHOW
        {
            get
            {
                return m_sConditionToShow;
            }
            set
            {
                m_sConditionToShow = value;
            }
        }
        /// <summary>
        /// The getter returns translated text rather than the ID; GetNameTextID returns the raw
        /// key.
        /// </summary>
        public string NAME_TEXT
        {
            get
            {
                return dataFunction.GetTextTranslated(m_sNameTextID);
            }
            set
            {
                m_sNameTextID = value;
                // A registerless value parameter gets an internal value "0" created on first
                // naming. REGISTER must therefore be set after NAME_TEXT, or it is overwritten;
                // the attribute order in the XML matters.
                if ((m_nRegister == 0) && (TYPE != PARAMETER_TYPE.SECTION) && (TYPE != PARAMETER_TYPE.COLUMN_HEADER) && !m_dataTAC.IsInternalValue(m_sNameTextID))
                {
                    m_dataTAC.SetInternalValue(m_sNameTextID, "0", false);
                }
            }
        }
        /// <summary>
        /// The getter translates on every call, and the setter stores only the ID.
        /// </summary>
        public string DESCRIPTION_TEXT
        {
            get
            {
                return dataFunction.GetTextTranslated(m_sDescriptionTextID);
            }
            set
            {
                m_sDescriptionTextID = value;
            }
        }

        public DataTACLib.DataTAC.VALUE_TYPE ValueType
        {
            get
            {
                return m_valueType;
            }
            set
            {
                m_valueType = value;
            }
        }
        public string ValueTypeText
        {
            get
            {
                return m_sValueTypeText;
            }
            set
            {
                m_sValueTypeText = value;
            }
        }
        /// <summary>
        /// Plain setter, so changing TYPE after NAME_TEXT leaves in place any internal value
        /// created earlier.
        /// </summary>
        public PARAMETER_TYPE TYPE
        {
            get
            {
                return m_type;
            }
            set
            {
                m_type = value;
            }
        }
        public string DISCRETE_VALUES
        {
            get
            {
                return m_sDiscreteValues;
            }
            set
            {
                m_sDiscreteValues = value;
            }
        }
        /// <summary>
        /// Raw register units before offset and scale; PrintValue converts it for display.
        /// </summary>
        public int EDITING_VALUE
        {
            get
            {
                return m_nEditingValue;
            }
            set
            {
                m_nEditingValue = value;
            }
        }
        public string MIN_VALUE
        {
            get
            {
                return m_sMinValue;
            }
            set
            {
                m_sMinValue = value;
            }
        }
        public string MAX_VALUE
        {
            get
            {
                return m_sMaxValue;
            }
            set
            {
                m_sMaxValue = value;
            }
        }
        public string SET_VALUE
        {
            get
            {
                return m_sSetValue;
            }
            set
            {
                m_sSetValue = value;
            }
        }
        /// <summary>
        /// The raw-unit counterpart of GetValueSet, resolved like GetLimitValue: "#name" reads an
        /// internal value, "#number" reads a register, and other text is converted with the limit
        /// rules. Empty text gives 0.
        /// </summary>
        public int GetSetValue()
        {
            int nValue = 0;
            if (m_sSetValue.Trim().IndexOf('#') == 0)
            {
                if (m_dataTAC.IsInternalValue(m_sSetValue.Substring(1)))
                {
                    nValue = Convert.ToInt32(m_dataTAC.GetInternalValue(m_sSetValue.Substring(1)));
                }
                else
                {
                    m_dataTAC.GetRegisterValue(ref nValue, Convert.ToUInt16(m_sSetValue.Substring(1)), m_nLength == 2, 3);
                }
            }
            else if (m_sSetValue != "")
            {
                nValue = ConvertExpressionToDataValue(m_sSetValue, true);
            }
            return nValue;
        }
        public ushort LENGTH
        {
            get
            {
                return m_nLength;
            }
            set
            {
                m_nLength = value;
            }
        }
        public string READ_ONLY
        {
            get
            {
                return m_sReadOnly;
            }
            set
            {
                m_sReadOnly = value;
            }
        }
        /// <summary>
        /// The parser supplies a ushort read from binary text, so parsed masks run from 0 to 65535,
        /// and -1 appears only as the default.
        /// </summary>
        public int BIT_MASK
        {
            get
            {
                return m_nBitMask;
            }
            set
            {
                m_nBitMask = value;
            }
        }

        public string VALUE_TEXT
        {
            get
            {
                return m_sValueText;
            }
            set
            {
                m_sValueText = value;
            }
        }

        /// <summary>
        /// Matches each key of mapRegValRec, cast to ushort, against pending writes. Example:
        /// writes to 100 and 101 are both confirmed; a read of 100 leaves one pending, and a later
        /// read of 101 empties the map and sets MODIFIED to 3.
        /// </summary>
        public static void ReadDoneEvent(Dictionary<int, int> mapRegValRec)
        {
            if (mapRegValRec == null)
            {
                return;
            }
            foreach (KeyValuePair<int, int> regVal in mapRegValRec)
            {
                ushort nRegister = (ushort)regVal.Key;
                // A register is dropped only after its write was confirmed (state 1), so a read
                // arriving before the write completes does not clear it.
                if (m_mapModified.ContainsKey(nRegister) && m_mapModified[nRegister] == 1)
                {
                    m_mapModified.Remove(nRegister);
                    // MODIFIED becomes 3 only when the last pending register is cleared.
                    if (m_mapModified.Count == 0)
                    {
                        m_nModified = 3;
                    }
                }
            }
        }

        /// <summary>
        /// Marks a pending register as confirmed, and repeating the call changes nothing further.
        /// </summary>
        public static void WriteDoneEvent(ushort nAddress, ushort nRegister)
        {
            if (m_mapModified.ContainsKey(nRegister))
            {
                // Only registers already recorded by an edit are marked; writes from elsewhere are
                // ignored. The address argument is not used.
                m_mapModified[nRegister] = 1;
            }
        }

        /// <summary>
        /// Unit groups keyed by ID without the '#'. The order within a list is the priority when
        /// several conditions are true.
        /// </summary>
        private static Dictionary<string, List<DataUnit>> m_mapUnits = new Dictionary<string, List<DataUnit>>();
        /// <summary>
        /// One alternative within a unit group: the text shown, the condition that selects it, the
        /// decimal count and a scale expression.
        /// </summary>
        public class DataUnit
        {
            public DataUnit()
            {
            }

            public string UnitText { get; set;}
            public string Condition { get; set; }
            public short Decimal { get; set; }
            private string m_sScaleFactorUnit = "1";
            public string ScaleFactorUnit
            {
                get
                {
                    return m_sScaleFactorUnit;
                }
                set
                {
                    // An empty unit scale defaults to "1".
                    if (value == "")
                    {
                        value = "1";
                    }
                    m_sScaleFactorUnit = value;
                }
            }
        }

        /// <summary>
        /// Removes every group; until units are added again, group IDs print as their translated ID
        /// text and the unit scale is 1.
        /// </summary>
        public static void ClearUnitData()
        {
            m_mapUnits.Clear();
        }

        /// <summary>
        /// Appends to the group and creates it on first use. Adding the same unit twice keeps both
        /// copies, and the first match wins.
        /// </summary>
        public static void AddUnit(string sUnitID, string sUnit, string sCondition, string sScaleFactorUnit, short nDecimal)
        {
            DataUnit myUnit = new DataUnit();
            if (!m_mapUnits.ContainsKey(sUnitID))
            {
                m_mapUnits.Add(sUnitID, new List<DataUnit>());
            }
            myUnit.UnitText = sUnit;
            myUnit.Condition = sCondition;
            myUnit.ScaleFactorUnit = sScaleFactorUnit;
            myUnit.Decimal = nDecimal;
            m_mapUnits[sUnitID].Add(myUnit);
        }

        /// <summary>
        /// Returns the slot index used. Example: with three slots, index -1 appends a fourth and
        /// returns 3, and index 5 pads slots 3 to 5 with "" and then sets slot 5.
        /// </summary>
        public static short AddListCondition(short nIndexList, string sCondition)
        {
            if (m_arListConditions == null)
            {
                m_arListConditions = new List<string>();
            }
            // Pads the list up to the requested index. A negative index appends a new slot and
            // returns its position.
            while (nIndexList >= m_arListConditions.Count)
            {
                m_arListConditions.Add("");
            }
            if (nIndexList < 0)
            {
                m_arListConditions.Add(sCondition);
                nIndexList = (short)(m_arListConditions.Count - 1);
            }
            // A negative index writes the condition twice into the same new slot, which is
            // harmless.
            m_arListConditions[nIndexList] = sCondition;
            return nIndexList;
        }

        public static short MODIFIED
        {
            get
            {
                return m_nModified;
            }
            set
            {
                // Setting MODIFIED to 0 also forgets all pending registers, so confirmations that
                // arrive afterwards have no effect.
                if (value == 0)
                {
                    m_mapModified.Clear();
                }
                m_nModified = value;
            }
        }

        public string TEXT_APPEND
        {
            get
            {
                return m_sTextAppend;
            }
            set
            {
                m_sTextAppend = value;
            }
        }

        public short COLUMN_INDEX
        {
            get
            {
                return m_nColumnIndex;
            }
            set
            {
                m_nColumnIndex = value;
            }
        }

        public short WIDTH_PERCENT
        {
            get
            {
                return m_nWidthPrecent;
            }
            set
            {
                m_nWidthPrecent = value;
            }
        }

        public short LEFT_MARGIN_PERCENT
        {
            get
            {
                return m_nLeftMarginPrecent;
            }
            set
            {
                m_nLeftMarginPrecent = value;
            }
        }

        /// <summary>
        /// Write-only: the text is kept and SCALE_FACTOR evaluates it on each read.
        /// </summary>
        public string SCALE_FACTOR_SET
        {
            set
            {
                m_sScaleFactor = value;
            }
        }
        /// <summary>
        /// Evaluated on every access: the parsed expression times the active unit scale.
        /// </summary>
        public Double SCALE_FACTOR
        {
            // Example: text "0.1" with a unit scale of 10 gives 1.0.
            get
            {
                return (dataFunction.ComputeExpression(m_sScaleFactor)) * GetScaleFactorUnit();
            }
        }

        public string OFFSET_SET
        {
            set
            {
                m_sOffset = value;
            }
        }

        /// <summary>
        /// Evaluated on each access without the unit scale, so switching units changes only the
        /// scale.
        /// </summary>
        public Double OFFSET
        {
            get
            {
                return dataFunction.ComputeExpression(m_sOffset);
            }
        }

        public short INDEX_LIST
        {
            get
            {
                return m_nIndexList;
            }
            set
            {
                m_nIndexList = value;
            }
        }

        /// <summary>
        /// Static, so one DataTAC serves every parameter. Assign it before parsing, because the
        /// NAME_TEXT and REGISTER setters call it.
        /// </summary>
        public static DataTACLib.DataTAC DATA_TAC
        {
            get
            {
                return m_dataTAC;
            }
            set
            {
                m_dataTAC = value;
            }
        }

        public short FLAG_EDITED
        {
            get
            {
                return m_nFlagEdited;
            }

            set
            {
                m_nFlagEdited = value;
            }
        }
    }
}
