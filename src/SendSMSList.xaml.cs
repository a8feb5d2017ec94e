/*
 * Lets the user write one SMS and send it to a list of contacts passed in by the caller, along
 * with optional student names, a template and an origin value that goes to the sender. The preview
 * box is rebuilt from the typed text, the header and footer checkboxes and the footer text
 * whenever any of them changes. It also shows the length, the parts per message and the total
 * parts for all recipients. Sending asks for confirmation and sends the preview text as shown.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace smartSMS
{
    public partial class sendSMSList : Window
    {
        /// <summary>
        /// msgOrigin is only passed through to the send call; msgTemplate prefills the message box.
        /// </summary>
        private string msgOrigin, msgTemplate;
        private string[] contArr, stuArary;

        public sendSMSList(string[] cArray, string[] snameArr, string template, string origin)
        {
            InitializeComponent();
            contArr = cArray; stuArary = snameArr; msgTemplate = template; msgOrigin = origin;
        }

        private void Window_Loaded_1(object sender, RoutedEventArgs e)
        {
            if (contArr.Length < 1)
            {
                myMsgBoxWarning.ShowD("No contact is present to send SMS");
                this.Close();
            }
            txtTypeMsg.Text = msgTemplate;
            txtTypeMsg.Focus();
            for (int i = 0; i < contArr.Length; i++)
            {
                // Names are shown only when both arrays have the same length, e.g. three numbers
                // and three names give "number (name)"; otherwise the numbers appear alone.
                if (contArr.Length == stuArary.Length)
                    listBoxConts.Items.Add(contArr[i] + " (" + stuArary[i] + ")");
                else
                    listBoxConts.Items.Add(contArr[i]);
            }
            lblTotal.Content = "Total: " + contArr.Length;
            lblRegards.Content = garvozaConnection.getFooter();
            // Setting the template above already triggered a preview while the list and footer
            // were empty, so it is recomputed now with the final count and footer.
            updatePreview();
        }

        private void btnSend_Click(object sender, RoutedEventArgs e)
        {
            if (txtPreview.Text != "")
            {
                // The dialog title shows the recipient count, and Yes is the default button.
                MessageBoxResult dialog = MessageBox.Show(txtPreview.Text, "To: " + contArr.Length, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
                if (dialog == MessageBoxResult.Yes)
                {
                    // The preview text, with any header, period and footer already added, is what
                    // gets sent.
                    garvozaConnection.sendSmsListWithoutFooter(contArr, txtPreview.Text, msgOrigin);
                    this.Close();
                }
            }
            else
                MessageBox.Show("Please type message!!!");

        }

        private void txtTypeMsg_TextChanged(object sender, TextChangedEventArgs e)
        {
            updatePreview();
        }

        void updatePreview()
        {
            try
            {
                txtPreview.Text = "";
                int smsc;
                if (chkHeader.IsChecked == true)
                    txtPreview.Text += "Dear Student, ";
                // A period is always appended, so "Class at 5" with the header checked becomes
                // "Dear Student, Class at 5." before the footer.
                txtPreview.Text += txtTypeMsg.Text + ".";

                if (chkFooter.IsChecked == true)
                    txtPreview.Text += lblRegards.Content;
                // An empty typed message clears the preview even when header or footer is checked,
                // which makes btnSend refuse to send.
                if (txtTypeMsg.Text == "")
                    txtPreview.Text = "";
                // Each 160 characters count as one message: 160 characters give 1, 170 give 2.
                smsc = ((txtPreview.Text.Length - 1) / 160) + 1;
                // For an empty preview, (Length-1)/160 is 0 in integer division, so it shows 0/1.
                lblHowManyMsg.Content = "Length: " + txtPreview.Text.Length + "/"+smsc;
                // Parts times recipients, e.g. 2 parts for 50 contacts give 100.
                lblConsumeMsg.Content = "Total MSG: " + ((smsc) * (listBoxConts.Items.Count));
            }
            catch (Exception) { }
        }

        private void chkHeader_Checked(object sender, RoutedEventArgs e)
        {
            updatePreview();
        }

        private void chkFooter_Checked(object sender, RoutedEventArgs e)
        {
            updatePreview();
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
