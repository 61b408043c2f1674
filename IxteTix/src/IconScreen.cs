/*
 * Describes configured popups as plain data: icons, sub-icons, messages and buttons, each with a
 * condition string. PopupSet is a WPF Window that acts on one such configuration. LoadIcon sets an
 * Image's source from the first icon whose condition holds and whose NAME matches the control's
 * name. Close(string) applies the settings attached to the matching button and then closes the
 * window. Conditions pass when empty or when dataFunction.ComputeExpression returns 1.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows;

namespace IxteTix {
    public class IconScreen {

        public string NAME { get; set; }
        public string IMAGE { get; set; }
        public string CONDITION { get; set; }

    }

    /// <summary>
    /// Adds a label and a position string to an icon; ButtonScreen holds a list of these.
    /// </summary>
    public class SubIconScreen : IconScreen {
        public string TEXT { get; set; }
        public string RELATIVE_POSITION { get; set; }
    }


    public class MessageScreen {
        public string TYPE { get; set; }

        public List<dataFunction> LIST_VALUES { get; set; }
        public string TEXT { get; set; }
        public string CONDITION { get; set; }
    }


    public class ButtonScreen {
        public string NAME { get; set; }
        public string IMAGE { get; set; }
        public string TEXT { get; set; }
        public string CONDITION { get; set; }
        public short INDEX { get; set; }

        public bool GRAYED { get; set; } = false;

        public string ACTION { get; set; }

        public List<SubIconScreen> LIST_SUBICONS { get; set; }

        public List<dataFunction> LIST_SETTINGS { get; set; }
    }

    public class PopupConfigured {
        public string TYPE { get; set; }
        public string CONDITION { get; set; }

        public List<MessageScreen> LIST_MESSAGES { get; set; }

        public List<ButtonScreen> LIST_BUTTONS { get; set; }

        public List<IconScreen> LIST_ICONS { get; set; }

    }

    public class PopupSet : Window {
        PopupConfigured m_popupConfigured;

        public PopupSet() {
        }

        public PopupSet(PopupConfigured popupConfigured) {
            POPUP_CONFIGURED = popupConfigured;
        }

        public PopupConfigured POPUP_CONFIGURED { get => m_popupConfigured; set => m_popupConfigured = value; }

        public virtual void LoadIcon(Image image) {
            if (POPUP_CONFIGURED!=null) {
                // A set configuration needs a non-null LIST_ICONS, since the list is iterated
                // directly.
                foreach (IconScreen iconScreen in POPUP_CONFIGURED.LIST_ICONS) {
                    if ((iconScreen.CONDITION == "") || (dataFunction.ComputeExpression(iconScreen.CONDITION, true) == 1)) {
                        if (iconScreen.NAME == image.Name) {
                            image.Source = new BitmapImage(new Uri("pack://application:,,,/Images/" + iconScreen.IMAGE));
                            // Stops at the first match, so icons earlier in the list take
                            // priority.
                            break;
                        }
                    }
                }
            }
        }

        public virtual void Close(string sButtonName) {
            if (POPUP_CONFIGURED != null) {
                foreach (ButtonScreen buttonScreen in POPUP_CONFIGURED.LIST_BUTTONS) {
                    // The condition is checked before the name, so a button whose condition fails
                    // is skipped even when its name matches.
                    if ((buttonScreen.CONDITION == "") || (dataFunction.ComputeExpression(buttonScreen.CONDITION, true) == 1)) {
                        if (buttonScreen.NAME == sButtonName) {
                            // Each setting is applied only if its own CONDITION_TO_SHOW passes.
                            foreach (dataFunction dataFn in buttonScreen.LIST_SETTINGS) {
                                if (dataFn.CONDITION_TO_SHOW == "" || dataFunction.ComputeExpression(dataFn.CONDITION_TO_SHOW, true) == 1.0) {
                                    // Names known as internal values are stored with
                                    // SetInternalValue; all others are written to REGISTER, with
                                    // the last argument true when LENGTH is greater than 1.
                                    if (dataFunction.DATA_TAC.IsInternalValue(dataFn.GetNameTextID())) {
                                        dataFunction.DATA_TAC.SetInternalValue(dataFn.GetNameTextID(), dataFn.GetValueSet());
                                    }
                                    else {
                                        dataFunction.DATA_TAC.WriteValueToCB(dataFn.GetSetValue(), dataFn.REGISTER, dataFn.LENGTH > 1);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Runs whether or not a configuration exists or a button matched.
            Close();
        }
    }


}
