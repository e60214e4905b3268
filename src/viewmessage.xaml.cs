/*
 * Shows one SMS read-only with its sender in the header, and lets the user reply to it or forward
 * it through a NewMessage window opened modally on top. The three-argument constructor fills the
 * body and header from an SMSInfo and keeps the body in m_szMessage for quoting in a reply. The
 * one-argument constructor only sets m_szMessage to empty. Escape and Enter close the window
 * through command bindings made in both constructors, and F1 opens help once the window has
 * loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Input;

namespace SMS_Application
{
    /// <summary>
    /// Interaction logic for ViewMessage.xaml
    /// </summary>
    public partial class ViewMessage : Window
    {
        private Window1 m_objMainWindow;
        public string m_szMessage;
        private SMSInfo m_smsInfo = new SMSInfo();


        public ViewMessage(Window1 objMainWindow)
        {

            m_objMainWindow = objMainWindow;
            InitializeComponent();
            m_szMessage = "";
            this.tbHeaderName.ToolTip = tbHeaderName.Text;
            this.CommandBindings.Add(new CommandBinding(EscCommand, CloseCommandHandler));
            this.CommandBindings.Add(new CommandBinding(EnterCommand, CloseCommandHandler));

        }

        /// <summary>
        /// Escape and Enter are both bound to CloseCommandHandler in the constructors.
        /// </summary>
        public static RoutedUICommand EscCommand = new RoutedUICommand("EscCommand", "EscCommand", typeof(Window1), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.Escape, ModifierKeys.None, "Close") }));

        public static RoutedUICommand EnterCommand = new RoutedUICommand("EnterCommand", "EnterCommand", typeof(Window1), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.Return, ModifierKeys.None, "Close") }));



        public static RoutedUICommand HelpCommand = new RoutedUICommand("HelpCommand", "HelpCommand", typeof(Window1), new InputGestureCollection(new InputGesture[] { new KeyGesture(Key.F1, ModifierKeys.None, "Help") }));



        /// <summary>
        /// A false bIsReceivedSms disables Reply, for messages that have no sender to answer.
        /// </summary>
        public ViewMessage(Window1 objMainWindow, SMSInfo smsInfo, Boolean bIsReceivedSms)
        {
            m_objMainWindow = objMainWindow;
            InitializeComponent();
            this.CommandBindings.Add(new CommandBinding(EscCommand, CloseCommandHandler));
            this.CommandBindings.Add(new CommandBinding(EnterCommand, CloseCommandHandler));
            // The body goes both to the box and to m_szMessage, which btnReply_Click later quotes.
            tbViewMessage.Text = m_szMessage = smsInfo.Message;
            tbHeaderName.Text = smsInfo.SenderName;
            tbHeaderName.ToolTip = tbHeaderName.Text;
            
            if (false == bIsReceivedSms)
            {
                btnReply.IsEnabled = false;
            }
        }

        private void WindowClose_Click(object sender, RoutedEventArgs e)
        {
            Close();

        }
        private void CloseCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Opens a reply addressed to the header text, with the original body shown read-only in
        /// tbReplyText. Owner keeps the reply above this window, and ShowDialog blocks until the
        /// reply closes.
        /// </summary>
        private void btnReply_Click(object sender, RoutedEventArgs e)
        {
            NewMessage objNewMessage = new NewMessage(m_objMainWindow, tbHeaderName.Text);
            objNewMessage.Owner = this;

            objNewMessage.ContactComboList.IsEditable = true;
            objNewMessage.ContactComboList.Text = tbHeaderName.Text;
            objNewMessage.tbReplyText.IsReadOnly = true;
            objNewMessage.tbReplyText.Visibility = Visibility.Visible;

            objNewMessage.tbReplyText.Text = m_szMessage;
            objNewMessage.tbNewMessage.Text = SMS_Application.Resource.SMSApplicationResource.REPLY;
            objNewMessage.ShowDialog();
        }

        /// <summary>
        /// Forwards the body by copying it into the editable WriteMsg box and hiding the quote
        /// pane. The header text is assigned as the combo's SelectedItem.
        /// </summary>
        private void ForwardBtn(object sender, RoutedEventArgs e)
        {
            NewMessage objNewMessage = new NewMessage(m_objMainWindow);
            objNewMessage.Owner = this;

            objNewMessage.ContactComboList.IsEditable = true;
            objNewMessage.ContactComboList.SelectedItem = this.tbHeaderName.Text;
            objNewMessage.tbReplyText.Visibility = Visibility.Hidden;
            objNewMessage.WriteMsg.Text = tbViewMessage.Text;

            objNewMessage.tbNewMessage.Text = SMS_Application.Resource.SMSApplicationResource.FORWARD;
            objNewMessage.ShowDialog();
        }

        /// <summary>
        /// Escape is also bound through EscCommand, so either path closes the window.
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }
        }

        /// <summary>
        /// Sets focus and the tab order message, Reply, Forward; the F1 binding is added here and
        /// not in the constructors.
        /// </summary>
        private void window_Loaded(object sender, RoutedEventArgs e)
        {
            tbViewMessage.Focus();
            tbViewMessage.TabIndex = 0;
            btnReply.TabIndex = 1;
            btnForward.TabIndex = 2;
            this.BringIntoView();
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
        /// <summary>
        /// Shows the focus outline while the window is active; Window_Deactivated swaps back to the
        /// plain outline.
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

        private void OnWindowCloseClick(object sender, RoutedEventArgs e)
        {


            Close();

        }

        /// <summary>
        /// Lets the user drag the window by pressing the left button anywhere on its root layout.
        /// </summary>
        private void LayoutRoot_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }


    }
}
