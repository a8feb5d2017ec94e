/*
 * Records one fee deposit for one student. Loading the window fills read-only details from the
 * dcstudents row for the student ID passed to the constructor, and turns on whichever of the SMS,
 * back-date and digital-receipt options apply. Submitting re-checks the amount and slip number and
 * asks for confirmation. It then inserts a row into edatafee, either as a DIGITAL receipt numbered
 * from the centre's counter or as a MANUAL one using the typed slip number, and may text the
 * student and open a printable receipt before closing. Both handlers share the static connection
 * garvozaConnection.garvozaConnecRemote and open it only when they find it closed.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using System.Data.SqlClient;


namespace smartSMS
{
    /// <summary>
    /// Interaction logic for feeSubmitWindow.xaml
    /// </summary>
    public partial class feeSubmitWindow : Window
    {
        String stuIDtoSubmitFee = "";
        /// <summary>
        /// Department, read from the sixth selected column on load.
        /// </summary>
        String depart="";
        public feeSubmitWindow(String sid)
        {
            InitializeComponent();
            stuIDtoSubmitFee = sid;
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The SMS checkbox keeps its XAML state unless this check passes, in which case it is
            // enabled and pre-ticked.
            if(garvozaConnection.validateForSms(1))
            {
                chkSendMessage.IsEnabled = true;
                chkSendMessage.IsChecked = true;
            }

            //Back Date Will be enabled on some condition here
            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Back Date Fee"))
            {
                // Only these rights let the deposit date be changed; otherwise it stays fixed at
                // the server date set below.
                dateTimePickerDpositDate.IsEnabled = true;
            }

            //setting themes
            lblHeader.Background = Theme.AccentColor;
            btnSubmitFee.Background= Theme.AccentColor;

            SqlDataReader dread=null;
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                SqlCommand scmd = new SqlCommand("select sname,fname,svill,scourse,fee,department from dcstudents where sid=@sid", garvozaConnection.garvozaConnecRemote);
                scmd.Parameters.AddWithValue("@sid", stuIDtoSubmitFee);
                dread = scmd.ExecuteReader();
                if (dread.Read())
                {
                    // Columns are read by position, so indexes 0 to 5 must keep the order of the
                    // select list above. If no row matches, the boxes stay empty.
                    txtName.Text = dread.GetValue(0).ToString();
                    txtFather.Text = dread.GetValue(1).ToString();
                    txtAddress.Text = dread.GetValue(2).ToString();
                    txtCourse.Text = dread.GetValue(3).ToString();
                    txtFeeStructure.Text = dread.GetValue(4).ToString();
                    depart = dread.GetValue(5).ToString();
                }
                dread.Close();
                // The amount box starts at the full fee from the structure, which the user can
                // overwrite.
                txtNowSubmitting.Text = txtFeeStructure.Text;
                dateTimePickerDpositDate.Text = MainWindow.ServerDateTime.ToShortDateString();
                txtNowSubmitting.Focus();

                //checking digital receipt for chkPrint
                if (validationMasterClass.isDigitalReceiptOn())
                {
                    // With digital receipts on, printing is offered by default and the slip number
                    // is not typed but comes from the receipt counter.
                    chkPrintReceipt.IsEnabled = true;
                    chkPrintReceipt.IsChecked = true;
                    txtSlipNo.IsEnabled = false;
                }


            }
            catch (Exception ex)
            {
                // Any failure while loading closes the window, so no deposit can be made from a
                // half-filled form.
                MessageBox.Show("Fee Loading Error");


                if (dread != null)
                    dread.Close();
                this.Close();
            }
           
              
        }

        private void btnSubmitFee_Click(object sender, RoutedEventArgs e)
        {
            // These checks run first because they clear or reset bad input. An amount that is not
            // a whole number of at least 10 becomes empty and is caught by the empty check below,
            // and a bad slip number becomes "0".
            txtamountlost();
            txtslipnoLost();
          
            try
            {
                if (txtNowSubmitting.Text == "")
                {
                    MessageBox.Show("Please enter the Deposit Amount");
                    txtNowSubmitting.Focus();
                }
                
                else
                {
                    // The default button is No, so pressing Enter does not confirm the deposit.
                    MessageBoxResult result = MessageBox.Show("Are you sure to deposit Rs. " + txtNowSubmitting.Text, "Fee deposit", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                    if (result == MessageBoxResult.Yes)
                    {
                        if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                            garvozaConnection.garvozaConnecRemote.Open();
                        SqlCommand updatecmd = new SqlCommand();
                        updatecmd.Connection = garvozaConnection.garvozaConnecRemote;

                        //generating Datetime and time
                        DateTime d = Convert.ToDateTime(dateTimePickerDpositDate.Text);
                        // The date comes from the picker and the time from the local clock, with
                        // seconds always zero. Month and day are not padded, but hour and minute
                        // are: 9:07 local time gives "09:07:00", sent after a "T" as the @datetime
                        // value.
                        String dstr = d.Year + "-" + d.Month + "-" + d.Day;
                        DateTime t = DateTime.Now;
                        String time = "";
                        if (t.Hour < 10)
                            time += "0";
                        time += t.Hour + ":";
                        if (t.Minute < 10)
                            time += "0";
                        time += t.Minute+":00";
                        updatecmd.Parameters.Add("@datetime", SqlDbType.DateTime);
                        updatecmd.Parameters["@datetime"].Value = dstr + "T" + time;
                        updatecmd.Parameters.AddWithValue("@stuid", stuIDtoSubmitFee);
                        updatecmd.Parameters.AddWithValue("@amount", txtNowSubmitting.Text);
                        updatecmd.Parameters.AddWithValue("@entryby", MainWindow.userName ?? "");

                        if(chkPrintReceipt.IsChecked==true)
                        {
                            //verified digital receipt
                            int cou = validationMasterClass.getReceiptCounter();
                            updatecmd.Parameters.AddWithValue("@receiptno", cou);
                            updatecmd.Parameters.AddWithValue("@location", MainWindow.userLocation ?? "");
                            updatecmd.CommandText = "insert into edatafee (stuid,amount,depositdate,receiptno,entryby,receiptType) values (@stuid,@amount,@datetime,@receiptno,@entryby,'DIGITAL')";
                            updatecmd.ExecuteNonQuery();
                            updatecmd.CommandText = "update centres set receiptCounter=receiptCounter+1 where cNameShort=@location";
                            updatecmd.ExecuteNonQuery();
                            // Writes the used number back so the printed receipt shows it.
                            txtSlipNo.Text = cou.ToString();
                        }
                        else
                        {
                            //verify manual sno
                            if (txtSlipNo.Text == "")
                                txtSlipNo.Text = "0";
                            updatecmd.Parameters.AddWithValue("@receiptno", txtSlipNo.Text);
                            updatecmd.CommandText = "insert into edatafee (stuid,amount,depositdate,receiptno,entryby,receiptType) values (@stuid,@amount,@datetime,@receiptno,@entryby,'MANUAL')";
                            updatecmd.ExecuteNonQuery();
                        }

                        // The deposit is already saved at this point. A failure in the SMS or
                        // printing steps below shows its message but does not undo the insert.
                        MessageBox.Show("Fee Successfully Deposited");

                        if(chkSendMessage.IsChecked==true)
                        {
                            //send sms
                            SqlCommand phcmd = new SqlCommand("select scont from dcstudents where sid=@sid", garvozaConnection.garvozaConnecRemote);
                            phcmd.Parameters.AddWithValue("@sid", stuIDtoSubmitFee);
                            SqlDataReader ph = phcmd.ExecuteReader();
                            if (ph.Read())
                            {
                                // The phone number comes from scont; if the student has no row, no
                                // message is sent.
                                String phstr = ph.GetValue(0).ToString();
                                String message = "Dear " + txtName.Text + ", Thanks to deposit Rs. " + txtNowSubmitting.Text + " towwards '" + txtCourse.Text.ToUpper() + "' course in our institute";
                                
                                garvozaConnection.sendSMSsingle(phstr, message, "Submit Fee");
                            }
                            
                        }


                        //printing fee detail
                        if (chkPrintReceipt.IsChecked == true)
                        {

                            // The receipt gets the date string built above and a fresh reading of
                            // the local time.
                            windowFeeReceiptPrint w = new windowFeeReceiptPrint(txtName.Text, txtFather.Text, txtAddress.Text, txtCourse.Text, txtNowSubmitting.Text, MainWindow.userName, dstr,txtSlipNo.Text,DateTime.Now.ToShortTimeString());
                            w.ShowDialog();
                        }

                        // The connection is closed only on this success path; the handlers reopen
                        // it whenever they find it closed.
                        garvozaConnection.garvozaConnecRemote.Close();
                        this.Close();

                    }
                }

            }
            catch (Exception ea) { MessageBox.Show(ea.Message); }

        }
        /// <summary>
        /// Empty text passes, which leaves the empty check in the submit handler to report it. Text
        /// that does not parse as an int, overflows, or is below 10 lands in the catch, so "5" and
        /// "abc" both clear the box and return focus to it. Values under 10 reach the catch through
        /// a conversion of non-numeric text that cannot succeed.
        /// </summary>
        private void txtamountlost()
        {
            try
            {
                if (txtNowSubmitting.Text != "")
                {
                    if (Convert.ToInt32(txtNowSubmitting.Text) < 10)
                        Convert.ToInt32("asdf");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please enter a valid Fee amount and it should be >=10");
                txtNowSubmitting.Text = "";
                txtNowSubmitting.Focus();
            }
        }

        private void txtNowSubmitting_LostFocus(object sender, RoutedEventArgs e)
        {
            txtamountlost();
        }

    

        /// <summary>
        /// Ticking print switches to a digital receipt: the slip box is locked and shows the
        /// current counter value, which the submit handler reads again when saving.
        /// </summary>
        private void chkPrintReceipt_Checked(object sender, RoutedEventArgs e)
        {
            txtSlipNo.IsEnabled = false;
            txtSlipNo.Text = validationMasterClass.getReceiptCounter().ToString();
         }

        private void chkPrintReceipt_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unticking returns to manual entry, starting from 0.
            txtSlipNo.IsEnabled = true;
            txtSlipNo.Text = "0";
        }

        /// <summary>
        /// Follows the same pattern as the amount check, but with 0 as the lower bound. "-3" or "x"
        /// resets the box to "0" and focuses it, and empty text is left for the submit handler,
        /// which stores it as 0.
        /// </summary>
        private void txtslipnoLost()
        {
            try
            {
                if (txtSlipNo.Text != "")
                {
                    if (Convert.ToInt32(txtSlipNo.Text) < 0)
                        Convert.ToInt32("asdf");
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please enter a number");
                txtSlipNo.Text = "0";
                txtSlipNo.Focus();
            }
        }

        private void TxtSlipNo_LostFocus(object sender, RoutedEventArgs e)
        {
            txtslipnoLost();
        }
    }
}
