/*
 * Records a direct fee payment by inserting one row into the edatadirectfee table over the shared
 * remote connection. On load, the page applies the theme accent colour and sets the deposit date
 * from the server clock. Saving checks the required fields, builds a parameterized insert from the
 * form and the logged-in user's globals, and then clears the form on success. The amount box
 * rejects anything that isn't a positive whole number when it loses focus.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Data;
using System.Data.SqlClient;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for pageDirectFee.xaml
    /// </summary>
    public partial class pageDirectFee : Page
    {
        public pageDirectFee()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            lblHeader.Background = (Brush)Theme.AccentColor;
            btnSave.Background = (Brush)Theme.AccentColor;
            // The deposit date defaults to the server's clock, not the local one, and only admin,
            // superadmin or a user with the Back Date Fee right may change it.
            dateTimePickerDEpositDate.Text = MainWindow.ServerDateTime.ToShortDateString();
            if ((MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Back Date Fee") == true))
                dateTimePickerDEpositDate.IsEnabled = true;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Only name, fee purpose and amount are required, and whitespace alone counts as
            // empty; father name, address, contact and receipt number may be blank and are stored
            // as empty strings.
            if (txtName.Text.Trim() == "" || txtFeePurpose.Text.Trim() == "" || txtAmount.Text.Trim() == "")
            {
                MessageBox.Show("Please Fill important fields!!");
                return;
            }
            else
            {
                try
                {
                    // The connection is a shared static and is opened only when it is Closed; it
                    // is left open afterwards for reuse.
                    if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();
                    // Parsing the picker text follows the current culture, and a parse failure
                    // lands in the catch below.
                    DateTime mydate = Convert.ToDateTime(dateTimePickerDEpositDate.Text);
                    // The date is sent as unpadded month-day-year text, e.g. the fifth of March
                    // becomes "3-5-" followed by the year, so the database does the conversion.
                    string mygivendate = mydate.Month + "-" + mydate.Day + "-" + mydate.Year;
                    SqlParameter sqlsname = new SqlParameter("sname", txtName.Text);
                    SqlParameter sqlfname = new SqlParameter("fname", txtFname.Text);
                    SqlParameter sqlsadd = new SqlParameter("svill", txtAddress.Text);
                    SqlParameter sqlpurpose = new SqlParameter("feepurpose", txtFeePurpose.Text);
                    SqlParameter sqlscon = new SqlParameter("scont", txtContact.Text);
                    // The amount goes in as raw text; txtAmount_LostFocus is what keeps it a
                    // positive whole number.
                    SqlParameter sqlnowdesposit = new SqlParameter("nowDeposit", txtAmount.Text);
                    SqlParameter sqlslip = new SqlParameter("slipNO", txtReceiptNo.Text);
                    // A null global location or user name becomes DBNull so the column receives
                    // SQL NULL.
                    SqlParameter sqllocation = new SqlParameter("flocation", (object)MainWindow.userLocation ?? DBNull.Value);
                    SqlParameter sqldepositdate = new SqlParameter("depositdate", mygivendate);
                    SqlParameter sqlentryby = new SqlParameter("entryby", (object)MainWindow.userName ?? DBNull.Value);
                    SqlCommand cmdInsert = new SqlCommand("insert into edatadirectfee (sname,fname,saddress,purpose,flocation,cont,amount,receiptno,depositdate,entryby)" + "values(@sname,@fname,@svill,@feepurpose,@flocation,@scont,@nowDeposit,@slipNo,@depositdate,@entryby)", garvozaConnection.garvozaConnecRemote);
                    cmdInsert.Parameters.Add(sqlsname);
                    cmdInsert.Parameters.Add(sqlfname);
                    cmdInsert.Parameters.Add(sqlsadd);
                    cmdInsert.Parameters.Add(sqlpurpose);
                    cmdInsert.Parameters.Add(sqlscon);
                    cmdInsert.Parameters.Add(sqlnowdesposit);
                    cmdInsert.Parameters.Add(sqlslip);
                    cmdInsert.Parameters.Add(sqllocation);
                    cmdInsert.Parameters.Add(sqldepositdate);
                    cmdInsert.Parameters.Add(sqlentryby);
                    cmdInsert.ExecuteNonQuery();
                    MessageBox.Show("Fee Submitted Successfully");
                    // The form is cleared only after a successful insert, so a failed save keeps
                    // the entered values for another try.
                    reset();
                }
                catch (Exception ex)
                {
                    // Parse, connection and SQL errors all end here and only show their message.
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// Clears every text box, restores the date to the server date and returns focus to the
        /// name box; the date picker's enabled state is not touched.
        /// </summary>
        private void reset()
        {
            txtAddress.Text = "";
            txtAmount.Text = "";
            txtContact.Text = "";
            txtFeePurpose.Text = "";
            txtFname.Text = "";
            txtName.Text = "";
            txtReceiptNo.Text = "";
            dateTimePickerDEpositDate.Text = MainWindow.ServerDateTime.ToShortDateString();
            txtName.Focus();
        }


        /// <summary>
        /// An empty box is left alone; "250" is kept, while "0", "-3", "12.5" or "abc" are cleared
        /// and focus is sent back.
        /// </summary>
        private void txtAmount_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtAmount.Text != "")
            {
                try
                {
                    // Convert.ToInt32 throws on non-numeric or out-of-range text, and the catch
                    // treats that the same as a value below 1.
                    int myamont = Convert.ToInt32(txtAmount.Text);
                    if (myamont < 1)
                    {
                        txtAmount.Text = "";
                        txtAmount.Focus();
                    }

                }
                catch (Exception)
                {
                    txtAmount.Text = "";
                    txtAmount.Focus();
                }
            }
        }
    }
}
