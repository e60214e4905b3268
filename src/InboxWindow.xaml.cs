/*
 * Shows a list of SMS messages and lets the user answer the selected one. The reply button opens a
 * modal NewMessage dialog filled with the sender and either a reply prefix or a forward prefix
 * plus the original text, chosen by mbInboxPage. On load the window hooks its Win32 message
 * procedure and registers a message ID through MessageTracker. When that message arrives,
 * MessageProc clears the bound data and calls RefreshInboxList.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Input;
using System.Collections;
using System.Windows.Controls.Primitives;
using AcSmsCOMLib;
using SMS_Application.Resource;
using System.Windows.Forms;

namespace SMS_Application
{
    public partial class InboxWindow : System.Windows.Window
    {
        private Window1 m_objMainWindow;
        private System.Collections.ArrayList arrTempSMSData = new System.Collections.ArrayList();
        private SMSInfoCollection _ListSMSData = new SMSInfoCollection();
        /// <summary>
        /// ReplyBtn reads this flag: true adds only the reply prefix, false forwards the message
        /// body.
        /// </summary>
        private bool mbInboxPage;
        private MessageTracker oMessageCheck = new MessageTracker();
        /// <summary>
        /// RegisterACWndMsg fills this in window_loaded, and MessageProc compares each incoming
        /// message against it.
        /// </summary>
        private uint unRegMsgID;

        public InboxWindow(Window1 objMainWindow, bool bInboxPage)
        {
        }

        public InboxWindow(Window1 objMainWindow)
        {
        }

        private void CloseBtn(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void ReplyBtn(object sender, RoutedEventArgs e)
        {
            // With several rows selected, SelectedItem gives the first selected one, so only that
            // message is answered.
            if( ListView_Inbox.SelectedItems.Count > 0 )
            {
                SMSInfo binding = (SMSInfo)ListView_Inbox.SelectedItem;
                NewMessage objNewMessage = new NewMessage(m_objMainWindow,binding.SenderName);
                objNewMessage.Owner = this;
                objNewMessage.ContactComboList.Text = binding.SenderName;
                if (mbInboxPage)
                {
                    objNewMessage.WriteMsg.AppendText(SMSApplicationResource.REPLY_STD);
                }
                else
                {
                    string strForward = SMSApplicationResource.FORWARD_STD;
                    strForward += binding.Message;
                    objNewMessage.WriteMsg.AppendText(strForward);
                }
                // ShowDialog blocks until the new message window closes, and Owner keeps it above
                // this window.
                objNewMessage.ShowDialog();
            }
        }

        private void DeleteBtn(object sender, RoutedEventArgs e)
        {

        }
        public void RefreshInboxList()
        {
        }

        private void ViewMessage_Inbox(object sender, MouseButtonEventArgs e)
        {

        }

        private void window_loaded(object sender, RoutedEventArgs e)
        {
            btnReplyFwd.Focus();
            btnReplyFwd.TabIndex = 0;
            btnDelete.TabIndex = 1;
            btnClose.TabIndex = 2;

            // The window handle exists only after the window has been created, which is why the
            // hook is installed on load and not in a constructor.
            System.Windows.Interop.WindowInteropHelper wih = new System.Windows.Interop.WindowInteropHelper(this);   
            System.Windows.Interop.HwndSource hwndSource = System.Windows.Interop.HwndSource.FromHwnd(wih.Handle);
            hwndSource.AddHook(MessageProc);
            oMessageCheck.RegisterACWndMsg(out unRegMsgID);
            return;
        }

        public IntPtr MessageProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if ((int)unRegMsgID == msg)
            {
                _ListSMSData.Clear();
                RefreshInboxList();
            }
            // Returning zero without setting handled lets every message, including the matched
            // one, continue to WPF's normal processing.
            return IntPtr.Zero;
        }

    }
}
