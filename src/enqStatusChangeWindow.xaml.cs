/*
 * Dialog for viewing and changing the status of one enquiry, identified by the id passed to the
 * constructor. On load it reads the current estatus and checks the matching radio button. Update
 * writes the status chosen by the radio buttons back to enqTable and closes the dialog on success.
 * Errors from either query are shown in a warning box, and the dialog then stays open.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for enqStatusChangeWindow.xaml
    /// </summary>
    public partial class enqStatusChangeWindow : Window
    {
        int id = 0;
        string eName = "";
        public enqStatusChangeWindow(int eID,string name)
        {
            InitializeComponent();
           id= eID;
           eName = name;
        }

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            // If no radio button is checked, an empty status is written. Each later check
            // overrides an earlier one.
            string status = "";
            if (radioActive.IsChecked == true)
                status = "ACTIVE";
            if (radioConverted.IsChecked == true)
                status = "CONVERTED";
            if (radioDenied.IsChecked == true)
                status = "DENIED";
            try
            {

                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();

                SqlCommand updateCmd = new SqlCommand("update enqTable set estatus='" + status + "' where eid=" + id , garvozaConnection.garvozaConnecRemote);
                updateCmd.ExecuteNonQuery();
                MessageBox.Show("Successfully Updated");
                // Reached only when the update ran without throwing; on failure the dialog stays
                // open for another attempt.
                this.Close();
            }
            catch (Exception ex)
            {
                myMsgBoxWarning.ShowD(ex.Message);
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The name is used only for this label; the queries use the id.
            lblStudent.Content = "Update status of \"" + eName + "\"";
            try
            {

                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();

                SqlCommand statusCmd = new SqlCommand("select estatus from enqTable where eid=" + id, garvozaConnection.garvozaConnecRemote);
                SqlDataReader reader = statusCmd.ExecuteReader();
                string employeeUserName = "";
                // With no matching row the radio buttons keep their initial state.
                if (reader.Read())
                {
                    employeeUserName = reader.GetValue(0).ToString();
                }
                reader.Close();
                // Only the exact uppercase values check a radio button; any other stored status
                // leaves all of them unchanged.
                if (employeeUserName == "ACTIVE")
                    radioActive.IsChecked = true;
                if (employeeUserName == "CONVERTED")
                    radioConverted.IsChecked = true;
                if (employeeUserName == "DENIED")
                    radioDenied.IsChecked = true;
            }
            catch (Exception ex)
            {
                myMsgBoxWarning.ShowD(ex.Message);
            }
        }
    }
}
