/*
 * Collects a contact name and phone number, validates them, and saves them through the main
 * window's SMS object as a new phonebook entry or as a change to an existing one. The one-argument
 * constructor opens the dialog for adding. The two-argument constructor pre-fills the fields and
 * remembers the original entry, which makes btnAdd_Click modify instead of add. btnAdd_Click
 * strips formatting characters, checks for empty fields, then lengths, then digits, and only then
 * calls the phonebook.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Markup;
using SMS_Application.Resource;

namespace SMS_Application
{
    /// <summary>
    /// Interaction logic for NewContact.xaml
    /// </summary>

    public partial class NewContact : Window
    {
        private Window1 m_objMainWindow;

        /// <summary>
        /// Set true only once input passes validation in btnAdd_Click; cancelling and each
        /// validation failure set it false.
        /// </summary>
        public Boolean m_bSaveInfo;
        /// <summary>
        /// Result of the digit check on the stripped number: false when that string is empty or
        /// holds any non-numeric character.
        /// </summary>
        public Boolean m_bIsValid;
        /// <summary>
        /// The limit is checked against the raw text including separators, so "+1 (555) 123-4567"
        /// counts as 17 characters.
        /// </summary>
        public int m_maxPhoneLength = 20;
        public int m_maxContactNameLength = 52;
        public Boolean m_bIsEditMode;
        /// <summary>
        /// The entry as it was before editing, passed as the second argument of
        /// ModifyEntryInPhonebook in edit mode.
        /// </summary>
        private AcSmsCOMLib.AC_PHONEBOOK m_sOldPhbk = new AcSmsCOMLib.AC_PHONEBOOK();
        public const int AC_ERR_WAN_SMS_PHONEBOOK_ENTRY_EXISTS = 1016;
        public NewContact(Window1 objMainWindow)
        {
            InitializeComponent();
            m_objMainWindow = objMainWindow;
            m_bSaveInfo = false;
            m_bIsEditMode = false;
        }
        /// <summary>
        /// Edit-mode constructor: copies the existing values both into m_sOldPhbk and into the text
        /// boxes.
        /// </summary>
        public NewContact(Window1 objMainWindow, CPhoneBookBinding pbkData)
        {
            InitializeComponent();
            this.m_sOldPhbk.m_szName = pbkData.ContactName;
            this.m_sOldPhbk.m_szPhoneNumber = pbkData.PhoneNumber;
            this.tbContactName.Text = pbkData.ContactName.ToString();
            this.tbPhoneNumber.Text = pbkData.PhoneNumber.ToString();
            m_bSaveInfo = false;
            m_bIsEditMode = true;
            m_objMainWindow = objMainWindow;

        }

        private void WindowClose_Click(object sender, RoutedEventArgs e)
        {
            m_bSaveInfo = false;
            Close();
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

            tbContactName.Focus();
            tbContactName.TabIndex = 0;

            tbPhoneNumber.TabIndex = 1;
            btnAdd.TabIndex = 2;
            btnCancel.TabIndex = 3;
            //for help command.
			this.CommandBindings.Add(new CommandBinding(HelpCommand, HelpCommandHandler));
        }

        private void HelpCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            LaunchAcHelp();
        }

        public void LaunchAcHelp()
        {
            AcPInvoke.LaunchACSMSHelpForWpf();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {

            if (e.Key == Key.Escape)
            {
                Close();
            }

        }

        /// <summary>
        /// Removes every '-', '+', ')', '(' and space, one occurrence per pass, and leaves other
        /// characters such as dots in place. For example, "(555) 123-4567" loses both parentheses,
        /// the space and the dash, which gives "5551234567". The loop ends when IndexOfAny returns
        /// -1, so input without these characters comes back unchanged.
        /// </summary>
        public String GetTrimmedString(String szPhnm)
        {

            String szTrimPhnm = szPhnm;
            int iTrimPhnm = 0;

            char[] arrChar = { '-', '+', ')', '(', ' ' };

            while (iTrimPhnm != -1)
            {
                iTrimPhnm = 0;
                iTrimPhnm = szTrimPhnm.IndexOfAny(arrChar);
                if (iTrimPhnm != -1)
                {
                    szTrimPhnm = szTrimPhnm.Remove(iTrimPhnm, 1);
                }

            }
            return szTrimPhnm;
        }
        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {

            String szTrimPhnm = "";
            szTrimPhnm = GetTrimmedString(tbPhoneNumber.Text);

            m_bIsValid = false;
            // A non-numeric character stops the loop with m_bIsValid false. An empty stripped
            // string never enters the loop and also stays false, so "--" strips to "" and is
            // rejected. Char.IsNumber accepts any Unicode number character, not only 0-9.
            for (int lcnt = 0; lcnt < szTrimPhnm.Length; lcnt++)
            {
                if (Char.IsNumber(szTrimPhnm[lcnt]))
                {
                    m_bIsValid = true;
                }
                else
                {
                    m_bIsValid = false;
                    break;
                }
            }
            char[] charsToTrim = { ' ' };
            // Only trailing spaces are trimmed, and the trimmed name is written back to the box
            // before the checks below read it.
            tbContactName.Text = tbContactName.Text.TrimEnd(charsToTrim);
            Boolean bIsValidRecord = false;

            // Each failing check shows its own message and leaves bIsValidRecord false; the length
            // message is shown when either field is too long.
            if (tbContactName.Text != "" && tbPhoneNumber.Text != "")
            {
                if ((tbPhoneNumber.Text.Length <= m_maxPhoneLength) && (tbContactName.Text.Length <= m_maxContactNameLength))
                {

                    if (m_bIsValid == false)
                    {

                        MessageBox.Show(SMSApplicationResource.INVALID_PHONENUMBER, SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        m_bSaveInfo = false;
                        bIsValidRecord = false;

                    }
                    else
                    {
                        bIsValidRecord = true;
                    }
                }
                else
                {
                    MessageBox.Show(SMSApplicationResource.PHONENUMBER_EXCEED, SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    m_bSaveInfo = false;
                    bIsValidRecord = false;
                }

            }
            else
            {
                MessageBox.Show(SMSApplicationResource.ENTER_VALID_ENTRY, SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                m_bSaveInfo = false;
                bIsValidRecord = false;
            }

            if (bIsValidRecord == true)
            {
                m_bSaveInfo = true;

                // Only one of status and status1 is assigned, depending on the mode. The other
                // stays 0, so the duplicate test reacts to whichever call ran.
                int status = 0;
                int status1 = 0;

                // The saved number is the text as typed, separators included, not the stripped
                // form used for validation.
                AcSmsCOMLib.AC_PHONEBOOK pbkEntry = new AcSmsCOMLib.AC_PHONEBOOK();
                pbkEntry.m_szName = tbContactName.Text;
                pbkEntry.m_szPhoneNumber = tbPhoneNumber.Text;

                // When m_oSms is null nothing is sent and the window stays open.
                if (m_objMainWindow.m_oSms != null)
                {
                    if (m_bIsEditMode == false)
                    {
                        status = m_objMainWindow.m_oSms.AddNewEntryInPhonebook(pbkEntry);
                    }
                    else
                    {
                        status1 = m_objMainWindow.m_oSms.ModifyEntryInPhonebook(pbkEntry, this.m_sOldPhbk);
                    }
                    // On a duplicate the method returns without closing so the user can change the
                    // entry; any other status closes the dialog.
                    if (AC_ERR_WAN_SMS_PHONEBOOK_ENTRY_EXISTS == status || AC_ERR_WAN_SMS_PHONEBOOK_ENTRY_EXISTS == status1)
                    {

                        MessageBox.Show(SMSApplicationResource.DUPLICATE_ENTRY, SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return;
                    }
                    Close();
                }

            }
        }
        /// <summary>
        /// Called when a mouse button is clicked on the window.
        /// This is to drag the window to new posn.
        /// </summary>
        /// <param name="sender">Origin of this handler.</param>
        /// <param name="e">Mouse action.</param>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }


        /// <summary>
        /// Swaps which outline rectangle is visible so the border shows whether the window has
        /// focus; Window_Deactivated reverses it.
        /// </summary>
        private void Window_Activated(object sender, EventArgs e)
        {

            rectOutline_Focus.Visibility = System.Windows.Visibility.Visible;
            rectOutline.Visibility = System.Windows.Visibility.Hidden;

        }

        private void Window_Deactivated(object sender, EventArgs e)
        {

            rectOutline.Visibility = System.Windows.Visibility.Visible;
            rectOutline_Focus.Visibility = System.Windows.Visibility.Hidden;

        }







        public static RoutedUICommand HelpCommand = new RoutedUICommand("HelpCommand", "HelpCommand", typeof(Window1), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.F1, ModifierKeys.None, "Help") }));


    }
}
