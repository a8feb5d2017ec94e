/*
 * Shows and changes the certificate status of one student through five radio buttons. The
 * constructor reads the current certistatus for the id and checks the radio button that matches
 * it. Saving maps the checked radio button back to its status text, writes it to dcstudents and
 * closes the window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for windowUpdateCertiStatus.xaml
    /// </summary>
    public partial class windowUpdateCertiStatus : Window
    {
        int sid = -1;
        /// <summary>
        /// Status read at startup; it stays "" when no row is found, which checks radioNone.
        /// </summary>
        string preStatus = "";
        public windowUpdateCertiStatus(int id)
        {
            InitializeComponent();
            sid = id;
            // This runs after InitializeComponent so the radio buttons exist. On failure,
            // getStatus closes the window as soon as it is shown.
            getStatus();
        }
        private void getStatus()
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                SqlCommand comm = new SqlCommand("select certistatus from dcstudents where sid=" + sid, garvozaConnection.garvozaConnecRemote);
                SqlDataReader myReader = comm.ExecuteReader();
                if (myReader.Read())
                    preStatus = myReader.GetValue(0).ToString();
                myReader.Close();
                // The comparisons are exact and case-sensitive, so a stored value other than these
                // five checks none of the buttons here.
                if (preStatus == "")
                    radioNone.IsChecked = true;
                if (preStatus == "Requested")
                    radioRequested.IsChecked = true;
                if (preStatus == "Printed")
                    radioPrinted.IsChecked = true;
                if (preStatus == "Denied")
                    radioDenied.IsChecked = true;
                if (preStatus == "Approved")
                    radioApproved.IsChecked = true;

            }
            catch (Exception ex)
            {
                myMsgBoxWarning.ShowD(ex.Message);
                // Loaded fires once the window is shown, so the warning appears first and the
                // window then closes itself.
                Loaded += delegate { this.Close(); };
            }
        }
        private void RadioButton_Checked(object sender, RoutedEventArgs e)
        {
            
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                // Later checks override earlier ones; if no button is checked the status stays "",
                // the same value radioNone stands for.
                string newCertiStatus = "";
                if (radioNone.IsChecked == true)
                    newCertiStatus = "";
                if (radioRequested.IsChecked == true)
                    newCertiStatus = "Requested";
                if (radioPrinted.IsChecked == true)
                    newCertiStatus = "Printed";
                if (radioDenied.IsChecked == true)
                    newCertiStatus = "Denied";
                if (radioApproved.IsChecked == true)
                    newCertiStatus = "Approved";
                // newCertiStatus can only be one of the five literals chosen above.
                SqlCommand comm = new SqlCommand("update dcstudents set certistatus='" + newCertiStatus + "' where sid=" + sid, garvozaConnection.garvozaConnecRemote);
                comm.ExecuteNonQuery();
                MessageBox.Show("Successfully Updated");
                this.Close();
            }
            catch (Exception ex)
            {
                myMsgBoxWarning.ShowD(ex.Message);
                // The window closes after a failed update as well as after a successful one.
                this.Close();
            }
        }
    }
}
