/*
 * Main SMS window: it reads stored messages through a COM SMS interface for one WAN adapter, sorts
 * them in place by the clicked column and shows either received or sent ones in a single list
 * view. Compose, reply, forward, view, phonebook and delete open modal dialogs or device calls and
 * then rebuild the list. The static m_bIsReceivedSms flag chooses which view every refresh builds,
 * and m_smsInBoxList keeps the shown received messages in row order; the view, delete-lookup and
 * bold-font code all index by that order. Startup checks run in the constructor, while
 * Window_Loaded does the first device read, writes encoding and validity settings to the registry,
 * frees device memory when it is full and hooks window messages. Two registered window messages
 * let another window trigger a full re-read or pass reply and open requests stored in the
 * registry.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Globalization;
using System.Resources;
using System.Collections;
using SMS_Application.Resource;
using System.Windows.Controls;
using System.Windows.Interop;
using Microsoft.Win32;
using System.ComponentModel;
using System.Windows.Controls.Primitives;
using System.Security.Policy;
using System.ServiceProcess;
using AcSmsCOMLib;


namespace SMS_Application
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class Window1 : Window
    {
        #region Variable Declaration
        /// <summary>
        /// COM interface object through which every device call in this window goes: adapter
        /// listing, message lists, reads, deletes, configuration and contact name lookups.
        /// </summary>
        public SMSInterfaceClass m_oSms = new SMSInterfaceClass();
        /// <summary>
        /// Default adapter record whose PnpID seeds m_szPnpId before the adapter list is read, so
        /// that value stays when the list comes back null or empty.
        /// </summary>
        AcSmsCOMLib.ADAPTER_INFO oAdptType = new ADAPTER_INFO();
        /// <summary>
        /// Adapter id passed to every device call; the constructor sets it to the last adapter
        /// returned by GetWANAdapterList.
        /// </summary>
        public string m_szPnpId = "";
        public string m_szAdpType = "";
        /// <summary>
        /// Fetched from the device configuration only while it is empty, so once a non-empty answer
        /// arrives later refreshes skip that call.
        /// </summary>
        public string m_szServiceCentreNum = "";
        /// <summary>
        /// Static view flag set by the tabs: true builds the received view, false the sent view.
        /// Refreshes, deletes, message viewing and selection handling all branch on it.
        /// </summary>
        public static bool m_bIsReceivedSms = true;
        /// <summary>
        /// Last list read by RefreshInboxList with a device read. The name fill and the sort work
        /// in place on this same array, because sms_array is assigned the same reference, not a
        /// copy.
        /// </summary>
        public static Array m_smsList = null;
        /// <summary>
        /// Received messages shown in the list, added in the same order as their rows, so a row
        /// index in ListView_Inbox is also an index here; the viewer, GetSMSDetails and the
        /// bold-font handler rely on this.
        /// </summary>
        public static System.Collections.ArrayList m_smsInBoxList = new System.Collections.ArrayList();
        /// <summary>
        /// Filled by GetSortedListBasedonTime; DeleteOldestSMSfromDevice reads only its first
        /// entry.
        /// </summary>
        public static System.Collections.ArrayList m_arrSortList = new System.Collections.ArrayList();
        /// <summary>
        /// Collection bound as the list's ItemsSource; created lazily by the first refresh and
        /// cleared before each rebuild.
        /// </summary>
        public static SMSInfoCollection _ListSMSData = null;
        /// <summary>
        /// Sort field, set to DateTime in Window_Loaded and changed by header clicks. A header
        /// whose text matches none of the three resource strings leaves it unchanged.
        /// </summary>
        SMS_Application.eSortHeaderClick m_eHeaderClicked;
        public static RoutedUICommand EnterCommand;
        public static RoutedUICommand DeleteCommand;
        public static RoutedUICommand HelpCommand;

        /// <summary>
        /// Id of the message registered by the message tracker; receiving it in MessageProc
        /// triggers a full re-read of the device.
        /// </summary>
        uint unRegMsgID;
        /// <summary>
        /// Id registered under a fixed name in Window_Loaded; receiving it makes ProcessCMDLineArgs
        /// read its arguments from the registry instead of the command line.
        /// </summary>
        uint unProcessCmdLineMsgID;

        private PerformSystemChecks m_oPerformCheck = new PerformSystemChecks();
        private MessageTracker m_oMessageCheck = new MessageTracker();
        /// <summary>
        /// Name of the installed UI culture, read once at construction and matched by substring in
        /// GetInstalledOSCulture.
        /// </summary>
        string szCultureInfo = CultureInfo.InstalledUICulture.Name;
        /// <summary>
        /// Direction read by SwapSMSData. Only header clicks set it, so before any click it holds
        /// the default false and the first load sorts descending.
        /// </summary>
        public bool m_bSortAscending;
        /// <summary>
        /// Set by GetInstalledOSCulture to 160, 140 or 70; stays 0 when the culture name matches
        /// none of its groups.
        /// </summary>
        public int m_maxCharLength;

        /// <summary>
        /// Scratch values handed to AcPInvoke.DoRegOperationforSMS; SetCarrierNameinReg and
        /// SetEncodingRegKey overwrite all four before each call.
        /// </summary>
        public string szKeyName = "";
        public string szValName = "";
        public string szValue = "";
        public int dwVal;

        /// <summary>
        /// Header currently showing the sort arrow; compared by reference to tell a repeated click
        /// on the same column from a click on a new one.
        /// </summary>
        private GridViewColumnHeader _lastHeaderClicked;
        private ListSortDirection _lastDirection;
        
        #endregion

        #region static
        /// <summary>
        /// Builds the three routed commands once for the type, with Return, Delete and F1 as
        /// gestures. Enter and Delete are bound in the instance constructor, Help in Window_Loaded.
        /// </summary>
        static Window1()
        {
            //Initialize the routed event.
            EnterCommand = new RoutedUICommand(("EnterCommand"), "EnterCommand", typeof(Window1),
                                               new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.Return,
                ModifierKeys.None, "ViewMessage") }));
            DeleteCommand= new RoutedUICommand(("DeleteCommand"), "DeleteCommand", typeof(Window1),
                                              new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.Delete,
                ModifierKeys.None, "Delete") }));
            HelpCommand = new RoutedUICommand("HelpCommand", "HelpCommand", typeof(Window1),
                                              new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.F1,
                ModifierKeys.None, "Help") }));

        }
        #endregion

        #region Constructor

        /// <summary>
        /// constructor for main SMS application
        /// </summary>
        public Window1()
        {
            // Both checks run before InitializeComponent. On failure, shutdown is requested and
            // the constructor returns, so no named controls are created and no command bindings
            // are added.
            if (!this.m_oPerformCheck.IsSMSFeatureEnable())
            {
                System.Windows.Application.Current.Shutdown();
                return;
            }
            if (!this.m_oPerformCheck.PerformApplicationStartCheck())
            {
                System.Windows.Application.Current.Shutdown();
                System.GC.Collect();
                return;
            }
            this.m_szServiceCentreNum = "";
            this.InitializeComponent();

            // Enter is routed to ViewMessage_Inbox and Delete to DeleteBtn through the window's
            // command bindings, so the keys act on the current list selection.
            this.CommandBindings.Add(new CommandBinding(EnterCommand,
                                                  new System.Windows.Input.ExecutedRoutedEventHandler(ViewMessage_Inbox)));
            this.CommandBindings.Add(new CommandBinding(DeleteCommand,
                                                       new System.Windows.Input.ExecutedRoutedEventHandler(DeleteBtn)));

            Array WanAdapterList = null;
            m_oSms.GetWANAdapterList(out WanAdapterList);
            this.m_szPnpId = oAdptType.szPnpID;
            if (WanAdapterList != null)
            {
                // Each adapter overwrites m_szPnpId, so with several adapters the last one wins; a
                // list of two ends with the second adapter's id.
                foreach (ADAPTER_INFO obj in WanAdapterList)
                {
                    this.m_szPnpId = obj.szPnpID;
                }
            }
            // Hands this window's native handle to the check helper as a 64-bit value.
            this.m_oPerformCheck.m_lHandle = new WindowInteropHelper(this).Handle.ToInt64();
        }

        #endregion

        #region Column Header Clicked

        /// <summary>
        /// Sorting by column. A click on a new column starts ascending and a repeated click flips
        /// the previous direction. For example, a first click on Date/Time sorts ascending, a
        /// second click descending, and a following click on Message resets to ascending. The arrow
        /// template moves to the clicked header before the list is rebuilt.
        /// </summary>
        private void GridViewColumnHeaderClickedHandler(object sender, RoutedEventArgs e)
        {
            var headerClicked = e.OriginalSource as GridViewColumnHeader;
            // Padding headers, the filler area past the last column, are ignored.
            if (headerClicked != null)
                if (headerClicked.Role != GridViewColumnHeaderRole.Padding)
                {
                    ListSortDirection direction;
                    if (headerClicked != _lastHeaderClicked)
                    {
                        direction = ListSortDirection.Ascending;
                        this.m_bSortAscending = true;
                    }
                    else
                    {
                        if (_lastDirection == ListSortDirection.Ascending)
                        {
                            direction = ListSortDirection.Descending;
                            this.m_bSortAscending = false;
                        }
                        else
                        {
                            direction = ListSortDirection.Ascending;
                            this.m_bSortAscending = true;
                        }
                    }

                    if (direction == ListSortDirection.Ascending)
                        headerClicked.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowUp"] as DataTemplate;
                    else
                        headerClicked.Column.HeaderTemplate = this.Resources["HeaderTemplateArrowDown"] as DataTemplate;

                    // Remove arrow from previously clicked header - if it is a new header pressed
                    if (_lastHeaderClicked != null && _lastHeaderClicked != headerClicked)
                    {
                        _lastHeaderClicked.Column.HeaderTemplate = null;
                    }

                    _lastHeaderClicked = headerClicked;
                    _lastDirection = direction;

                    // The header text is compared with the localized resource strings, so the
                    // mapping works only while the column headers use those same strings.
                    string columnHeader = headerClicked.Column.Header as string;
                    if (columnHeader == SMS_Application.Resource.SMSApplicationResource.CONTACTS)
                    {
                        this.m_eHeaderClicked = SMS_Application.eSortHeaderClick.Name;
                    }
                    if (columnHeader == SMS_Application.Resource.SMSApplicationResource.DATE_TIME)
                    {
                        this.m_eHeaderClicked = SMS_Application.eSortHeaderClick.DateTime;
                    }
                    if (columnHeader == SMS_Application.Resource.SMSApplicationResource.MESSAGE)
                    {
                        this.m_eHeaderClicked = SMS_Application.eSortHeaderClick.Message;
                    }
                    // Re-sorts without a device read in the received view, which reuses the cached
                    // m_smsList; the sent view always re-reads its messages.
                    if (m_bIsReceivedSms)
                    {
                        RefreshInboxList(false, false);
                    }
                    else
                    {
                        RefreshSentList();
                    }
                }
        }
        #endregion

        #region WindowCloseButton

        /// <summary>
        /// Closing handler: it requests application shutdown, so closing the main window by any
        /// route ends the app.
        /// </summary>
        private void OnCloseClick(object sender, System.ComponentModel.CancelEventArgs e)
        {
            System.GC.Collect();
            System.Windows.Application.Current.Shutdown();
        }

        /// <summary>
        /// Close button: closes the window and then requests shutdown explicitly.
        /// </summary>
        private void OnWindowCloseClick(object sender, RoutedEventArgs e)
        {
            this.Close();
            System.GC.Collect();
            System.Windows.Application.Current.Shutdown();
        }

        private void CloseCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            this.Close();
        }
        #endregion

        #region Window Min Button
        private void OnWindowMinClick(object sender, RoutedEventArgs e)
        {
            this.WindowState = WindowState.Minimized;
        }
        #endregion

        #region Window Mouse Down

        /// <summary>
        /// DragMove lets the window be moved by dragging its background; it has to run while the
        /// left button is down, which this handler guarantees.
        /// </summary>
        private void OnWindowBKLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        #endregion

        #region New Message

        /// <summary>
        /// Opens the compose dialog modally. After it returns, the current view is refreshed, with
        /// a device read in the received view, so a saved or sent message shows up.
        /// </summary>
        private void Compose_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            NewMessage objNewMessage = new NewMessage(this);
            objNewMessage.Owner = this;
            // The quoted-text box is hidden because a new message has nothing to quote.
            objNewMessage.tbReplyText.Visibility = Visibility.Hidden;
            objNewMessage.ShowDialog();
            if (m_bIsReceivedSms)
            {
                RefreshInboxList(false, true);
            }
            else
            {
                RefreshSentList();
            }
        }

        /// <summary>
        /// Orders one pair from the exchange sorts through the ref parameters. smsData1 comes from
        /// the higher index i and smsData2 from the lower index j. Ascending swaps only when iRes
        /// is exactly -1 and descending only when iRes is positive, so the value that belongs first
        /// ends in smsData2 and is written back to j. Example, ascending: time 3 at i and time 5 at
        /// j give -1, so j receives 3.
        /// </summary>
        public void SwapSMSData(ref AcSmsCOMLib.SMS smsData1, ref AcSmsCOMLib.SMS smsData2, int iRes)
        {
            AcSmsCOMLib.SMS sms_temp = new SMS();
            if ((this.m_bSortAscending && (iRes == -1)))
            {
                sms_temp = smsData2;
                smsData2 = smsData1;
                smsData1 = sms_temp;
            }
            if ((!this.m_bSortAscending && (iRes > 0)))
            {
                sms_temp = smsData1;
                smsData1 = smsData2;
                smsData2 = sms_temp;
            }
        }

        /// <summary>
        /// Sorts the cached m_smsList by device time, using the same exchange sort as
        /// RefreshInboxList, and fills m_arrSortList with the qualifying received messages. The
        /// list is cleared first, so entry 0 is always the oldest message of this call.
        /// </summary>
        public void GetSortedListBasedonTime()
        {
            // Cleared before the start check, so a failed check or a null list leaves it empty and
            // DeleteOldestSMSfromDevice then does nothing.
            m_arrSortList.Clear();
            if (!this.m_oPerformCheck.PerformApplicationStartCheck())
            {
                return;
            }
            // Same lazy fetch of the service centre number as in RefreshInboxList.
            if (m_szServiceCentreNum.Length == 0)
            {
                AcSmsCOMLib.SMS_CONFIG objConfig = new SMS_CONFIG();
                this.m_oSms.GetSMSConfiguration(this.m_szPnpId, out objConfig);
                m_szServiceCentreNum = objConfig.m_szServiceCenterNumber;
            }
            int static_index = 0;
            // Works on the array cached by the most recent device read in RefreshInboxList, not a
            // fresh read; in MessageProc this call comes before that refresh.
            Array sms_array = m_smsList;
            if (m_smsList != null)
            {
                foreach (AcSmsCOMLib.SMS obj in m_smsList)
                {
                    AcSmsCOMLib.SMS sms = obj;
                    sms_array.SetValue(sms, static_index);
                    static_index++;
                }

                int res = 0;
                AcSmsCOMLib.SMS sms1;
                AcSmsCOMLib.SMS sms2;
                System.DateTime time1 = new System.DateTime();
                System.DateTime time2 = new System.DateTime();
                AcSmsCOMLib.SMS sms_temp = new SMS();
                // Exchange sort by time only, ignoring the clicked column and direction. Whenever
                // slot i holds an earlier time than slot j, the two swap, so earlier times move to
                // lower indexes. Example [t3, t1]: at i=1, j=0, time1 is t1 and is less than t3,
                // so the slots become [t1, t3].
                for (int i = 0; i < sms_array.Length; i++)
                {
                    for (int j = 0; j <= i; j++)
                    {
                        sms1 = (AcSmsCOMLib.SMS)sms_array.GetValue(i);
                        sms2 = (AcSmsCOMLib.SMS)sms_array.GetValue(j);

                        // A parse failure leaves DateTime.MinValue, so a message with unparsable
                        // time text sorts as the earliest.
                        DateTime.TryParseExact(sms1.m_szTimeZone, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out time1);
                        DateTime.TryParseExact(sms2.m_szTimeZone, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out time2);

                        res = time1.CompareTo(time2);
                        if (res == -1)
                        {
                            // If greater...swap them
                            sms_temp = sms2;
                            sms2 = sms1;
                            sms1 = sms_temp;
                        }
                        sms_array.SetValue(sms1, i);
                        sms_array.SetValue(sms2, j);
                    }
                }
                // Drafts are skipped. Entries are kept only in the received view and only for the
                // three inbox statuses, so in the sent view the list stays empty.
                for (int i = 0; i < sms_array.Length; i++)
                {
                    AcSmsCOMLib.SMS sms = (AcSmsCOMLib.SMS)sms_array.GetValue(i);
                    if ((sms.m_eSMSStatus != AcSmsCOMLib.SMS_STATUS.SMS_STATUS_STORED_DRAFT))
                    {
                        sms.m_szTimeZone = GetDatetimeInMMDDYYYYFormat(sms.m_szTimeZone);
                        SMSInfo objSms = new SMSInfo(sms);
                        if (m_bIsReceivedSms)
                        {
                            if (sms.m_eSMSStatus == SMS_STATUS.SMS_STATUS_STORED_UNSENT ||
                                    (sms.m_eSMSStatus == SMS_STATUS.SMS_STATUS_STORED_UNREAD) ||
                                    (sms.m_eSMSStatus == SMS_STATUS.SMS_STATUS_All_READ))
                            {
                                m_arrSortList.Add(sms);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Takes the first entry of m_arrSortList, which is the earliest time after
        /// GetSortedListBasedonTime. Nothing is done when that list is empty. The device call is
        /// made only when the message is marked as held on the SIM, and the inbox is then re-read.
        /// </summary>
        private void DeleteOldestSMSfromDevice()
        {
            if (m_arrSortList.Count == 0)
                return;
            // Looks the message up in m_smsInBoxList by its index to learn whether it is held on
            // the SIM; an index not found there yields a default SMS.
            SMSInfo objTemp = new SMSInfo((AcSmsCOMLib.SMS)m_arrSortList[0]);
            AcSmsCOMLib.SMS sms = new SMS();
            AcSmsCOMLib.SMS ObjTempSms = GetSMSDetails(objTemp.Index, true);
            if (ObjTempSms.m_nIsOnSIM == 1)
            {
                m_oSms.GetSMS(m_szPnpId, ref sms, (objTemp.Index), 1, ObjTempSms.m_eSMSStatus, 0, 1);
            }
            RefreshInboxList(false, true);
        }

        /// <summary>
        /// Rebuilds the shared collection. bIsGetSmsWrapperCall true re-reads every stored message
        /// into m_smsList and skips contact name lookups; false reuses the cached array and looks
        /// up each name. m_bIsCheckNeeded is consulted only when no device read is asked for, so
        /// the (true, true) call from Window_Loaded does just the read. With a null m_smsList the
        /// rows come from m_smsInBoxList.
        /// </summary>
        public void RefreshInboxList(bool m_bIsCheckNeeded, bool bIsGetSmsWrapperCall)
        {
            if (bIsGetSmsWrapperCall)
            {
                m_oSms.GetSMSList(m_szPnpId, SMS_STATUS.SMS_STATUS_ALL_STORED, 1, out m_smsList);
                m_smsInBoxList.Clear();
            }
            else if (m_bIsCheckNeeded)
            {
                // A failed start check returns before the collection is cleared, so the list keeps
                // its previous rows.
                if (!this.m_oPerformCheck.PerformApplicationStartCheck())
                {
                    return;
                }
            }
            if (m_szServiceCentreNum.Length == 0)
            {
                AcSmsCOMLib.SMS_CONFIG objConfig = new SMS_CONFIG();
                this.m_oSms.GetSMSConfiguration(this.m_szPnpId, out objConfig);
                m_szServiceCentreNum = objConfig.m_szServiceCenterNumber;
            }

            if (_ListSMSData == null)
            {
                _ListSMSData = new SMSInfoCollection();
            }
            //When this function is called, clear the data in listview
            _ListSMSData.Clear();

            int static_index = 0;
            Array sms_array = m_smsList;

            if (m_smsList != null)
            {
                // Buttons and tab order are set for a non-empty read first; the count check after
                // the status filter turns the buttons off again when no received message
                // qualifies.
                btnReply.IsEnabled = true;
                btnForward.IsEnabled = true;
                btnDelete.IsEnabled = true;

                tabitemRecv.TabIndex = 0;
                ListView_Inbox.TabIndex = 1;
                btnReply.TabIndex = 2;
                btnForward.TabIndex = 3;
                btnDelete.TabIndex = 4;
                btnClose.TabIndex = 5;

                // Each element is written back to its own slot after the name lookup, so the name
                // filled into the local sms ends up in the array.
                foreach (AcSmsCOMLib.SMS obj in m_smsList)
                {
                    AcSmsCOMLib.SMS sms = obj;
                    if (!bIsGetSmsWrapperCall)
                    {
                        m_oSms.GetNameFromContactNumber(sms.m_szNumber, out sms.m_szName);
                    }
                    sms_array.SetValue(sms, static_index);
                    static_index++;
                }

                DateTime time1 = new DateTime();
                DateTime time2 = new DateTime();
                int res = 0;
                AcSmsCOMLib.SMS sms1;
                AcSmsCOMLib.SMS sms2;
                // Same exchange sort as GetSortedListBasedonTime, but by the clicked column, with
                // SwapSMSData choosing by direction. Name and Message use string.CompareTo, which
                // compares by the current culture.
                for (int i = 0; i < sms_array.Length; i++)
                {
                    for (int j = 0; j <= i; j++)
                    {
                        sms1 = (AcSmsCOMLib.SMS)sms_array.GetValue(i);
                        sms2 = (AcSmsCOMLib.SMS)sms_array.GetValue(j);

                        switch (m_eHeaderClicked)
                        {
                            case SMS_Application.eSortHeaderClick.DateTime:
                                // Unparsable time text becomes DateTime.MinValue and sorts as the
                                // earliest.
                                DateTime.TryParseExact(sms1.m_szTimeZone, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out time1);
                                DateTime.TryParseExact(sms2.m_szTimeZone, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out time2);
                                res = time1.CompareTo(time2);
                                break;
                            case SMS_Application.eSortHeaderClick.Name:
                                {
                                    res = sms1.m_szName.CompareTo(sms2.m_szName);
                                }
                                break;
                            case SMS_Application.eSortHeaderClick.Message:
                                res = sms1.m_szSMSText.CompareTo(sms2.m_szSMSText);
                                break;
                        }
                        SwapSMSData(ref sms1, ref sms2, res);
                        sms_array.SetValue(sms1, i);
                        sms_array.SetValue(sms2, j);

                    }
                }
                // Cleared again right before the filter, so its order matches the rows being
                // added.
                m_smsInBoxList.Clear();
                for (int i = 0; i < sms_array.Length; i++)
                {
                    AcSmsCOMLib.SMS sms = (AcSmsCOMLib.SMS)sms_array.GetValue(i);
                    // Drafts never appear. The received view keeps the three inbox statuses; the
                    // sent view keeps only STORED_SENT entries from the all-stored list.
                    if ((sms.m_eSMSStatus != AcSmsCOMLib.SMS_STATUS.SMS_STATUS_STORED_DRAFT))
                    {
                        // The day-first device text is converted to month-first display text for
                        // the row.
                        sms.m_szTimeZone = GetDatetimeInMMDDYYYYFormat(sms.m_szTimeZone);
                        SMSInfo objSms = new SMSInfo(sms);
                        if (m_bIsReceivedSms)
                        {
                            if (sms.m_eSMSStatus == SMS_STATUS.SMS_STATUS_STORED_UNSENT ||
                                    (sms.m_eSMSStatus == SMS_STATUS.SMS_STATUS_STORED_UNREAD) ||
                                    (sms.m_eSMSStatus == SMS_STATUS.SMS_STATUS_All_READ))
                            {
                                // Row and cache entry are added together, which keeps row index
                                // and m_smsInBoxList index equal.
                                _ListSMSData.AddSMSDetails(objSms);
                                m_smsInBoxList.Add(sms);
                            }
                        }
                        else
                        {
                            if (sms.m_eSMSStatus == SMS_STATUS.SMS_STATUS_STORED_SENT)
                            {
                                _ListSMSData.AddSMSDetails(objSms);
                            }
                        }
                    }
                }
                // In the sent view nothing is added to m_smsInBoxList, so this also turns Reply,
                // Forward and Delete off when this method builds sent rows.
                if (m_smsInBoxList.Count == 0)
                {
                    btnReply.IsEnabled = false;
                    btnForward.IsEnabled = false;
                    btnDelete.IsEnabled = false;
                }
            }
            else
            {
                // No list from the device: the action buttons are off and only the tab and Close
                // stay in tab order.
                btnReply.IsEnabled = false;
                btnForward.IsEnabled = false;
                btnDelete.IsEnabled = false;

                tabitemRecv.TabIndex = 0;
                btnClose.TabIndex = 1;

                if (_ListSMSData != null)
                {
                    _ListSMSData.Clear();
                    // Rebuilds rows from the cached received entries; after a device read that
                    // came back null, this cache was cleared, so the list ends empty.
                    for (int i = 0; i < m_smsInBoxList.Count; i++)
                    {
                        SMSInfo objSms = new SMSInfo((AcSmsCOMLib.SMS)m_smsInBoxList[i]);
                        _ListSMSData.AddSMSDetails(objSms);
                    }
                }
                else
                {
                    btnReply.IsEnabled = false;
                    btnForward.IsEnabled = false;
                    btnDelete.IsEnabled = false;
                }
                
            }
            // Items.Refresh redraws the rows even when the same collection instance is assigned
            // again, and the selection is cleared.
            if (_ListSMSData != null)
            {
                ListView_Inbox.ItemsSource = _ListSMSData;
                ListView_Inbox.SelectedItem = null;
                ListView_Inbox.Items.Refresh();
            }
        }

        /// <summary>
        /// Turns day-first "dd/MM/yyyy HH:mm:ss" text into month-first "MM/dd/yyyy HH:mm:ss",
        /// padding every part except the year to two digits. Example: day 7, month 3 at 9:05:00
        /// gives "03/07/&lt;year&gt; 09:05:00". Text that fails to parse leaves DateTime.MinValue,
        /// which comes out as "01/01/1 00:00:00" because the year is not padded.
        /// </summary>
        public string GetDatetimeInMMDDYYYYFormat(string szCurrentDateTime)
        {
            String szHour = "";
            String szDay = "";
            String szMin = "";
            String szMonth = " ";
            String szYear = "";
            String szSec = "";
            String szDate = "";
            String szTime = "";

            DateTime objDateTime = new DateTime();

            DateTime.TryParseExact(szCurrentDateTime, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out objDateTime);

            // Each part is zero-padded to two digits.
            int hour = objDateTime.Hour;
            szHour = hour.ToString();
            if (szHour.Length == 1)
            {
                szHour = "0" + szHour;
            }
            int minute = objDateTime.Minute;
            szMin = minute.ToString();
            if (szMin.Length == 1)
            {
                szMin = "0" + szMin;
            }
            int second = objDateTime.Second;
            szSec = second.ToString();
            if (szSec.Length == 1)
            {
                szSec = "0" + szSec;
            }
            int day = objDateTime.Day;
            szDay = day.ToString();
            if (szDay.Length == 1)
            {
                szDay = "0" + szDay;
            }
            int month = objDateTime.Month;
            szMonth = month.ToString();
            if (szMonth.Length == 1)
            {
                szMonth = "0" + szMonth;
            }
            int year = objDateTime.Year;
            szYear = year.ToString();

            // Time and date are built separately, then joined with one space.
            szTime = szHour + ":" + szMin + ":" + szSec;
            szDate = szMonth + "/" + szDay + "/" + szYear;
            szCurrentDateTime = szDate + " " + szTime;

            return szCurrentDateTime;
        }

        /// <summary>
        /// Reads only sent messages from the device into a local array on every call, looks up each
        /// contact name, sorts by the clicked column and direction, and binds. No status or draft
        /// filter is applied, and m_smsInBoxList is left untouched.
        /// </summary>
        public void RefreshSentList()
        {
            Array sms_array = null;
            m_oSms.GetSMSList(m_szPnpId, SMS_STATUS.SMS_STATUS_STORED_SENT, 0, out sms_array);

            if (_ListSMSData == null)
            {
                _ListSMSData = new SMSInfoCollection();
            }
            //When this function is called, clear the data in listview
            _ListSMSData.Clear();

            int static_index = 0;
            Array TmpArray = sms_array;

            // Reply is always off in the sent view; Forward and Delete depend on whether the read
            // returned an array.
            btnReply.IsEnabled = false;
            if (sms_array != null)
            {
                btnForward.IsEnabled = true;
                btnDelete.IsEnabled = true;

                tabitemSent.TabIndex = 0;
                ListView_Inbox.TabIndex = 1;
                btnForward.TabIndex = 2;
                btnDelete.TabIndex = 3;
                btnClose.TabIndex = 4;

                // The element is written back after the name lookup, so the name reaches the array
                // being sorted.
                foreach (AcSmsCOMLib.SMS obj in sms_array)
                {
                    AcSmsCOMLib.SMS sms = obj;
                    m_oSms.GetNameFromContactNumber(sms.m_szNumber, out sms.m_szName);

                    TmpArray.SetValue(sms, static_index);
                    static_index++;
                }

                DateTime time1 = new DateTime();
                DateTime time2 = new DateTime();
                int res = 0;
                AcSmsCOMLib.SMS sms1;
                AcSmsCOMLib.SMS sms2;
                // Same exchange sort and SwapSMSData ordering as the received view.
                for (int i = 0; i < TmpArray.Length; i++)
                {
                    for (int j = 0; j <= i; j++)
                    {
                        sms1 = (AcSmsCOMLib.SMS)TmpArray.GetValue(i);
                        sms2 = (AcSmsCOMLib.SMS)TmpArray.GetValue(j);

                        switch (m_eHeaderClicked)
                        {
                            case SMS_Application.eSortHeaderClick.DateTime:
                                DateTime.TryParseExact(sms1.m_szTimeZone, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out time1);
                                DateTime.TryParseExact(sms2.m_szTimeZone, "dd/MM/yyyy HH:mm:ss", CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out time2);
                                res = time1.CompareTo(time2);
                                break;
                            case SMS_Application.eSortHeaderClick.Name:
                                {
                                    res = sms1.m_szName.CompareTo(sms2.m_szName);
                                }
                                break;
                            case SMS_Application.eSortHeaderClick.Message:
                                res = sms1.m_szSMSText.CompareTo(sms2.m_szSMSText);
                                break;
                        }
                        SwapSMSData(ref sms1, ref sms2, res);

                        TmpArray.SetValue(sms1, i);
                        TmpArray.SetValue(sms2, j);
                    }
                }

                // Every sent entry gets its time reformatted and a row; nothing is filtered.
                for (int i = 0; i < TmpArray.Length; i++)
                {
                    AcSmsCOMLib.SMS sms = (AcSmsCOMLib.SMS)TmpArray.GetValue(i);
                    sms.m_szTimeZone = GetDatetimeInMMDDYYYYFormat(sms.m_szTimeZone);
                    SMSInfo objSms = new SMSInfo(sms);
                    _ListSMSData.AddSMSDetails(objSms);
                }

                if (_ListSMSData != null)
                {
                    ListView_Inbox.ItemsSource = _ListSMSData;
                    ListView_Inbox.SelectedItem = null;
                }
            }
            else
            {
                // The collection was cleared above, so a null read shows an empty list.
                btnForward.IsEnabled = false;
                btnDelete.IsEnabled = false;

                tabitemSent.TabIndex = 0;
                btnClose.TabIndex = 1;

                if (_ListSMSData != null)
                {
                    ListView_Inbox.ItemsSource = _ListSMSData;
                }
                ListView_Inbox.SelectedItem = null;
            }
        }

        #endregion

        /// <summary>
        /// Switching tabs calls the matching tab handler, which sets the view flag and rebuilds the
        /// list.
        /// </summary>
        private void OnTabSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (tabitemRecv.IsSelected == true)
            {
                Received_Click(sender, e);
            }
            else if (tabitemSent.IsSelected == true)
            {
                Sent_Click(sender, e);
            }
        }

        /// <summary>
        /// The received view is rebuilt from cached m_smsList, with contact names looked up again.
        /// </summary>
        private void Received_Click(object sender, RoutedEventArgs e)
        {
            m_bIsReceivedSms = true;
            btnReply.IsEnabled = true;
            RefreshInboxList(false, false);
        }

        /// <summary>
        /// The sent view always re-reads sent messages from the device.
        /// </summary>
        private void Sent_Click(object sender, RoutedEventArgs e)
        {
            m_bIsReceivedSms = false;
            btnReply.IsEnabled = false;
            RefreshSentList();

        }

        /// <summary>
        /// Opens the single selected message in the viewer, then reports it to the device through
        /// GetSMS. A disabled Reply button is taken to mean the sent view, and the static flag is
        /// set to false. Nothing happens unless exactly one row is selected.
        /// </summary>
        private void ViewMessage_Inbox(object sender, System.Windows.RoutedEventArgs e)
        {
            AcSmsCOMLib.SMS sms = new SMS();
            ulong ret = 0;
            bool IsUnSentCase = false;
            if (btnReply.IsEnabled == false)
            {
                m_bIsReceivedSms = false;
            }
            if (ListView_Inbox.SelectedItems.Count == 1)
            {
                SMSInfo smsInfo = (SMSInfo)ListView_Inbox.SelectedItem;
                ViewMessage objViewMessage = new ViewMessage(this, smsInfo, m_bIsReceivedSms);
                objViewMessage.Owner = this;
                objViewMessage.ShowDialog();

                // Details come from m_smsInBoxList, so a sent message gets a default SMS whose
                // status and SIM flag hold defaults.
                AcSmsCOMLib.SMS ObjTempSms = GetSMSDetails(smsInfo.Index, true);
                if (ObjTempSms.m_eSMSStatus == SMS_STATUS.SMS_STATUS_STORED_UNSENT)
                {
                    IsUnSentCase = true;
                }
                // SIM-held messages pass 1 in both the store and last arguments; others pass 0 in
                // both.
                if (ObjTempSms.m_nIsOnSIM == 1)
                {
                    ret = m_oSms.GetSMS(m_szPnpId, ref sms, (smsInfo.Index), 1, ObjTempSms.m_eSMSStatus, 1, 1);
                }
                else
                {
                    ret = m_oSms.GetSMS(m_szPnpId, ref sms, (smsInfo.Index), 0, ObjTempSms.m_eSMSStatus, 1, 0);
                }
                // On success the received view updates the cached entry at the selected row and
                // rebuilds the list. An UNSENT status triggers a full device re-read instead. On
                // failure the current view is re-read.
                if (ret == 0)
                {
                    if (m_bIsReceivedSms)
                    {
                        int SelectedIndex = ListView_Inbox.SelectedIndex;
                        int MaxCountOfList =0;
                        if (m_smsInBoxList != null )
                        {
                            MaxCountOfList = m_smsInBoxList.Count;
                        }
                        // The row index is used on m_smsInBoxList only when it lies within that
                        // list.
                        if ((SelectedIndex != -1) && (SelectedIndex < MaxCountOfList))
                        {                            
                            AcSmsCOMLib.SMS objSMS = (AcSmsCOMLib.SMS)m_smsInBoxList[SelectedIndex];
                            if (IsUnSentCase)
                            {
                                RefreshInboxList(false, true);
                            }
                            else
                            {
                                // The cached entry gets the status and SIM flag set here and is
                                // stored back before the list is rebuilt without a device read.
                                objSMS.m_eSMSStatus = AcSmsCOMLib.SMS_STATUS.SMS_STATUS_STORED_UNREAD;
                                objSMS.m_nIsOnSIM = 0;
                                m_smsInBoxList[SelectedIndex] = objSMS;
                                RefreshInboxList(false, false);
                            }                            
                        }
                    }
                    else
                    {
                        RefreshSentList();
                    }
                }
                else
                {
                    if (m_bIsReceivedSms)
                    {
                        RefreshInboxList(false, true);
                    }
                    else
                    {
                        RefreshSentList();
                    }
                }
            }
        }

        /// <summary>
        /// Linear search of m_smsInBoxList by m_dwMsgIndex; the first match is returned. With the
        /// flag false, or with no match, a fresh default SMS comes back, so callers reading
        /// m_nIsOnSIM or the status then see its defaults.
        /// </summary>
        private AcSmsCOMLib.SMS GetSMSDetails(ulong nSMSindex, bool bFromInboxorSentList)
        {
            AcSmsCOMLib.SMS retSms = new SMS();

            if (bFromInboxorSentList == true)
            {
                if (m_smsInBoxList != null)
                {
                    for (int i = 0; i < m_smsInBoxList.Count; i++)
                    {
                        if ((((AcSmsCOMLib.SMS)m_smsInBoxList[i]).m_dwMsgIndex) == nSMSindex)
                        {
                            return ((AcSmsCOMLib.SMS)m_smsInBoxList[i]);
                        }
                    }
                }

            }
            return retSms;
        }

        /// <summary>
        /// Opens compose as a reply: recipient set to the sender name, the original text shown
        /// read-only in the quote box and the title set to the reply string. The inbox is re-read
        /// from the device afterwards. With nothing selected a warning is shown instead.
        /// </summary>
        private void ReplyBtn(object sender, System.Windows.RoutedEventArgs e)
        {
            SMSInfo smsInfo = (SMSInfo)ListView_Inbox.SelectedItem;
            string message = "";
            if (ListView_Inbox.SelectedItem != null)
            {
                NewMessage NewMesg = new NewMessage(this, smsInfo.SenderName);
                NewMesg.Owner = this;

                NewMesg.ContactComboList.Text = smsInfo.SenderName;
                message = smsInfo.Message;
                string reply = SMS_Application.Resource.SMSApplicationResource.REPLY;
                NewMesg.tbReplyText.IsReadOnly = true;
                NewMesg.tbReplyText.Visibility = Visibility.Visible;
                NewMesg.tbReplyText.Text = message;
                NewMesg.tbNewMessage.Text = reply;

                NewMesg.ShowDialog();
                RefreshInboxList(false, true);
            }
            else
            {
                System.Windows.MessageBox.Show(SMSApplicationResource.NO_ENTRY_FOUND, SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
            }
        }

        /// <summary>
        /// Forward copies only the message text into the compose body; the recipient is left empty.
        /// The current view is refreshed afterwards.
        /// </summary>
        private void ForwardBtn(object sender, System.Windows.RoutedEventArgs e)
        {
            SMSInfo smsInfo = (SMSInfo)ListView_Inbox.SelectedItem;
            if (ListView_Inbox.SelectedItem != null)
            {
                NewMessage NewMesg = new NewMessage(this);
                NewMesg.WriteMsg.AppendText(smsInfo.Message);
                NewMesg.tbReplyText.Visibility = Visibility.Hidden;
                NewMesg.tbNewMessage.Text = SMS_Application.Resource.SMSApplicationResource.FORWARD;
                NewMesg.Owner = this;
                NewMesg.ShowDialog();
                if (m_bIsReceivedSms)
                {
                    RefreshInboxList(false, true);
                }
                else
                {
                    RefreshSentList();
                }
            }
            else
            {
                System.Windows.MessageBox.Show(SMSApplicationResource.NO_ENTRY_FOUND, SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
            }
        }

        /// <summary>
        /// Deletes every selected message after a Yes/No confirmation. Indexes are collected first,
        /// because the list is rebuilt only after all deletes finish.
        /// </summary>
        private void DeleteBtn(object sender, System.Windows.RoutedEventArgs e)
        {
            if (0 < ListView_Inbox.SelectedItems.Count)
            {
                MessageBoxResult result = System.Windows.MessageBox.Show(SMSApplicationResource.CONFIRM_DELETE, SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (result == MessageBoxResult.No)
                    return;

                // A selected item that is not an SMSInfo leaves 0 in its slot.
                int nItemsSelected = ListView_Inbox.SelectedItems.Count;
                uint[] nSelMsgIndexes = new uint[nItemsSelected];
                for (int j = 0; j < nItemsSelected; j++)
                {
                    if (ListView_Inbox.SelectedItems[j] != null)
                    {
                        SMSInfo selSMS = ListView_Inbox.SelectedItems[j] as SMSInfo;
                        if (selSMS != null)
                            nSelMsgIndexes[j] = selSMS.Index;
                    }
                }
                // Bubble sort of the indexes: ascending in the received view, descending in the
                // sent view. Example [5, 2, 9] becomes [2, 5, 9] for received and [9, 5, 2] for
                // sent messages, which is the order they are deleted in.
                uint swap;
                for (int x = nItemsSelected - 1; x >= 0; x--)
                {
                    for (int y = 0; y < x; y++)
                    {
                        if (m_bIsReceivedSms)
                        {
                            if (nSelMsgIndexes[y] > nSelMsgIndexes[y + 1])
                            {
                                swap = nSelMsgIndexes[y];
                                nSelMsgIndexes[y] = nSelMsgIndexes[y + 1];
                                nSelMsgIndexes[y + 1] = swap;
                            }
                        }
                        else
                        {
                            if (nSelMsgIndexes[y] < nSelMsgIndexes[y + 1])
                            {
                                swap = nSelMsgIndexes[y];
                                nSelMsgIndexes[y] = nSelMsgIndexes[y + 1];
                                nSelMsgIndexes[y + 1] = swap;
                            }
                        }
                    }
                }
                for (int j = 0; j < nItemsSelected; j++)
                {

                    uint j_index = nSelMsgIndexes[j];
                    // Delete stays off during the loop; the refresh afterwards sets it again from
                    // the new list.
                    btnDelete.IsEnabled = false;
                    if (m_bIsReceivedSms)
                    {
                        AcSmsCOMLib.SMS ObjTempSms = GetSMSDetails(j_index, true);
                        // A SIM-held received message is deleted with SMS_STATUS_ALL and flag 1,
                        // any other received message with its own status and 0, and a sent message
                        // with SMS_STATUS_ALL and 0.
                        if (ObjTempSms.m_nIsOnSIM == 1)
                        {
                            m_oSms.DeleteSMS(m_szPnpId, j_index , SMS_STATUS.SMS_STATUS_ALL, 1);
                        }
                        else
                        {
                            m_oSms.DeleteSMS(m_szPnpId, j_index , ObjTempSms.m_eSMSStatus, 0);
                        }
                    }
                    else
                    {
                        m_oSms.DeleteSMS(m_szPnpId, j_index , AcSmsCOMLib.SMS_STATUS.SMS_STATUS_ALL, 0);
                    }
                }
                // Full device re-read, so removed messages disappear from the list.
                if (m_bIsReceivedSms)
                {
                    RefreshInboxList(false,true);
                }
                else
                {
                    RefreshSentList();
                }
            }
            else
            {
                System.Windows.MessageBox.Show(SMSApplicationResource.NO_ENTRY_FOUND, SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
            }

        }
        /// <summary>
        /// Handles requests of the form option, index, store. The option is Reply or Open, the
        /// index is parsed as Int64, and a third argument of "Inbox" in any case sets store 1 and
        /// received mode for the viewer. Arguments come from App.CommandLineArgs at startup, or
        /// from the multi-string registry value SMSCMDLINE, under a key chosen by bitness, when the
        /// registered message arrives. Example {"Open","12","Inbox"} reads index 12 from store 1,
        /// shows it, then re-reads the inbox.
        /// </summary>
        private void ProcessCMDLineArgs(bool bReadFromRegistry)
        {
            string[] szCmdLineArgs = null;
            if (bReadFromRegistry)
            {
                if (m_oSms.Is64BitWindows())
                {
                    szCmdLineArgs = (String[])Registry.GetValue(SMSConstents.AC_BASE_REG_KEY_OS64BIT, "SMSCMDLINE", "");
                }
                else
                {
                    szCmdLineArgs = (String[])Registry.GetValue(SMSConstents.AC_BASE_REG_KEY, "SMSCMDLINE", "");
                }
            }
            else
            {
                szCmdLineArgs = App.CommandLineArgs;
            }
            // Any argument brings the window to the front in normal state, even when no action
            // follows; fewer than three arguments do nothing more.
            if (szCmdLineArgs.Length > 0)
            {
                this.Activate();
                this.WindowState = WindowState.Normal;
                this.Show();
                string szOption = szCmdLineArgs[0];
                if (szCmdLineArgs.Length > 1)
                {
                    long nVal = 0;
                    try
                    {
                        // A non-numeric index leaves 0.
                        nVal = Convert.ToInt64(szCmdLineArgs[1]);
                    }
                    catch (Exception)
                    {

                    }
                    if (szCmdLineArgs.Length > 2)
                    {
                        AcSmsCOMLib.SMS ObjTempSms = new AcSmsCOMLib.SMS();
                        ulong ulResult;
                        int nConfigStore = 0;
                        bool bInbox = false;
                        if (szCmdLineArgs[2].Equals("Inbox", StringComparison.OrdinalIgnoreCase))
                        {
                            bInbox = true;
                            nConfigStore = 1;
                        }
                        // The status passed is always STORED_UNSENT and the two trailing arguments
                        // are always 1, whatever the store.
                        ulResult = m_oSms.GetSMS(m_szPnpId, ref ObjTempSms, (uint)nVal, nConfigStore, AcSmsCOMLib.SMS_STATUS.SMS_STATUS_STORED_UNSENT, 1, 1);

                        // The contact name is looked up before the result is checked, so it fills
                        // in even when the read failed.
                        m_oSms.GetNameFromContactNumber(ObjTempSms.m_szNumber, out ObjTempSms.m_szName);
                        string szMessage = "";
                        if (ulResult == 0)
                        {
                            if (szOption.Equals("Reply", StringComparison.OrdinalIgnoreCase))
                            {
                                NewMessage objNewMessage = new NewMessage(this, ObjTempSms.m_szName);
                                objNewMessage.Owner = this;
                                objNewMessage.tbNewMessage.Text = SMS_Application.Resource.SMSApplicationResource.REPLY;
                                objNewMessage.ContactComboList.Text = ObjTempSms.m_szName;
                                // The quoted text gets two line breaks after the original message.
                                szMessage = ObjTempSms.m_szSMSText + '\n' + '\n';
                                objNewMessage.tbReplyText.Visibility = Visibility.Visible;
                                objNewMessage.tbReplyText.Text = szMessage;
                                objNewMessage.tbReplyText.IsReadOnly = true;
                                objNewMessage.BringIntoView();
                                objNewMessage.ShowDialog();

                                // A reply returns without refreshing the list.
                                return;
                            }
                            else if (szOption.Equals("Open", StringComparison.OrdinalIgnoreCase))
                            {
                                SMSInfo smsInfo = new SMSInfo();
                                smsInfo.Index = ObjTempSms.m_dwMsgIndex;
                                smsInfo.Message = ObjTempSms.m_szSMSText;
                                smsInfo.SenderName = ObjTempSms.m_szName;
                                smsInfo.SenderNumber = ObjTempSms.m_szNumber;
                                smsInfo.Time = ObjTempSms.m_szTimeZone;
                                ViewMessage objViewMessage = new ViewMessage(this, smsInfo, bInbox);
                                objViewMessage.Owner = this;
                                objViewMessage.BringIntoView();
                                objViewMessage.ShowDialog();
                                RefreshInboxList(false, true);
                                return;
                            }
                            else
                            {
                                // An option other than Reply or Open shows the no-entry warning.
                                System.Windows.MessageBox.Show(SMSApplicationResource.NO_ENTRY_FOUND, SMSApplicationResource.ACCESS_CONNECTIONS_CAPTION, MessageBoxButton.OK, MessageBoxImage.Warning, MessageBoxResult.OK);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Reads the SIM's MCC and MNC. Only for the one MCC and two MNC values tested here, it
        /// writes dwVailityPeriod = 3 under the SMS key chosen by OS bitness; any other network
        /// writes nothing.
        /// </summary>
        private void SetCarrierNameinReg()
        {
            bool bIs64bit = false;//if 32-bit set to false
            bIs64bit = m_oSms.Is64BitWindows();

            uint dwMCC = 0, dwMNC = 0;
            m_oSms.GetMCCMNCValuesForSIM(m_szPnpId, ref dwMCC, ref dwMNC);
            if(dwMCC == 0x302) //Canada MCC code
            {
                if (((dwMNC == 0x610) ||
                     (dwMNC == 0x860))) // MNC codes
                {
                    if (!bIs64bit)// 32-bit
                    {
                        szKeyName = SMSConstents.AC_SMS_KEY;
                    }
                    else//64-bit
                    {
                        szKeyName = SMSConstents.AC_SMS_KEY_OS64BIT;
                    }
                    szValName = "dwVailityPeriod";
                    dwVal = 3;
                    szValue = "";
                    AcPInvoke.DoRegOperationforSMS(szKeyName, szValName, dwVal, szValue);
                }
            }
        }
        /// <summary>
        /// Picks the maximum length and encoding from the culture name by case-sensitive substring,
        /// first group wins. "en-US" matches "US" and gives 160 and encoding 0. "sv-SE" matches
        /// "SE" and gives 140 and 4. JP, KR, CN, TW and RU give 70 and 8. A name in no group writes
        /// no registry value.
        /// </summary>
        private void GetInstalledOSCulture()
        {
            if (szCultureInfo.Contains("US"))//en-us
            {
                m_maxCharLength = 160;
                SetEncodingRegKey(0);
            }
            else if ((szCultureInfo.Contains("SE")) || (szCultureInfo.Contains("IT")) ||
                (szCultureInfo.Contains("DK")) || (szCultureInfo.Contains("FI")) ||
                (szCultureInfo.Contains("FR")) || (szCultureInfo.Contains("NO")) ||
                (szCultureInfo.Contains("NL")) || (szCultureInfo.Contains("BR")) ||
                (szCultureInfo.Contains("GR")) || (szCultureInfo.Contains("NE")) ||
                szCultureInfo.Contains("SV"))
            {
                m_maxCharLength = 140;
                SetEncodingRegKey(4);
            }
            else if ((szCultureInfo.Contains("JP")) || (szCultureInfo.Contains("KR")) || (szCultureInfo.Contains("CN")) || (szCultureInfo.Contains("TW") || (szCultureInfo.Contains("RU"))))
            {
                m_maxCharLength = 70;
                SetEncodingRegKey(8);
            }            
        }
        /// <summary>
        /// Writes dwEncodeType = nEnc under the SMS key for the current OS bitness.
        /// </summary>
        private void SetEncodingRegKey(int nEnc)
        {
            bool bIs64bit = false;//if 32-bit set to false
            bIs64bit = m_oSms.Is64BitWindows();
            if (!bIs64bit)// 32-bit
            {
                szKeyName = SMSConstents.AC_SMS_KEY;
            }
            else//64-bit
            {
                szKeyName = SMSConstents.AC_SMS_KEY_OS64BIT;
            }
            szValName = "dwEncodeType";
            dwVal = nEnc;
            szValue = "";
            AcPInvoke.DoRegOperationforSMS(szKeyName, szValName, dwVal, szValue);
        }

        #region Window_Loaded
        /// <summary>
        /// The order of steps matters. The generator hook is attached before the first bind so the
        /// first rows get bold styling. The device read comes before the memory-full purge because
        /// GetSortedListBasedonTime sorts the cached m_smsList. Command-line handling runs last,
        /// once the list and the message hook are set up.
        /// </summary>
        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            ListView_Inbox.ItemContainerGenerator.StatusChanged += new EventHandler(ItemContainerGenerator_StatusChanged);

            btnCompose.Focus();
            btnCompose.TabIndex = 0;
            // DateTime sort with m_bSortAscending still false, so the first load lists the newest
            // messages first.
            m_eHeaderClicked = eSortHeaderClick.DateTime;

            // The minimize and close buttons are kept out of the tab order.
            WindowMin.IsTabStop = false;
            WindowClose.IsTabStop = false;

            RefreshInboxList(true, true);

            GetInstalledOSCulture();
            SetCarrierNameinReg();
            // When SIM or device memory is full, the oldest qualifying received message is removed
            // once.
            if (this.m_oPerformCheck.IsSIMOrDeviceSMSMemoryFull())
            {
                GetSortedListBasedonTime();
                DeleteOldestSMSfromDevice();
            }
            this.tbAcSMSCaption.Text = SMSApplicationResource.ACCESS_CONNECTIONS_SMS;

            this.CommandBindings.Add(new CommandBinding(HelpCommand, new ExecutedRoutedEventHandler(this.HelpCommandHandler)));

            //ADDITIONAL MESSAGE HOOK STUFF
            WindowInteropHelper oWinInt = new WindowInteropHelper(this);
            HwndSource ohWndSource = HwndSource.FromHwnd(oWinInt.Handle);
            // After this, MessageProc sees every message sent to this window's handle.
            ohWndSource.AddHook(new HwndSourceHook(this.MessageProc));

            if (m_oMessageCheck != null)
            {
                m_oMessageCheck.RegisterACWndMsg(out unRegMsgID);
            }
            // RegisterWindowMessage returns the same id for the same name across processes, so any
            // window can send this request.
            unProcessCmdLineMsgID = AcPInvoke.RegisterWindowMessage("_SMSProcessCMDLines_");
            ProcessCMDLineArgs(false);
        }
        #endregion

        /// <summary>
        /// Once containers exist, bolds every row whose matching m_smsInBoxList entry has
        /// STORED_UNSENT status, in the received view only. Relies on row j matching
        /// m_smsInBoxList[j].
        /// </summary>
        private void ItemContainerGenerator_StatusChanged(object sender, EventArgs e)
        {
            if (ListView_Inbox.ItemContainerGenerator.Status == System.Windows.Controls.Primitives.GeneratorStatus.ContainersGenerated)
            {
                for (int j = 0; j < ListView_Inbox.Items.Count; j++)
                {
                    ListViewItem lvitem = ListView_Inbox.ItemContainerGenerator.ContainerFromIndex(j) as ListViewItem;
                    if (lvitem != null)
                    {
                        // The view flag is tested first, so the sent view never indexes
                        // m_smsInBoxList.
                        if ((m_bIsReceivedSms) && (((AcSmsCOMLib.SMS)m_smsInBoxList[j]).m_eSMSStatus == AcSmsCOMLib.SMS_STATUS.SMS_STATUS_STORED_UNSENT))
                        {
                            lvitem.FontWeight = FontWeights.Bold;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Window hook. handled is never set and zero is returned, so WPF goes on processing every
        /// message.
        /// </summary>
        public System.IntPtr MessageProc(System.IntPtr hwnd, int msg, System.IntPtr wParam, System.IntPtr lParam, ref bool handled)
        {
            // Tracker message: clear the rows, purge the oldest message if memory is full, re-read
            // from the device, then rebuild the sent view if it is showing.
            if (unRegMsgID == (uint)msg)
            {
                if (_ListSMSData != null)
                {
                    _ListSMSData.Clear();
                }
                if (this.m_oPerformCheck.IsSIMOrDeviceSMSMemoryFull())
                {
                    GetSortedListBasedonTime();
                    DeleteOldestSMSfromDevice();
                }
                RefreshInboxList(true, true);
                if (!m_bIsReceivedSms)
                {
                    RefreshSentList();
                }
            }
            else if (unProcessCmdLineMsgID == (uint)msg)
            {
                // Request from another window: the arguments are read from the registry instead of
                // the command line.
                ProcessCMDLineArgs(true);
            }

            return IntPtr.Zero;
        }

        /// <summary>
        /// Escape closes the window and ends the application.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
                System.Windows.Application.Current.Shutdown();
            }
        }

        private void OnAcSMSCaptionLButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Outline_Deactivated_MouseEnter(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Opens the phonebook modally, then refreshes the current view, with a device read for
        /// received messages.
        /// </summary>
        private void LabelPhonebook_MouseLeftButtonDown(object sender, System.Windows.RoutedEventArgs e)
        {
            PhoneBook objSelectContact = new PhoneBook(this);
            objSelectContact.Owner = this;
            objSelectContact.ShowDialog();

            if (m_bIsReceivedSms)
            {
                RefreshInboxList(false,true);
            }
            else
            {
                RefreshSentList();
            }
        }
        private void HelpCommandHandler(object sender, System.Windows.Input.ExecutedRoutedEventArgs e)
        {
            LaunchAcHelp();
        }

        /// <summary>
        /// Help is shown through the native p/invoke wrapper.
        /// </summary>
        public void LaunchAcHelp()
        {
            AcPInvoke.LaunchACSMSHelpForWpf();
        }

        private void Outline_Deactivated_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        private void MainFrame_MouseLeave(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Active windows get a blue frame, inactive ones a light grey frame.
        /// </summary>
        private void MainFrame_Activated(object sender, EventArgs e)
        {
            SolidColorBrush blueBrush = new SolidColorBrush();
            blueBrush.Color = Color.FromRgb(0x0B, 0x9D, 0xDD);
            rectMainFrame.Stroke = blueBrush;
        }

        private void MainFrame_Deactivated(object sender, EventArgs e)
        {
            rectMainFrame.Stroke = Brushes.LightGray;
        }

        /// <summary>
        /// A multiple selection turns Reply and Forward off. A single selection or none turns
        /// Forward on, and Reply on only in the received view.
        /// </summary>
        private void ListView_Inbox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ListView_Inbox.SelectedItems.Count > 1)
            {
                btnReply.IsEnabled = false;
                btnForward.IsEnabled = false;
            }
            else
            {
                this.btnForward.IsEnabled = true;
                if (m_bIsReceivedSms)
                {
                    btnReply.IsEnabled = true;
                }
                else
                {
                    btnReply.IsEnabled = false;
                }
            }
        }
    }
}
