/*
 * Shows one student's current status as three radio buttons and writes a new status back to the
 * dcstudents table when it differs. Loading stores the database value in a field, and the update
 * handler compares the chosen button against it so an unchanged status skips the write. Both
 * handlers open the shared remote connection if it is closed and close it again on error.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for statusChangeWindow.xaml
    /// </summary>
    public partial class statusChangeWindow : Window
    {
        private string stuIDforStatus="0";
        /// <summary>
        /// Status string read at load time. It stays null if the load failed, and then the update
        /// handler's comparison throws and its catch shows the error.
        /// </summary>
        private string status;

        public statusChangeWindow(string studentID)
        {
            InitializeComponent();
            stuIDforStatus = studentID;
        }
        

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Grid_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                //fill the student name and radio buttons

                if(garvozaConnection.garvozaConnecRemote.State==System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();

                SqlCommand command1 = new SqlCommand("select  status,sname from dcstudents where sid=@sid", garvozaConnection.garvozaConnecRemote);
                command1.Parameters.AddWithValue("@sid", stuIDforStatus);

                SqlDataReader dr1 = command1.ExecuteReader();
                // With no matching row, Read returns false and the GetValue call below throws, so
                // the catch shows the message.
                dr1.Read();
                status = dr1.GetValue(0).ToString();
                lblStudent.Content = "Choose Status of " + dr1.GetValue(1).ToString();



                // Exact, case-sensitive match: any value other than ACTIVE or LEFT, including an
                // empty one, checks Completed.
                if (status.Equals("ACTIVE"))
                    radioActive.IsChecked = true;
                else if(status.Equals("LEFT"))
                    radioLeft.IsChecked = true;
                else 
                    radioCompleted.IsChecked = true;

                // Closing the connection also closes the reader still open on it.
                garvozaConnection.garvozaConnecRemote.Close();

            }
            catch (Exception excep) { MessageBox.Show(excep.Message); if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Open)garvozaConnection.garvozaConnecRemote.Close();}
            

        }

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                
                string status2;
                // Maps the checked button back to one of the three fixed status words; with none
                // checked it falls through to COMPLETED.
                if (radioActive.IsChecked == true)
                    status2 = "ACTIVE";
                else if (radioLeft.IsChecked == true)
                    status2 = "LEFT";
                else
                    status2 = "COMPLETED";

                if (status.Equals(status2))//no change
                    this.Close();
                else
                {
                    //update the database with the radio button
                    SqlCommand command2 = new SqlCommand("update dcstudents set status='" + status2 + "' where sid=@sid", garvozaConnection.garvozaConnecRemote);
                    command2.Parameters.AddWithValue("@sid", stuIDforStatus);
                    command2.ExecuteNonQuery();
                    
                    MessageBox.Show("Succesfully Updated the Status of Student");
                    Close();
                }

            }
            catch (Exception excep) { MessageBox.Show(excep.Message); if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Open)garvozaConnection.garvozaConnecRemote.Close(); }
            

        }
    }
    
}
