using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Resources;
using AcSmsCOMLib;
using Microsoft.Win32;


namespace SMS_Application
{
    /// <summary>
    /// Interaction logic for ChatType.xaml
    /// </summary>

    /// <summary>
    ///    To maintain the Chat SMS storage and retreival process coordination
    /// </summary>

    public partial class ChatType : Window
    {
        #region Delarations
        MessageTracker oMessageCheckChat = new MessageTracker();
        private Window1 m_objMainWindow;
        /// <summary>
        /// Set once when the window is built and never updated.
        /// </summary>
        private DateTime current = DateTime.Now;
        #endregion Of Delarations

        #region Constructors
        /// <summary>
        /// Overload of the constructor.
        /// </summary>
        /// <param name="objMainWindow"></param>

        public ChatType(Window1 objMainWindow)
        {
            // This constructor fills the contact list with a resource string as the name and then
            // loads the chat history; the named overload skips the history load.
            string szName = SMS_Application.Resource.SMSApplicationResource.NULL_STRING;
            InitializeComponent();
            m_objMainWindow = objMainWindow;
            RefreshComboContactList(szName);
            // The contact box shows the contact but cannot be clicked or focused, so the user
            // cannot change the recipient from it.
            ContactComboList.IsHitTestVisible = false;
            ContactComboList.Focusable = false;
            RefreshChatHistory();
        }
        #endregion

         /// <summary>
        /// All the SMS of the selected contact will be displayed. Default settings when chat window is opened.
        /// </summary>       

        public void RefreshChatHistory()
        {

        }

        /// <summary>
        /// Overload of the constructor.
        /// </summary>
        /// <param name="objMainWindow"></param>
        /// <param name="Name"></param>

        public ChatType(Window1 objMainWindow, string Name)
        {
            InitializeComponent();
            m_objMainWindow = objMainWindow;
            ContactComboList.IsHitTestVisible = false;
            ContactComboList.Focusable = false;
            RefreshComboContactList( Name );
        }
        #region Methods

        /// <summary>
        /// To refresh the contact list as and when SMS arrives.
        /// </summary>
        /// <param name="name"></param>

        public void RefreshComboContactList(string name)
        {
 
        }

        /// <summary>
        /// This point onwards are the Event handlers.
        /// This function is called when Edit button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// This function is called when Send button is clicked.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void Send_Click(object sender, RoutedEventArgs e)
        {
    
        }

            
        /// <summary>
        /// To make the window movable.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>


        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The window has no title bar, so a left-button drag anywhere on it moves the window;
            // DragMove must be called while the left button is still held down.
            this.DragMove();
        }

        
        /// <summary>
        /// To close the window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void WindowClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Load Event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>

        private void window_Loaded(object sender, RoutedEventArgs e)
        {

        }
        #endregion
    }
}
