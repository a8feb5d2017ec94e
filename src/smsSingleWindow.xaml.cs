/*
 * Lets the user write one SMS to a single contact and sends the preview text after a Yes/No
 * confirmation. The preview is rebuilt from the typed text and the header and footer check boxes
 * on every change. The name and number passed to the constructor feed the greeting, the recipient
 * label and the send call.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for smsSingleWindow.xaml
    /// </summary>
    public partial class smsSingleWindow : Window
    {
        public smsSingleWindow(string name, string cont)
        {
            InitializeComponent();
            sname = name;
            scont = cont;
        }
        private string sname = "";
        private string scont = "";
        private void txtTypeMsg_TextChanged(object sender, TextChangedEventArgs e)
        {
            updatePreview();
        }
        /// <summary>
        /// Rebuilds the preview from scratch: an optional "Dear name, " greeting, then the typed
        /// text plus a full stop, then the footer label's content if that box is checked. An empty
        /// message clears everything, so sending is refused. Any exception is swallowed, leaving
        /// the preview as far as it got.
        /// </summary>
        private void updatePreview()
        {
            try
            {
                txtPreview.Text = "";

                if (chkHeader.IsChecked == true)
                    txtPreview.Text += "Dear " + sname + ", ";
                txtPreview.Text += txtTypeMsg.Text+".";
                if (chkFooter.IsChecked == true)
                    txtPreview.Text += lblRegards.Content;
                if (txtTypeMsg.Text == "")
                    txtPreview.Text = "";
                // Counts 160-character parts: 160 characters shows 1, 161 shows 2. An empty
                // preview shows 0/1.
                int length = (txtPreview.Text.Length - 1) / 160 + 1;
                lblHowManymsg.Content = "Length: " + txtPreview.Text.Length + "/" + length;

            }
            catch (Exception ex)
            { }
        }
        private void chkHeader_Checked(object sender, RoutedEventArgs e)
        {
            updatePreview();
        }
        private void chkFooter_Checked(object sender, RoutedEventArgs e)
        {
            updatePreview();
        }
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            txtTypeMsg.Focus();
            garvozaConnection.validateForSms(1);
            lblTo1.Content = "To:" + scont;
            updatePreview();
            lblDearStudent.Content = "Dear " + sname + ", ";
            lblRegards.Content = garvozaConnection.getFooter();

        }

        private void btnSend_Click(object sender, RoutedEventArgs e)
        {
            // The preview already carries the header, the footer and the full stop, so the exact
            // text shown in the confirmation box is what gets sent.
            if (txtPreview.Text != "")
            {
                MessageBoxResult r = MessageBox.Show(txtPreview.Text, "To: " + sname + " ," + scont, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
                if (r == MessageBoxResult.Yes)
                {
                    // The window closes only after a Yes answer; No keeps the text for editing.
                    garvozaConnection.sendSMSsingleWithoutFooter(scont, txtPreview.Text, "View Students");
                    Close();
                }
            }
            else
                MessageBox.Show("Please type message!!!");

        }

        private void chkHeader_Unchecked(object sender, RoutedEventArgs e)
        {
            updatePreview();
        }

        private void chkFooter_Unchecked(object sender, RoutedEventArgs e)
        {
            updatePreview();

        }
    }
}
