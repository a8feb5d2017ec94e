/*
 * A warning window that shows one message and closes when its label, image or close button is
 * clicked. ShowD builds it and opens it with ShowDialog, so the caller waits until the user closes
 * it. Pressing the left button on the rectangle, image or message lets the user drag the window.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for myMsgBoxWarning.xaml
    /// </summary>
    public partial class myMsgBoxWarning : Window
    {
        public myMsgBoxWarning(string msg)
        {
            InitializeComponent();
            lblMsg.Content = msg;
        }


        public static void ShowD(string a)
        {
            myMsgBoxWarning a1 = new myMsgBoxWarning(a);
            a1.ShowDialog();
        }
        private void Label_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
          
        }

        /// <summary>
        /// DragMove only works while the left mouse button is down, which is why it is called from
        /// the button-down handlers.
        /// </summary>
        private void Rectangle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Image_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void lblMsg_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
