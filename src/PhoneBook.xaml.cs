/*
 * Lists the phonebook fetched from the main window's m_oSms, sorted by contact name or phone
 * number according to the last clicked column header. Each refresh refetches, re-sorts, rebuilds
 * the bound collection and selects a row. New and Edit open NewContact modally and then refresh,
 * reselecting by the name left in the dialog. Delete removes every selected entry by phone number.
 * Closing stores the selected index in m_nSelectedPbkIndex, and Window_Loaded applies it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Windows.Controls.Primitives;
using System.ComponentModel;
using AcSmsCOMLib;
using SMS_Application.Resource;


namespace SMS_Application
{
    public partial class PhoneBook : System.Windows.Window
    {
        public const int AC_ERR_WAN_SMS_PHONEBOOK_ENTRY_EXISTS = 1016;

        private PhoneBookInfoCollection _ListData = new PhoneBookInfoCollection();
        private Window1 m_objMainWindow;
        /// <summary>
        /// Set when the window closes through the close button, Exit or Escape with a row selected,
        /// and applied in Window_Loaded; NewEntryBtn resets it to 0.
        /// </summary>
        public int m_nSelectedPbkIndex;
        /// <summary>
        /// SwapPhoneBookData reads this flag. Its default of false means a refresh before any
        /// header click uses the descending rule.
        /// </summary>
        public bool m_bPbSortAscending;
        /// <summary>
        /// Chooses the field RefreshContactList compares, and changes only when a clicked header's
        /// text matches the CONTACTS or PHONE_NUMBERS resource string.
        /// </summary>
        private eSortPbHeaderClick m_ePbHeaderClicked;
        /// <summary>
        /// These commands map Return, Delete and F1 without modifiers. The constructor binds the
        /// first two, and Window_Loaded binds help.
        /// </summary>
        public static RoutedUICommand EnterCommand = new RoutedUICommand("EnterCommand", "EnterCommand", typeof(Window1), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.Return, ModifierKeys.None, "EditEntry") }));
        public static RoutedUICommand DeleteCommand = new RoutedUICommand("DeleteCommand", "DeleteCommand", typeof(Window1), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.Delete, ModifierKeys.None, "Delete") }));
        public static RoutedUICommand HelpCommand = new RoutedUICommand("HelpCommand", "HelpCommand", typeof(Window1), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.F1, ModifierKeys.None, "Help") }));

        public PhoneBook(Window1 objMainWindow)
        {
            this.InitializeComponent();
            m_objMainWindow = objMainWindow;
            CommandBindings.Add(new CommandBinding(EnterCommand, this.OnEdit_Click));
            CommandBindings.Add(new CommandBinding(DeleteCommand, this.btnDelete_Click));
            // No name is passed, so no row matches and the first row is selected.
            RefreshContactList("");
        }
        /// <summary>
        /// Together with _lastDirection, this remembers the last sort so that a second click on the
        /// same header reverses it.
        /// </summary>
        private GridViewColumnHeader _lastHeaderClicked = null;
        private ListSortDirection _lastDirection = ListSortDirection.Ascending;

        void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            GridViewColumnHeader headerClicked = e.OriginalSource as GridViewColumnHeader;

            if (headerClicked != null)
            {
                // The padding header is the filler area to the right of the last column, and
                // clicking it does not sort.
                if (headerClicked.Role != GridViewColumnHeaderRole.Padding)
                {
                    ListSortDirection direction;
                    // A different column always starts ascending, and the same column flips. For
                    // example, Contacts gives ascending, Contacts again gives descending, then
                    // Phone numbers gives ascending.
                    if (headerClicked != _lastHeaderClicked)
                    {
                        direction = ListSortDirection.Ascending;
                        m_bPbSortAscending = true;
                    }
                    else
                    {
                        if (_lastDirection == ListSortDirection.Ascending)
                        {
                            direction = ListSortDirection.Descending;
                            m_bPbSortAscending = false;
                        }
                        else
                        {
                            direction = ListSortDirection.Ascending;
                            m_bPbSortAscending = true;
                        }
                    }

                    if (direction == ListSortDirection.Ascending)
                    {
                        headerClicked.Column.HeaderTemplate =
                          Resources["HeaderTemplateArrowUp"] as DataTemplate;
                    }
                    else
                    {
                        headerClicked.Column.HeaderTemplate =
                          Resources["HeaderTemplateArrowDown"] as DataTemplate;
                    }

                    // Remove arrow from previously sorted header 
                    if (_lastHeaderClicked != null && _lastHeaderClicked != headerClicked)
                    {
                        _lastHeaderClicked.Column.HeaderTemplate = null;
                    }

                    _lastHeaderClicked = headerClicked;
                    _lastDirection = direction;

                    // The header text is matched against localized resource strings. A header
                    // matching neither keeps the previous sort field but still takes the new
                    // direction.
                    String str = headerClicked.Column.Header as string;
                    if (str == SMSApplicationResource.CONTACTS)
                    {
                        m_ePbHeaderClicked = eSortPbHeaderClick.ContactName;
                    }
                    if(str == SMSApplicationResource.PHONE_NUMBERS)
                    {
                        m_ePbHeaderClicked = eSortPbHeaderClick.PhoneNumber;
                    }
	                // The list is refetched and re-sorted with the new field and direction;
	                // nothing needs reselecting.
	                RefreshContactList("");                    
                }
            }
        }
        /// <summary>
        /// Puts the pair in the order the current sort direction wants, given iRes as the CompareTo
        /// result of phBook1, the later element, against phBook2. Ascending swaps on a negative
        /// result and descending on a positive one.
        /// </summary>
        public void SwapPhoneBookData(ref AcSmsCOMLib.AC_PHONEBOOK phBook1, ref AcSmsCOMLib.AC_PHONEBOOK phBook2, Int32 iRes)
        {
            AC_PHONEBOOK phbookData = new AC_PHONEBOOK();
            // The flag is a bool, so only one of the two branches runs. An iRes of zero never
            // swaps, so entries with equal keys keep their relative order within each comparison.
            if (m_bPbSortAscending == false)
            {
                if (iRes > 0)
                {
                    phbookData = phBook2;
                    phBook2 = phBook1;
                    phBook1 = phbookData;
                }
            }
            if (m_bPbSortAscending == true)
            {
                if (iRes < 0)
                {
                    phbookData = phBook1;
                    phBook1 = phBook2;
                    phBook2 = phbookData;
                }
            }
        }
        /// <summary>
        /// Clears _ListData and, when m_oSms exists, rebuilds it from a sorted fetch. The row whose
        /// ContactName equals szContactName is selected; with duplicate names the last one wins,
        /// and with no match row 0 is selected. If m_oSms is null, the list stays empty and the
        /// buttons are untouched.
        /// </summary>
        public void RefreshContactList(string szContactName)
        {
            _ListData.Clear();
            System.Array arrPhBook = null;
            if (m_objMainWindow.m_oSms != null)
            {
                m_objMainWindow.m_oSms.GetPhonebookList(out arrPhBook);
                int x = 0;
                // colPhBok refers to the same array object as arrPhBook, so the sort below
                // reorders the fetched array in place.
                System.Array colPhBok = arrPhBook;

                if (arrPhBook != null)
                {
                    btnDelete.IsEnabled = true;
                    btnEdit.IsEnabled = true;
                    // This pass writes each entry back to its own slot, so the array ends up
                    // unchanged.
                    foreach (AcSmsCOMLib.AC_PHONEBOOK phBook in arrPhBook)
                    {
                        colPhBok.SetValue(phBook, x);
                        x++;
                    }
                    // For each i, every j up to i is compared and swapped toward the wanted order.
                    // Ascending by name with [B, A]: when i=1 and j=0, A.CompareTo(B) is negative,
                    // so the pair swaps and the array becomes [A, B]. When j equals i, an entry is
                    // compared with itself and gives 0.
                    for (int i = 0; i < colPhBok.Length; i++)
                    {
                        for (int j = 0; j <= i; j++)
                        {
                            AcSmsCOMLib.AC_PHONEBOOK phBook1 = (AcSmsCOMLib.AC_PHONEBOOK)colPhBok.GetValue(i);
                            AcSmsCOMLib.AC_PHONEBOOK phBook2 = (AcSmsCOMLib.AC_PHONEBOOK)colPhBok.GetValue(j);
                            Int32 iRes = 0;
                            // If the sort field matches neither case, iRes stays 0, no swaps
                            // happen and the fetch order is kept.
                            switch (m_ePbHeaderClicked)
                            {
                                case eSortPbHeaderClick.ContactName:
                                    iRes = phBook1.m_szName.CompareTo(phBook2.m_szName);
                                    break;
                                case eSortPbHeaderClick.PhoneNumber:
                                    iRes = phBook1.m_szPhoneNumber.CompareTo(phBook2.m_szPhoneNumber);
                                    break;
                            }
                            SwapPhoneBookData(ref phBook1, ref phBook2, iRes);
                            // The swap only exchanged the locals, so both are written back to make
                            // it take effect in the array.
                            colPhBok.SetValue(phBook1, i);
                            colPhBok.SetValue(phBook2, j);
                        }
                    }
                    int nSelectedIndex = 0;
                    for (int i = 0; i < colPhBok.Length; i++)
                    {
                        AC_PHONEBOOK phBook = (AC_PHONEBOOK)colPhBok.GetValue(i);
                        CPhoneBookBinding binding = new CPhoneBookBinding(phBook);
                        _ListData.AddPhoneDetails(binding);
                        // No break, so a later row with the same name overrides an earlier match.
                        if (szContactName == binding.ContactName)
                        {
                            nSelectedIndex = i;
                        }
                    }

                    ListView_PhoneBook.ItemsSource = _ListData;
                    ListView_PhoneBook.SelectedIndex = nSelectedIndex;
                    return;
                }
                // This is reached only when the fetch returned no array; Edit and Delete are
                // disabled because there is nothing to act on.
                btnDelete.IsEnabled = false;
                btnEdit.IsEnabled = false;
            }
        }

        public void NewEntryBtn(object sender, RoutedEventArgs e)
        {
            NewContact objNewContact = new NewContact(m_objMainWindow);
            if( objNewContact != null )
            {
                objNewContact.Owner = this;
                objNewContact.addEnrtyTitle.Text = SMSApplicationResource.ADD_ENTRY;
                objNewContact.btnAdd.Content = SMSApplicationResource.ADD;
                objNewContact.Owner = this;
                objNewContact.ShowDialog();
                // Resets the saved index; the refresh then selects by the name left in the
                // dialog's text box, whether or not an entry was added.
                m_nSelectedPbkIndex = 0;
                RefreshContactList(objNewContact.tbContactName.Text);
            }
        }

        private void OnEdit_Click(object sender, RoutedEventArgs e)
        {
            // The Enter command also lands here, so a multi-row selection reaches the warning even
            // though the button is disabled in that case.
            if (ListView_PhoneBook.SelectedItems.Count == 1)
            {
                CPhoneBookBinding binding = (CPhoneBookBinding)ListView_PhoneBook.SelectedItem;
                NewContact objNewContact = new NewContact(m_objMainWindow, binding);
                objNewContact.tbContactName.Text = binding.ContactName;
                objNewContact.tbPhoneNumber.Text = binding.PhoneNumber;
                objNewContact.addEnrtyTitle.Text = SMSApplicationResource.MODIFY_ENTRY;
                objNewContact.btnAdd.Content = SMSApplicationResource.APPLY;
                // Set before ShowDialog so the dialog opens in modify mode for the binding it was
                // given.
                objNewContact.m_bIsEditMode = true;
                objNewContact.Owner = this;
                objNewContact.ShowDialog();
                RefreshContactList(objNewContact.tbContactName.Text);
                return;
            }
            System.Windows.MessageBox.Show(SMSApplicationResource.NO_ENTRY_FOUND, SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION,
                                      MessageBoxButton.OK, MessageBoxImage.Exclamation);
            return;
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (ListView_PhoneBook.SelectedItems.Count > 0)
            {
                MessageBoxResult dlgRes = System.Windows.MessageBox.Show(SMSApplicationResource.CONFIRM_DELETE,
                                                      SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION,
                                                      MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (dlgRes == MessageBoxResult.No)
                    return;
                // The count is read once, and the list refreshes only after the loop, so
                // SelectedItems stays unchanged while entries are deleted by phone number.
                for (int i = ListView_PhoneBook.SelectedItems.Count, j = 0; j < i; ++j)
                {
                    CPhoneBookBinding binding = ListView_PhoneBook.SelectedItems[j] as CPhoneBookBinding;
                    m_objMainWindow.m_oSms.DeleteEntryFromPhonebook(binding.PhoneNumber);
                }
                RefreshContactList("");
            }
            else
            {
                System.Windows.MessageBox.Show(SMSApplicationResource.NO_ENTRY_FOUND, SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION,
                                          MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        private void OnWindowCloseClick(object sender, RoutedEventArgs e)
        {
            // An empty selection leaves the previously saved index in place.
            if (ListView_PhoneBook.SelectedIndex != -1)
            {
                m_nSelectedPbkIndex = ListView_PhoneBook.SelectedIndex;
            }
            Close();
        }

        private void LayoutRoot_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove requires the left button to be pressed, so it is called only while the
            // button is down.
            if (e.ButtonState != MouseButtonState.Released)
                DragMove();
        }

        private void OnWindowMinClick(object sender, RoutedEventArgs e)
        {
            WindowState = WindowState.Minimized;
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            if (ListView_PhoneBook.SelectedIndex != -1)
            {
                m_nSelectedPbkIndex = ListView_PhoneBook.SelectedIndex;
            }
            Close();
        }

        public void Data(CPhoneBookBinding binding)
        {
            NewContact objNewContact = new NewContact(m_objMainWindow, binding);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            btnNew.Focus();
            btnNew.TabIndex = 0;
            btnEdit.TabIndex = 1;
            btnDelete.TabIndex = 2;
            btnCancel.TabIndex = 3;
            // The selection is cleared first, then the index saved from the last close is applied.
            ListView_PhoneBook.SelectedItem = null;
            this.tbPhonebookTitle.Text = SMSApplicationResource.PHONEBOOK_TITLE;
            this.ListView_PhoneBook.SelectedIndex = m_nSelectedPbkIndex;

            // The F1 help binding is added on load, while Enter and Delete are bound in the
            // constructor.
            CommandBindings.Add(new CommandBinding(HelpCommand, this.HelpCommandHandler));
        }

        private void HelpCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            LaunchAcHelp();
        }

        public void LaunchAcHelp()
        {
            AcPInvoke.LaunchACSMSHelpForWpf();
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (ListView_PhoneBook.SelectedIndex != -1)
                {
                    m_nSelectedPbkIndex = ListView_PhoneBook.SelectedIndex;
                }
                Close();
            }
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            // Two outline rectangles are swapped so the border shows whether the window is active.
            rectOutline_Focus.Visibility = Visibility.Visible;
            rectOutline.Visibility = Visibility.Hidden;
        }

        private void Window_Deactivated(object sender, EventArgs e)
        {
            rectOutline.Visibility = Visibility.Visible;
            rectOutline_Focus.Visibility = Visibility.Hidden;
        }

        private void ListView_PhoneBook_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Edit works on a single entry, so it is disabled for a multi-row selection; Delete
            // stays available for all selected rows.
            if (ListView_PhoneBook.SelectedItems.Count > 1)
            {
                btnEdit.IsEnabled = false;
            }
            else
            {
                btnEdit.IsEnabled = true;
            }
        }
    }
}
