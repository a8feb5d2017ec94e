/*
 * Loads and edits the settings stored in the centres row whose cNameshort matches
 * MainWindow.userLocation, with a null location sent as an empty string. Page_Loaded runs three
 * readers that fill the receipt mode radios, the receipt counter box and the centre detail fields.
 * Each method opens the shared garvozaConnecRemote only when it is closed, and none of them closes
 * it afterwards. The Edit and Update buttons switch the centre fields between locked and editable.
 * After each successful write, validationMasterClass.getCentreInfo() is called.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for pageConfigure.xaml
    /// </summary>
    public partial class pageConfigure : Page
    {
        /// <summary>
        /// Holds the feePrintStyle value read by getCentreInfo and is used only to choose the print
        /// style radio; it starts as "" and keeps its previous value when no row is found.
        /// </summary>
        private string oldFeePrintStyle = "";
        public pageConfigure()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Checking a receipt radio here fires its Checked handler, which enables or disables
            // the counter box. Each loader catches its own exceptions, so a failure in one still
            // lets the next one run.
            getReceiptTypeSetting();
            getReceiptCounter();
            getCentreInfo();
        }
        private void getCentreInfo()
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                { garvozaConnection.garvozaConnecRemote.Open(); }
                SqlCommand mycommand = new SqlCommand("select cNameFull,cAddress,centreCont1,centreCont2,website,email,feePrintStyle from centres where cNameshort=@loc", garvozaConnection.garvozaConnecRemote);
                mycommand.Parameters.AddWithValue("@loc", (object)MainWindow.userLocation ?? "");
                SqlDataReader dr = mycommand.ExecuteReader();
                // Only the first matching row is read. When no row matches, the text boxes keep
                // whatever they already held.
                if (dr.Read())
                {
                    txtCentreName.Text = dr.GetValue(0).ToString();
                    txtAddress.Text = dr.GetValue(1).ToString();
                    txtCont1.Text = dr.GetValue(2).ToString();
                    txtCont2.Text = dr.GetValue(3).ToString();
                    txtWebsite.Text = dr.GetValue(4).ToString();
                    txtEmail.Text = dr.GetValue(5).ToString();
                    oldFeePrintStyle = dr.GetValue(6).ToString();
                }
                // The reader is closed before the radio logic runs; by default SqlClient allows
                // only one open reader per connection, and the other handlers reuse this
                // connection.
                dr.Close();
                // A missing or empty style is treated as Full Page. Any other unrecognised value
                // leaves all three radios unchanged.
                if (oldFeePrintStyle == "Full Page" || oldFeePrintStyle == "") { radioFullPage.IsChecked = true; }
                else if (oldFeePrintStyle == "Half Page") { radioHalfPage.IsChecked = true; }
                else if (oldFeePrintStyle == "Duplicate") { radioTwoCopies.IsChecked = true; }

            }
            catch (Exception ex)
            {
                // Any database or conversion error is shown as a warning, and the page stays
                // usable with the fields it has filled so far.
                myMsgBoxWarning.ShowD(ex.Message);
            }
        }
        private void getReceiptTypeSetting()
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                { garvozaConnection.garvozaConnecRemote.Open(); }
                SqlCommand mycommand = new SqlCommand("select receiptPrint from centres where cNameshort=@loc", garvozaConnection.garvozaConnecRemote);
                mycommand.Parameters.AddWithValue("@loc", (object)MainWindow.userLocation ?? "");
                SqlDataReader dr = mycommand.ExecuteReader();
                string receiptType = "";
                if (dr.Read())
                {
                    receiptType = dr.GetValue(0).ToString();
                }
                dr.Close();
                // If receiptPrint is neither "Manual" nor "Digital", neither radio is checked and
                // the counter box keeps its state from the XAML.
                if (receiptType == "Manual") radioManualReceipt.IsChecked = true;
                if (receiptType == "Digital") radioDigitalReceipt.IsChecked = true;

            }
            catch (Exception ex)
            {
                myMsgBoxWarning.ShowD(ex.Message);
            }
        }
        private void getReceiptCounter()
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                { garvozaConnection.garvozaConnecRemote.Open(); }
                SqlCommand mycommand = new SqlCommand("select receiptCounter from centres where cNameshort=@loc", garvozaConnection.garvozaConnecRemote);
                mycommand.Parameters.AddWithValue("@loc", (object)MainWindow.userLocation ?? "");
                SqlDataReader dr = mycommand.ExecuteReader();
                // Stays "0" when no row matches. A NULL column gives "", because DBNull converts
                // to an empty string.
                string receiptCount = "0";
                if (dr.Read())
                {
                    receiptCount = dr.GetValue(0).ToString();
                }
                txtReceiptCounter.Text = receiptCount;
                dr.Close();
            }
            catch (Exception ex)
            {
                myMsgBoxWarning.ShowD(ex.Message);
            }
        }

        private void btnSaveReceipt_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                { garvozaConnection.garvozaConnecRemote.Open(); }

                // If neither receipt radio is checked, nothing is written and no message appears.
                if (radioManualReceipt.IsChecked == true)
                {
                    SqlCommand mycommand = new SqlCommand("update centres set receiptPrint='Manual' where cNameshort=@loc", garvozaConnection.garvozaConnecRemote);
                    mycommand.Parameters.AddWithValue("@loc", (object)MainWindow.userLocation ?? "");
                    mycommand.ExecuteNonQuery();
                    MessageBox.Show("Saved Successfully");
                    validationMasterClass.getCentreInfo();
                }
                else if (radioDigitalReceipt.IsChecked == true)
                {
                    // This checks only that the box is not empty. The rule that the value must be
                    // at least 1 is enforced by txtReceiptCounter_LostFocus, which clears any
                    // invalid entry.
                    if (txtReceiptCounter.Text != "")
                    {
                        SqlCommand mycommand = new SqlCommand("update centres set receiptPrint='Digital',receiptCounter=@counter where cNameshort=@loc", garvozaConnection.garvozaConnecRemote);
                        // The counter is sent as the raw text of the box, not as a parsed number.
                        mycommand.Parameters.AddWithValue("@counter", txtReceiptCounter.Text);
                        mycommand.Parameters.AddWithValue("@loc", (object)MainWindow.userLocation ?? "");
                        mycommand.ExecuteNonQuery();
                        MessageBox.Show("Saved Successfully");
                        validationMasterClass.getCentreInfo();
                    }
                    else
                        myMsgBoxWarning.ShowD("Please enter Digital Fee Receipt Counter >0");
                }

            }
            catch (Exception ex)
            {
                myMsgBoxWarning.ShowD(ex.Message);
            }
        }

        private void btnUpdateCounter_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Rejects text that is not numeric or is out of Int32 range, because Convert.ToInt32
        /// throws for it. Values below 1 are sent into the same catch by converting a non-numeric
        /// string. For example, "0" or "-5" fails the &lt; 1 test, "abc" throws at once, and "" is
        /// skipped.
        /// </summary>
        private void txtReceiptCounter_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtReceiptCounter.Text != "")
                    if (Convert.ToInt32(txtReceiptCounter.Text) < 1)
                        Convert.ToInt32("asdf");
            }
            catch (Exception)
            {
                MessageBox.Show("Please enter a valid number and it should be >0");
                // Clearing the box and returning focus means Save meets an empty counter and
                // refuses it, rather than storing the rejected value.
                txtReceiptCounter.Text = "";
                txtReceiptCounter.Focus();
            }
        }

        private void btnEditCentreInfo_Click(object sender, RoutedEventArgs e)
        {
            // Unlocks the six centre text boxes and the three print style radios. Edit is then
            // disabled and Update enabled, so only one of the two buttons is usable at a time.
            txtCentreName.IsEnabled = txtAddress.IsEnabled = txtCont1.IsEnabled = txtCont2.IsEnabled = txtWebsite.IsEnabled = txtEmail.IsEnabled = radioFullPage.IsEnabled = radioHalfPage.IsEnabled = radioTwoCopies.IsEnabled = true;
            btnEditCentreInfo.IsEnabled = false;
            btnUpdateCentreInfo.IsEnabled = true;
        }

        private void btnUpdateCentreInfo_Click(object sender, RoutedEventArgs e)
        {
            // Only the centre name, the address and the first contact are required; the other
            // fields may be saved empty. Text made only of spaces passes this check.
            if (txtCentreName.Text != "" && txtAddress.Text != "" && txtCont1.Text != "")
            {
                try
                {
                    // If no style radio is checked, "" is stored, and getCentreInfo later reads
                    // that as Full Page.
                    string FeePrintStyle = "";
                    if (radioFullPage.IsChecked == true)
                    { FeePrintStyle = "Full Page"; }
                    else if (radioHalfPage.IsChecked == true)
                    { FeePrintStyle = "Half Page"; }
                    else if (radioTwoCopies.IsChecked == true)
                    { FeePrintStyle = "Duplicate"; }

                    if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    { garvozaConnection.garvozaConnecRemote.Open(); }

                    SqlParameter param1 = new System.Data.SqlClient.SqlParameter("cenName", this.txtCentreName.Text);
                    SqlParameter param2 = new System.Data.SqlClient.SqlParameter("cenAdd", this.txtAddress.Text);
                    SqlParameter param3 = new System.Data.SqlClient.SqlParameter("cenCont1", this.txtCont1.Text);
                    SqlParameter param4 = new System.Data.SqlClient.SqlParameter("cenCont2", this.txtCont2.Text);
                    SqlParameter param5 = new System.Data.SqlClient.SqlParameter("cenWeb", this.txtWebsite.Text);
                    SqlParameter param6 = new System.Data.SqlClient.SqlParameter("cenEmail", this.txtEmail.Text);
                    SqlParameter param7 = new System.Data.SqlClient.SqlParameter("FeePrintStyle", FeePrintStyle);

                    // The WHERE clause uses the same location key as the loaders, so the update
                    // touches the row that was displayed.
                    SqlCommand mycommand = new SqlCommand("update centres set cNameFull=@cenName,cAddress=@cenAdd,centreCont1=@cenCont1,centreCont2=@cenCont2,website=@cenWeb,email=@cenEmail,feePrintStyle=@FeePrintStyle where cNameshort=@loc", garvozaConnection.garvozaConnecRemote);
                    mycommand.Parameters.Add(param1);
                    mycommand.Parameters.Add(param2);
                    mycommand.Parameters.Add(param3);
                    mycommand.Parameters.Add(param4);
                    mycommand.Parameters.Add(param5);
                    mycommand.Parameters.Add(param6);
                    mycommand.Parameters.Add(param7);
                    mycommand.Parameters.AddWithValue("@loc", (object)MainWindow.userLocation ?? "");
                    mycommand.ExecuteNonQuery();
                    MessageBox.Show("Updated Successfully");

                    // Fields are locked again only after a successful update. If an exception
                    // occurs, they stay editable so the user can correct them and retry.
                    btnUpdateCentreInfo.IsEnabled = false;
                    btnEditCentreInfo.IsEnabled = true;
                    txtCentreName.IsEnabled = txtAddress.IsEnabled = txtCont1.IsEnabled = txtCont2.IsEnabled = txtWebsite.IsEnabled = txtEmail.IsEnabled = radioFullPage.IsEnabled = radioHalfPage.IsEnabled = radioTwoCopies.IsEnabled = false;
                    validationMasterClass.getCentreInfo();
                }
                catch (Exception ex)
                {
                    myMsgBoxWarning.ShowD(ex.Message);
                }
            }
            else
                myMsgBoxWarning.ShowD("Please fill the Important Fields");
        }

        /// <summary>
        /// The counter box can be edited only in Digital mode. This handler also fires when
        /// getReceiptTypeSetting checks the radio during loading.
        /// </summary>
        private void radioDigitalReceipt_Checked(object sender, RoutedEventArgs e)
        {
            txtReceiptCounter.IsEnabled = true;
        }

        /// <summary>
        /// Disabling the box leaves its text in place, and a Manual save does not write the
        /// counter.
        /// </summary>
        private void radioManualReceipt_Checked(object sender, RoutedEventArgs e)
        {
            txtReceiptCounter.IsEnabled = false;
        }
    }
}
