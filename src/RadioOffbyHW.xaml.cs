/*
 * A small dialog that can be dragged and is dismissed either by its close button, which leaves
 * DialogResult unset, or by OK.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace SMS_Application
{
    /// <summary>
    /// Interaction logic for RadioOffbyHW.xaml
    /// </summary>

    public partial class RadioOffbyHW : Window
    {
        public RadioOffbyHW()
        {
            InitializeComponent();
        }

        private void Frame_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {

            DragMove();
        }

        private void WindowClose_Click(object sender, RoutedEventArgs e)
        {

            Close();
        }

       

        /// <summary>
        /// Setting DialogResult closes a window shown with ShowDialog, and that call then returns
        /// true.
        /// </summary>
        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }
    }
}
