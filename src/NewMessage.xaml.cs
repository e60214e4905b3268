/*
 * Drives a WPF window for composing and sending one SMS. The constructors choose between an
 * editable recipient combo filled from the phonebook and a fixed, read-only recipient. Send_Click
 * validates the recipient and the text, builds an SMS object, stores it in m_ObjComSMS and passes
 * it to the main window's m_oSms. The send result comes back as a registered window message,
 * caught by a hook added on load, which routes it to SMSWindowState to report the outcome, close
 * the window or offer to save the number. The text handlers keep the message within
 * m_maxCharLength and show how many characters remain.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Security.Cryptography;
using System.Windows.Interop;
using System.ServiceProcess;
using AcSmsCOMLib;
using SMS_Application;
using System.Windows.Markup;
using SMS_Application.Resource;

namespace SMS_Application
{
    /// <summary>
    /// Interaction logic for NewMessage.xaml
    /// </summary>         
    public partial class NewMessage : Window, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// F1 gesture for help, with Window1 as the owner type; it is bound to HelpCommandHandler
        /// in window_Loaded, not in the constructor.
        /// </summary>
        public static RoutedUICommand HelpCommand = new RoutedUICommand
        (
             "HelpCommand",
             "HelpCommand",
             typeof(Window1),
             new InputGestureCollection()
                                 {
                                     new KeyGesture(Key.F1, ModifierKeys.None, "Help")
                                 }
    );

        /// <summary>
        /// Send time, refreshed at the start of each Send_Click and formatted into the message's
        /// m_szTimeZone field.
        /// </summary>
        DateTime current = DateTime.Now;
        Window1 m_objMainWindow;
        /// <summary>
        /// Phonebook from the last GetPhonebookList call. RefreshComboContactList sorts this same
        /// array in place by name, and Send_Click searches it to turn a selected name into a
        /// number.
        /// </summary>
        Array m_pPhoneBookArray;
        PhoneBookInfoCollection _ListData = new PhoneBookInfoCollection();
        PerformSystemChecks m_oPerformCheck = new PerformSystemChecks();
        /// <summary>
        /// Exclusive upper bound on the trimmed number length: 19 characters pass and 20 are
        /// rejected.
        /// </summary>
        private int m_phNumCount = 20;
        /// <summary>
        /// Message most recently passed to SendSMS. SMSWindowState reads its number when the result
        /// message arrives, so it must be assigned before each SendSMS call.
        /// </summary>
        private SMS m_ObjComSMS = new AcSmsCOMLib.SMS();
        /// <summary>
        /// Recipient text as typed, before trimming, set only on the typed-number path; used to
        /// prefill NewContact.
        /// </summary>
        private string m_szPhnumb = "";
        private int m_maxCharLength;
        /// <summary>
        /// Set by SMSWindowState when a send fails; while true, Cancel and the close button ask for
        /// confirmation before closing.
        /// </summary>
        private bool m_bIsSendFailed;
        /// <summary>
        /// ID of the '_SendSuccess' window message, 0 until window_Loaded registers it or if
        /// registration fails.
        /// </summary>
        uint m_unRegMsgID;

        /// <summary>
        /// New-message mode: the recipient combo is editable, the phonebook button is enabled and
        /// no name is preselected.
        /// </summary>
        public NewMessage(Window1 objMainWindow)
        {
            string szName = "";
            InitializeComponent();
            m_objMainWindow = objMainWindow;
            WriteMsg.Clear();
            m_maxCharLength = objMainWindow.m_maxCharLength;
            ContactComboList.IsEditable = true;
            ContactComboList.IsHitTestVisible = true;
            ContactComboList.IsReadOnly = false;
            btnPhonebook.IsEnabled = true;
            m_bIsSendFailed = false;
            ContactComboList.Visibility = Visibility.Visible;
            tbDestination.Visibility = Visibility.Hidden;
            btnPhonebook.Visibility = Visibility.Visible;
            RefreshComboContactList(szName);
        }

        /// <summary>
        /// Reply mode: Name is shown read-only in tbDestination. The hidden combo is still filled
        /// with Name selected, so Send_Click takes the phonebook path and looks the number up by
        /// that name.
        /// </summary>
        public NewMessage(Window1 objMainWindow, string Name)
        {
            InitializeComponent();
            m_objMainWindow = objMainWindow;
            WriteMsg.Clear();
            m_maxCharLength = objMainWindow.m_maxCharLength;
            tbReplyText.IsReadOnly = true;
            ContactComboList.IsEditable = true;
            ContactComboList.IsHitTestVisible = false;
            ContactComboList.IsReadOnly = true;
            btnPhonebook.IsEnabled = false;
            tbDestination.Text = Name;
            m_bIsSendFailed = false;
            ContactComboList.Visibility = Visibility.Hidden;
            tbDestination.Visibility = Visibility.Visible;
            btnPhonebook.Visibility = Visibility.Hidden;
            this.tbDestination.ToolTip = this.tbDestination.Text;
            RefreshComboContactList(Name);
        }

        /// <summary>
        /// Reloads the phonebook from the main window's m_oSms, sorts it by name, fills the combo
        /// and selects Name if it is present. Nothing happens when m_oSms is null.
        /// </summary>
        public void RefreshComboContactList(string Name)
        {
            if (null != m_objMainWindow.m_oSms)
            {
                m_objMainWindow.m_oSms.GetPhonebookList(out m_pPhoneBookArray);

                ContactComboList.Items.Clear();
                bool bFlag = false;
                int nContCount = 0;
                int i = 0;

                // ContactArr refers to the same array as m_pPhoneBookArray, so the sort below also
                // reorders the field, and the later foreach sees the entries in sorted order.
                Array ContactArr = m_pPhoneBookArray;
                if (m_pPhoneBookArray != null)
                {
                    // Counts the entries into i. Each entry is written back to its own slot, so
                    // the order does not change here.
                    foreach (AC_PHONEBOOK phonebook in m_pPhoneBookArray)
                    {
                        ContactArr.SetValue(phonebook, i);

                        i = i + 1;
                    }

                    // Bubble sort by m_szName, where each pass carries the largest remaining name
                    // up to position nUpper. Example: Cy, Al, Bo becomes Al, Cy, Bo at k=0 and Al,
                    // Bo, Cy at k=1 of the first pass.
                    for (int nUpper = i - 1; nUpper >= 0; nUpper--)
                    {
                        for (int k = 0; k < nUpper; k++)
                        {
                            AC_PHONEBOOK x = (AC_PHONEBOOK)ContactArr.GetValue(k);
                            AC_PHONEBOOK y = (AC_PHONEBOOK)ContactArr.GetValue(k + 1);
                            int result = x.m_szName.CompareTo(y.m_szName);
                            // Swaps only when CompareTo returns 1, so equal names keep their
                            // relative order.
                            if (result == 1)
                            {
                                AC_PHONEBOOK temp = y;
                                y = x;
                                x = temp;
                                ContactArr.SetValue(x, k);
                                ContactArr.SetValue(y, (k + 1));
                            }
                        }
                    }

                    // Items are added in sorted order, so nContCount is the combo index of the
                    // current entry.
                    foreach (AC_PHONEBOOK phonebook in m_pPhoneBookArray)
                    {
                        if (Name.CompareTo(phonebook.m_szName) == 0)
                        {
                            ContactComboList.SelectedIndex = nContCount;
                            bFlag = true;
                        }
                        ContactComboList.Items.Add(phonebook.m_szName);
                        nContCount++;
                    }

                    // With no match the selection is cleared, leaving the combo text free for a
                    // typed number.
                    if (!bFlag)
                    {
                        ContactComboList.SelectedIndex = -1;
                        return;
                    }
                    ContactComboList.SelectedItem = Name;
                }
            }
        }

        /// <summary>
        /// Close button: after a failed send the window closes only if the user answers Yes to
        /// MESSAGE_SAVE_TO_SENT; otherwise it closes at once.
        /// </summary>
        private void WindowClose_Click(object sender, RoutedEventArgs e)
        {
            if (m_bIsSendFailed)
            {
                MessageBoxResult result;
                result = MessageBox.Show(SMSApplicationResource.MESSAGE_SAVE_TO_SENT, SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.YesNo,
                MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes)
                {
                    this.Close();
                }
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Lets the user drag the window with a left-button press anywhere on it.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// Turns on or off the buttons that could start another send or close the window;
        /// Send_Click turns them off for the duration of its run.
        /// </summary>
        private void EnableDisableControls(bool bEnable)
        {
            btnCancel.IsEnabled = bEnable;
            btnSend.IsEnabled = bEnable;
            btnPhonebook.IsEnabled = bEnable;
            WindowClose.IsEnabled = bEnable;
        }
        public void Send_Click(object sender, RoutedEventArgs e)
        {
            // The buttons stay disabled until a return path below, or the final call at the end of
            // the method, turns them back on.
            EnableDisableControls(false);
            // The application start check and the WAN connection check both run before any message
            // is built; either failure returns with the controls enabled again.
            if (!(m_oPerformCheck.PerformApplicationStartCheck()))
            {
                this.EnableDisableControls(true);
                return;
            }

            if (!m_oPerformCheck.CheckWanConnectionStatus())
            {
                EnableDisableControls(true);
                return;
            }

            SMS objSms = new SMS();
            ContactComboList.IsEditable = true;
            bool bValidNumber;
            int i;
            bool bSmsNumber;

            string date;
            string hour;
            string minute;
            string seconds;
            string day;
            string month;
            string year;
            string time;

            // Builds the date as dd/MM/yyyy HH:mm:ss by adding a leading zero to each one-digit
            // part. Example: hour 9, minute 7, second 3 gives 09:07:03. The year is used
            // unchanged.
            current = DateTime.Now;
            hour = current.Hour.ToString();
            if (hour.Length == 1)
            {
                hour = "0" + hour;
            }

            minute = current.Minute.ToString();
            if (minute.Length == 1)
            {
                minute = "0" + minute;
            }

            seconds = current.Second.ToString();
            if (seconds.Length == 1)
            {
                seconds = "0" + seconds;
            }

            day = current.Day.ToString();
            if (day.Length == 1)
            {
                day = "0" + day;
            }
            month = current.Month.ToString();
            if (month.Length == 1)
            {
                month = "0" + month;
            }

            year = current.Year.ToString();

            time = hour + ':' + minute + ':' + seconds;
            date = day + '/' + month + '/' + year + " " + time;

            // A recipient counts as given if a combo item is selected or any text is typed;
            // otherwise ADD_RECIPIENT is shown.
            if ((ContactComboList.SelectedItem != null) || (ContactComboList.Text.Length > 0))
            {
                string str;
                string str1;

                str = (string)ContactComboList.SelectedItem;
                str1 = ContactComboList.Text;
               
                // Selected contact: the number comes from the phonebook entry whose name matches,
                // taking the last match if there are several.
                if (null!= str)
                {
                    objSms.m_szName = str;
                    if (m_pPhoneBookArray != null)
                    {
                        foreach (AC_PHONEBOOK phonebook in m_pPhoneBookArray)
                        {
                            if (phonebook.m_szName.CompareTo(str) == 0)
                            {
                                objSms.m_szNumber = phonebook.m_szPhoneNumber;
                            }
                        }
                    }
                    // Strips '-', '(', ')' and spaces from the number found in the phonebook.
                    objSms.m_szNumber = GetTrimmedString(objSms.m_szNumber);                    
                    objSms.m_szSMSText = WriteMsg.Text;
                    objSms.m_eSMSStatus = SMS_STATUS.S_DRAFT;
                    objSms.m_szServiceCenterNumber = m_objMainWindow.m_szServiceCentreNum;
                    objSms.m_szTimeZone = date;
                    // Stored before SendSMS so that SMSWindowState can read the number when the
                    // result message arrives.
                    m_ObjComSMS = objSms;
                    // On this path the digit and length rules for typed numbers are not applied;
                    // only the text length limit is checked.
                    if (WriteMsg.Text.Length <= m_maxCharLength)
                    {
                        if (null != m_oPerformCheck)
                        {
                            if (null != m_objMainWindow.m_oSms)
                            {
                                // The start check runs again just before SendSMS; if it fails, the
                                // method returns without sending.
                                if (m_oPerformCheck.PerformApplicationStartCheck())
                                {
                                    m_objMainWindow.m_oSms.SendSMS(m_objMainWindow.m_szPnpId, objSms);
                                }
                                else
                                {
                                    EnableDisableControls(true);
                                    return;
                                }
                            }
                            else
                            {
                                EnableDisableControls(true);
                                return;
                            }
                        }
                        else
                        {
                            EnableDisableControls(true);
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show(SMSApplicationResource.CHARACTERS_EXCEED, SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.OK,
                                            MessageBoxImage.Asterisk);
                    }
                }
                else
                {
                    // Typed recipient: the raw text is used as both name and number, and then the
                    // number is trimmed. m_szPhnumb keeps the untrimmed text for NewContact.
                    objSms.m_szNumber = str1;
                    objSms.m_szSMSText = WriteMsg.Text;
                    objSms.m_eSMSStatus = SMS_STATUS.S_DRAFT;
                    objSms.m_szServiceCenterNumber = m_objMainWindow.m_szServiceCentreNum;
                    objSms.m_szName = str1;
                    objSms.m_szTimeZone = date;
                    m_szPhnumb = str1;
                    objSms.m_szNumber = GetTrimmedString(str1);

                    // bSmsNumber ends true only if the first character is '+' or a digit and every
                    // later character is a digit. Example: '+1 (555) 123' trims to '+1555123' and
                    // passes, while '12a4' stops at 'a'. A one-character number never enters the
                    // loop, so the flag stays false.
                    bSmsNumber = false;
                    for (i = 1; i < objSms.m_szNumber.Length; i++)
                    {
                        if ((objSms.m_szNumber[0] == '+') || char.IsNumber(objSms.m_szNumber[0]))
                        {
                            if (char.IsNumber(objSms.m_szNumber[i]))
                            {
                                bSmsNumber = true;
                            }
                            else
                            {
                                bSmsNumber = false;
                                break;
                            }
                        }
                        else
                        {
                            bSmsNumber = false;
                        }
                    }

                    // Checks run in this order: an empty number shows ENTER_VALID_ENTRY, 20 or
                    // more characters show PHONENUMBER_EXCEED, and bad characters show
                    // INVALID_PHONENUMBER. Only a number that passes all three is sent.
                    bValidNumber = false;
                    if (objSms.m_szNumber != "")
                    {
                        if (objSms.m_szNumber.Length < m_phNumCount)
                        {
                            if (!bSmsNumber)
                            {
                                MessageBox.Show(SMSApplicationResource.INVALID_PHONENUMBER, SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.OK,
                                                    MessageBoxImage.Exclamation);
                                bValidNumber = false;
                            }
                            else
                            {
                                bValidNumber = true;
                            }
                        }
                        else
                        {
                            MessageBox.Show(SMSApplicationResource.PHONENUMBER_EXCEED, SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.OK,
                                                MessageBoxImage.Exclamation);
                            bValidNumber = false;
                        }
                    }
                    else
                    {
                        MessageBox.Show(SMSApplicationResource.ENTER_VALID_ENTRY, SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.OK,
                                            MessageBoxImage.Exclamation);
                        bValidNumber = false;
                    }

                    m_ObjComSMS = objSms;
                    if (bValidNumber)
                    {
                        // On this path the text length is checked only after the number is
                        // validated, so an invalid number is reported before an over-long message.
                        if ((WriteMsg.Text.Length <= m_maxCharLength) && (objSms.m_szNumber.Length < m_phNumCount))
                        {
                            if (null != m_objMainWindow.m_oSms)
                            {
                                m_objMainWindow.m_oSms.SendSMS(m_objMainWindow.m_szPnpId, objSms);
                            }
                            else
                            {
                                EnableDisableControls(true);
                                return;
                            }
                        }
                        else if (WriteMsg.Text.Length > m_maxCharLength)
                        {
                            MessageBox.Show(SMSApplicationResource.CHARACTERS_EXCEED, SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.OK,
                                                MessageBoxImage.Exclamation);
                        }
                        else if (ContactComboList.Text.Length >= m_phNumCount)
                        {
                            MessageBox.Show(SMSApplicationResource.PHONENUMBER_EXCEED, SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.OK,
                                                MessageBoxImage.Exclamation);
                        }
                    }
                }
            }
            else
            {
                MessageBox.Show(SMSApplicationResource.ADD_RECIPIENT, SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.OK,
                                    MessageBoxImage.Exclamation);
            }
            // Reached after a send or after any message box. SMSWindowState turns the same buttons
            // back on when the send result arrives.
            EnableDisableControls(true);
        }

        /// <summary>
        /// Handles a send result passed on by NewMessageProc. A zero nlparam means success and
        /// closes the window; any other value reports failure and sets m_bIsSendFailed. In both
        /// cases it then offers to save an unknown number as a contact and turns the buttons back
        /// on.
        /// </summary>
        public void SMSWindowState(AcSmsCOMLib.SMS smsCom, int nlparam)
        {
            if (0 != nlparam)
            {
                MessageBox.Show(SMSApplicationResource.MESSAGE_STATUS_FAIL, SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION,
                                               MessageBoxButton.OK, MessageBoxImage.Asterisk);
                m_bIsSendFailed = true;
            }
            else
            {
                MessageBox.Show(SMSApplicationResource.MESSAGE_STATUS_SUCCESS, SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION,
                                                   MessageBoxButton.OK, MessageBoxImage.Asterisk);
                m_bIsSendFailed = false;
                Close();
            }
            string szName = null;
            // When the name found for the number equals the number itself, the number is treated
            // as having no phonebook entry, and the user is offered the option to save it.
            m_objMainWindow.m_oSms.GetNameFromContactNumber(m_ObjComSMS.m_szNumber, out szName);
            if (m_ObjComSMS.m_szNumber.ToString() == szName)
            {
                MessageBoxResult result;
                result = MessageBox.Show(SMSApplicationResource.SAVE_CONTACT_NUMBER, SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes)
                {
                    // NewContact is prefilled with the raw typed text. After it closes, the combo
                    // list is reloaded with nothing selected.
                    NewContact nc = new NewContact(m_objMainWindow);
                    nc.tbPhoneNumber.Text = m_szPhnumb;
                    nc.ShowDialog();
                    _ListData.Clear();
                    RefreshComboContactList("");
                }
            }
            btnCancel.IsEnabled = true;
            btnSend.IsEnabled = true;
            btnPhonebook.IsEnabled = true;
            WindowClose.IsEnabled = true;
        }
        /// <summary>
        /// Removes every '-', '(', ')' and space, one character per search, until none are left.
        /// Example: '(555) 123-4567' becomes '5551234567'; a string with none of these characters
        /// is returned unchanged.
        /// </summary>
        public string GetTrimmedString(String szPhnm)
        {
            String szPhn = szPhnm;
            int index = 0;
            char[] token = new char[] { '-', ')', '(', ' ' };

            while (index != -1)
            {
                index = 0;

                // Search
                index = szPhn.IndexOfAny(token);

                // If we found, remove
                if (index != -1)
                {
                    szPhn = szPhn.Remove(index, 1);
                }
            }
            return szPhn;
        }

        /// <summary>
        /// Opens the phonebook dialog modally at the combo's current index. It then reloads the
        /// list and selects whatever index the dialog left in m_nSelectedPbkIndex.
        /// </summary>
        private void btnPhonebook_Click(object sender, RoutedEventArgs e)
        {
            PhoneBook objPhone = new PhoneBook(m_objMainWindow);
            if (null != objPhone)
            {
                objPhone.Owner = this;
                objPhone.m_nSelectedPbkIndex = ContactComboList.SelectedIndex;
                objPhone.ShowDialog();
                // Reloads the phonebook after the dialog closes, so the combo reflects the list as
                // it is now.
                m_objMainWindow.m_oSms.GetPhonebookList(out m_pPhoneBookArray);

                ContactComboList.Items.Clear();
                bool bFlag = false;
                int nContCount = 0;
                if (m_pPhoneBookArray != null)
                {
                    foreach (AC_PHONEBOOK phonebook in m_pPhoneBookArray)
                    {
                        // Name here is the window's own FrameworkElement.Name, not a contact name.
                        if (Name.CompareTo(phonebook.m_szName) == 0)
                        {
                            ContactComboList.SelectedIndex = nContCount;
                            bFlag = true;
                        }
                        ContactComboList.Items.Add(phonebook.m_szName);
                        nContCount++;
                    }
                    if (!bFlag)
                    {
                        ContactComboList.SelectedIndex = 0;
                    }
                }
                // RefreshComboContactList clears and refills the combo in sorted order, replacing
                // the selection made above; the dialog's index is applied last.
                RefreshComboContactList(Name);
                ContactComboList.SelectedIndex = objPhone.m_nSelectedPbkIndex;
            }
        }

        /// <summary>
        /// Sets focus and tab order, shows the full character budget, hooks the window procedure so
        /// NewMessageProc receives messages, registers the '_SendSuccess' message ID and binds F1
        /// to help.
        /// </summary>
        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            WriteMsg.Focus();
            WriteMsg.TabIndex = 0;
            btnSend.TabIndex = 1;
            btnCancel.TabIndex = 2;
            lbChar.Content = m_maxCharLength;

            WriteMsg.AcceptsReturn = true;
            this.BringIntoView();

            // The window handle exists once the window has loaded, so the hook can be attached
            // here; in the constructor the handle is not yet available.
            System.Windows.Interop.WindowInteropHelper helper = new System.Windows.Interop.WindowInteropHelper(this);
            HwndSource src = HwndSource.FromHwnd(helper.Handle);
            src.AddHook(new HwndSourceHook(NewMessageProc));

            // Sets the m_unRegMsgID that NewMessageProc compares against; a failed registration
            // leaves it at 0.
            RegisterSMSWndMsg(out m_unRegMsgID);
            this.CommandBindings.Add(new CommandBinding(HelpCommand, HelpCommandHandler));
        }

        void HelpCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            LaunchAcHelp();
        }

        public void LaunchAcHelp()
        {
            AcPInvoke.LaunchACSMSHelpForWpf();
        }

        /// <summary>
        /// Shows the focused outline while the window is active; Window_Deactivated swaps the two
        /// outlines back.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {
            rectOutline_Focus.Visibility = Visibility.Visible;
            rectOutline.Visibility = Visibility.Hidden;
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
            rectOutline.Visibility = Visibility.Visible;
            rectOutline_Focus.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Follows the same confirmation rule as the close button.
        /// </summary>
        private void Window_CancelBtnClick(object sender, RoutedEventArgs e)
        {
            if (m_bIsSendFailed)
            {
                MessageBoxResult result;
                result = MessageBox.Show(SMSApplicationResource.MESSAGE_SAVE_TO_SENT, SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.YesNo,
                MessageBoxImage.Question);
                if (result == MessageBoxResult.Yes)
                {
                    this.Close();
                }
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Marks the key event handled once the current text has reached m_maxCharLength.
        /// </summary>
        private void WriteMsg_KeyDown(object sender, KeyEventArgs e)
        {
            if (WriteMsg.Text.Length >= m_maxCharLength)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Shows the characters remaining: with a maximum of 160 and 150 typed, lbChar shows 10.
        /// The null check covers the event firing before the lbChar field is connected during
        /// InitializeComponent.
        /// </summary>
        private void WriteMsg_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (lbChar != null)
            {
                lbChar.Content = (m_maxCharLength - WriteMsg.Text.Length);
            }
        }

        /// <summary>
        /// Blocks Ctrl+V once the limit is reached; only the left Ctrl key is checked.
        /// </summary>
        private void WriteMsg_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.V)
            {
                if (Keyboard.IsKeyDown(Key.LeftCtrl))
                {
                    if (WriteMsg.Text.Length >= m_maxCharLength)
                    {
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// Cuts any text past m_maxCharLength down to its first m_maxCharLength characters.
        /// Example: with a maximum of 10 and 13 characters present, the first 10 are kept.
        /// </summary>
        private void WriteMsg_SelectionChanged(object sender, RoutedEventArgs e)
        {
            if (lbChar != null)
            {
                if (WriteMsg.Text.Length > m_maxCharLength)
                {
                    WriteMsg.Text = WriteMsg.Text.Remove(m_maxCharLength);
                }
                else
                {
                    WriteMsg.Text = WriteMsg.Text;
                }
            }
        }

        /// <summary>
        /// On load, text that is already at or over the limit is truncated; the counter is set only
        /// when the text is under the limit.
        /// </summary>
        private void WriteMsg_Loaded(object sender, RoutedEventArgs e)
        {
            if (lbChar != null)
            {
                if (WriteMsg.Text.Length < m_maxCharLength)
                {
                    lbChar.Content = (m_maxCharLength - WriteMsg.Text.Length);
                }
                else
                {
                    WriteMsg.Text = WriteMsg.Text.Remove(m_maxCharLength);
                }
            }
        }

        /// <summary>
        /// Hook on the window procedure. For the registered message, lParam carries the send result
        /// code, which is passed on as nlparam. handled is never set, so every message continues to
        /// normal processing.
        /// </summary>
        public IntPtr NewMessageProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (m_unRegMsgID == (uint)msg)
            {
                int nParam = 0;
                nParam = ((int)lParam);

                SMSWindowState(m_ObjComSMS, nParam);

            }
            return IntPtr.Zero;
        }
      
        /// <summary>
        /// Registers the '_SendSuccess' message name and returns its ID. A zero result or any
        /// exception gives false and an ID of 0.
        /// </summary>
        public bool RegisterSMSWndMsg(out uint unRegMsgID)
        {
            uint unMsg = 0;
            try
            {
                unMsg = AcPInvoke.RegisterWindowMessage("_SendSuccess");
                if (0 == unMsg)
                {
                    unRegMsgID = 0;
                    return false;
                }

            }
            catch (Exception)
            {
                unRegMsgID = 0;
                return false;
            }

            unRegMsgID = unMsg;
            return true;
        }

    }
}
