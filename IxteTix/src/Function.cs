/*
 * Keeps two static registries of Function objects, ordinary functions and guides. Each Function
 * holds named sections of dataFunction parameters, and each section carries its own condition,
 * description and visibility strings. CreateFunction builds and registers an instance, and AddData
 * fills its sections. The instance GetDataFunction flattens the sections whose condition holds
 * into one list and puts a SECTION header in front of each non-empty named group. A static
 * name-to-parameter cache is shared by both registries; both GetDataFunction overloads fill it,
 * and ResetFunctions clears it along with the lists. A condition passes when it is empty or when
 * it evaluates to exactly 1.0.
 */
using System.Collections.Generic;

namespace IxteTix {
    public class Function {

        protected string m_sSourceImage = "";

        protected bool m_bSingleSelection;

        protected string m_sCondition = "";

        /// <summary>
        /// Shared by every Function and by both registries; it stays null until first filled and is
        /// set back to null by ResetFunctions.
        /// </summary>
        static protected Dictionary<string, dataFunction> m_mapNameToDataFunction = null;
        /// <summary>
        /// Maps a section name to its parameters in the order AddData received them; the empty
        /// string is a valid section that never gets a header.
        /// </summary>
        protected Dictionary<string, List<dataFunction>> m_mapDataFunction = new Dictionary<string, List<dataFunction>>();
        protected Dictionary<string, string> m_mapSectionCondition = new Dictionary<string, string>();
        protected Dictionary<string, string> m_mapSectionDescription = new Dictionary<string, string>();
        protected Dictionary<string, string> m_mapSectionVisible = new Dictionary<string, string>();

        public string NAME_ID { get => m_sNameID; set => m_sNameID = value; }
        public string DESCRIPTION_ID { get => m_sDescriptionID; set => m_sDescriptionID = value; }
        public string SOURCE_IMAGE { get => m_sSourceImage; set => m_sSourceImage = value; }

        public bool SINGLE_SELECTION { get => m_bSingleSelection; set => m_bSingleSelection = value; }

        protected string m_sNameID = "";
        protected string m_sDescriptionID = "";

        protected static List<Function> m_listFunctions = new List<Function>();
        protected static List<Function> m_listGuides = new List<Function>();

        protected Function() {
        }

        /// <summary>
        /// Private, so instances come only from CreateFunction, which also registers them.
        /// </summary>
        Function(string sType, string sCondition, string sImage, string sDescription, bool bSingleSelection) {
            NAME_ID = sType;
            m_sCondition = sCondition;
            m_sSourceImage = sImage;
            DESCRIPTION_ID = sDescription;
            m_bSingleSelection = bSingleSelection;
        }


        /// <summary>
        /// Each call appends one parameter, but the section's condition, description and visibility
        /// are overwritten by the latest call; calling with section "A" and condition "X", then
        /// with "A" and condition "", leaves section A unconditional.
        /// </summary>
        public void AddData(string sSection, string sSectionCondition, string sSectionsDecription, string sSectionVisible, dataFunction dataFn) {
            List<dataFunction> listDataFunction = null;

            if (!m_mapDataFunction.ContainsKey(sSection)) {
                listDataFunction = new List<dataFunction>();
                m_mapDataFunction.Add(sSection, listDataFunction);
            }

            if (!m_mapSectionCondition.ContainsKey(sSection)) {
                m_mapSectionCondition.Add(sSection, sSectionCondition);
            }
            else {
                m_mapSectionCondition[sSection] = sSectionCondition;
            }

            if (!m_mapSectionDescription.ContainsKey(sSection)) {
                m_mapSectionDescription.Add(sSection, sSectionsDecription);
            }
            else {
                m_mapSectionDescription[sSection] = sSectionsDecription;
            }

            if (!m_mapSectionVisible.ContainsKey(sSection)) {
                m_mapSectionVisible.Add(sSection, sSectionVisible);
            }
            else {
                m_mapSectionVisible[sSection] = sSectionVisible;
            }

            // Looked up again because listDataFunction is only assigned above when the section is
            // new.
            listDataFunction = m_mapDataFunction[sSection];
            listDataFunction.Add(dataFn);
        }

        public List<dataFunction> GetDataFunction(bool bForReport = false) {
            
            // A shallow copy of the map; the section lists themselves are still shared with the
            // instance.
            Dictionary<string, List<dataFunction>> mapDataFunction = new Dictionary<string, List<dataFunction>>(m_mapDataFunction);
            List<dataFunction> listDataFunction = new List<dataFunction>();

            // Add sections
            foreach (KeyValuePair<string, List<dataFunction>> section in mapDataFunction) {

                List<dataFunction> sectionListDataFunction = section.Value;

                // A section passes if it has no recorded condition, an empty one, or one that
                // evaluates to exactly 1.0.
                if ((m_mapSectionCondition.ContainsKey(section.Key) == false) || (m_mapSectionCondition[section.Key] == "") ||
                     dataFunction.DATA_TAC.ComputeExpression(m_mapSectionCondition[section.Key], true) == 1.0) {
                    // Index where this section's visible parameters begin, kept so the header can
                    // be inserted in front of them once they are known.
                    short nSectionStart = (short)listDataFunction.Count;
                    foreach (dataFunction dataFn in sectionListDataFunction) {
                        if (dataFn.IsParameterVisible(bForReport)) {
                            listDataFunction.Add(dataFn);
                            if (m_mapNameToDataFunction == null) {
                                m_mapNameToDataFunction = new Dictionary<string, dataFunction>();
                            }
                            // Later calls replace earlier entries with the same name, so the cache
                            // holds the parameter seen last.
                            if (!m_mapNameToDataFunction.ContainsKey(dataFn.GetNameTextID())) {
                                m_mapNameToDataFunction.Add(dataFn.GetNameTextID(), dataFn);
                            }
                            else {
                                m_mapNameToDataFunction[dataFn.GetNameTextID()] = dataFn;
                            }
                            if (dataFn.GetNameTextID() == "PS_S_POSTHEAT_HP") {
                                dataFn.NAME_TEXT = "PS_S_POSTHEAT_HP";
                            }
                        }
                    }

                    // A header is added only for a named section that contributed at least one
                    // visible parameter; with start 3 and count 5 it goes in at index 3, moving
                    // those two parameters to 4 and 5.
                    if (section.Key != "" && nSectionStart < (short)listDataFunction.Count) {
                        dataFunction dataFn = new dataFunction(dataFunction.PARAMETER_TYPE.SECTION, section.Key, m_mapSectionDescription.ContainsKey(section.Key) ? m_mapSectionDescription[section.Key] : "");
                            // The header stays user-visible unless the section's visibility string
                            // is exactly "0".
                            dataFn.SetUserVisible((m_mapSectionVisible.ContainsKey(section.Key) == false) || m_mapSectionVisible[section.Key] != "0");
                        listDataFunction.Insert(nSectionStart, dataFn);
                    }
                }
            }
            return listDataFunction;
        }

        public static Function CreateFunction(string sType, string sCondition, string sImage, string sDescription, bool bSingleSelection, bool bGuide) {
            // bGuide picks which registry receives the new instance.
            List<Function> listFunctions = bGuide ? m_listGuides : m_listFunctions;
            Function newFunction = new Function(sType, sCondition, sImage, sDescription, bSingleSelection);
            listFunctions.Add(newFunction);
            return newFunction;
        }

        public static void ResetFunctions() {
            m_mapNameToDataFunction = null;
            m_listFunctions = new List<Function>();
            m_listGuides = new List<Function>();
        }

        /// <summary>
        /// Count of the chosen registry, narrowed to short.
        /// </summary>
        public static short GetFunctionsQ(bool bGuide) {
            List<Function> listFunctions = bGuide ? m_listGuides : m_listFunctions;
            return (short)listFunctions.Count;
        }

        public static Function GetFunction(short nIndex, bool bGuide) {
            List<Function> listFunctions = bGuide ? m_listGuides : m_listFunctions;
            // Out-of-range indices, negatives included, return null instead of throwing.
            if (nIndex >= 0 && nIndex < listFunctions.Count)
                return listFunctions[nIndex];
            else
                return null;
        }

        public static Function GetFunction(string sNameID, bool bGuide)
        {
            foreach (Function function in (bGuide ? m_listGuides : m_listFunctions))
            {
                // The stored NAME_ID is translated before comparison, so sNameID must be the
                // translated text.
                if (dataFunction.GetTextTranslated(function.NAME_ID) == sNameID)
                {
                    return function;
                }
            }
            return null;
        }

        /// <summary>
        /// bGuide only chooses which registry is scanned; the shared cache is checked first, so a
        /// name cached from either registry is returned.
        /// </summary>
        public static dataFunction GetDataFunction(string sNameID, bool bGuide) {
            List<Function> listFunctions = bGuide ? m_listGuides : m_listFunctions;
            if (m_mapNameToDataFunction != null && m_mapNameToDataFunction.ContainsKey(sNameID)) {
                return m_mapNameToDataFunction[sNameID];
            }
            foreach (Function function in listFunctions) {
                // This call also records every visible parameter of the function in the cache,
                // replacing existing names, before the loop below runs.
                List<dataFunction> listDataFunction = function.GetDataFunction();
                foreach (dataFunction dataFn in listDataFunction) {
                    if (m_mapNameToDataFunction == null) {
                        m_mapNameToDataFunction = new Dictionary<string, dataFunction>();
                    }
                    // Names already in the cache are left unchanged here.
                    if (!m_mapNameToDataFunction.ContainsKey(dataFn.GetNameTextID())) {
                        m_mapNameToDataFunction.Add(dataFn.GetNameTextID(), dataFn);
                    }
                    if (dataFn.GetNameTextID() == sNameID) {
                        return dataFn;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// An empty condition means always enabled; otherwise the expression must evaluate to
        /// exactly 1.0.
        /// </summary>
        public bool IsFunctionEnabled() {
            return m_sCondition == "" || dataFunction.DATA_TAC.ComputeExpression(m_sCondition, true) == 1.0;
        }

    }
}
