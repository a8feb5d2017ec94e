/*
 * Lets a user review certificate requests for their own centre and mark each one approved or
 * denied, using the shared remote connection in garvozaConnection. On load, and after each
 * confirmed approve or deny, getRequestIDs refills the combo box with the sid of every dcstudents
 * row whose certiStatus is 'Requested' and whose centre equals MainWindow.userLocation. The
 * selected sid can be opened in windowViewFormHost. After a Yes/No prompt, its status can instead
 * be set to 'Approved' or cleared, either of which drops it from the list on the next refresh.
 * Database errors are shown through myMsgBoxWarning instead of being rethrown.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for certificateManagementWindow.xaml
    /// </summary>
    public partial class certificateManagementWindow : Window
    {
        public certificateManagementWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            getRequestIDs();
        }

        private void getRequestIDs()
        {
            try
            {
                // The shared connection is opened only when Closed and is not closed here, so it
                // stays open for later commands.
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed) garvozaConnection.garvozaConnecRemote.Open();
                SqlCommand cmdIDsRequested = new SqlCommand("select sid from dcstudents where certiStatus='Requested' and centre=@centre", garvozaConnection.garvozaConnecRemote);
                // A null userLocation is sent as DBNull, and under standard null comparison centre
                // = NULL matches no rows, so the list comes out empty.
                cmdIDsRequested.Parameters.AddWithValue("@centre", (object)MainWindow.userLocation ?? DBNull.Value);
                SqlDataReader rdrIDsRequested = cmdIDsRequested.ExecuteReader();
                // The combo box is cleared only after ExecuteReader succeeds, so a failed query
                // leaves the previous items in place.
                comboCertiRequests.Items.Clear();
                while (rdrIDsRequested.Read())
                {
                    comboCertiRequests.Items.Add(rdrIDsRequested.GetValue(0).ToString());
                }
                // The reader is closed so the shared connection is free for the next command,
                // since a connection allows one open reader unless multiple active result sets are
                // enabled.
                rdrIDsRequested.Close();
            }
            catch (Exception ex)
            {
                myMsgBoxWarning.ShowD(ex.Message);
            }
        }

        private void btnViewForm_Click(object sender, RoutedEventArgs e)
        {
            // Only a non-empty selection opens the form, and the text is parsed as the integer sid
            // that the view window takes.
            if (comboCertiRequests.Text != "")
            {
                windowViewFormHost windowViewForm = new windowViewFormHost(Convert.ToInt32(comboCertiRequests.Text));
                // ShowDialog blocks this window until the form window is closed.
                windowViewForm.ShowDialog();
            }
        }

        private void btnApprove_Click(object sender, RoutedEventArgs e)
        {
            if (comboCertiRequests.Text != "")
            {
                MessageBoxResult msgResult;
                msgResult = MessageBox.Show("Are you sure to Approve?", "Approve?", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (msgResult == MessageBoxResult.Yes)
                {
                    try
                    {
                        if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed) garvozaConnection.garvozaConnecRemote.Open();
                        // The centre condition limits the update to rows of the user's own centre.
                        SqlCommand cmdDenyCerti = new SqlCommand("update dcstudents set  certiStatus='Approved' where sid=@sid and centre=@centre", garvozaConnection.garvozaConnecRemote);
                        cmdDenyCerti.Parameters.AddWithValue("@sid", comboCertiRequests.Text);
                        cmdDenyCerti.Parameters.AddWithValue("@centre", (object)MainWindow.userLocation ?? DBNull.Value);
                        cmdDenyCerti.ExecuteNonQuery();
                        MessageBox.Show("Successfully Approved");
                    }
                    catch (Exception ex)
                    {
                        myMsgBoxWarning.ShowD(ex.Message);
                    }
                    // The list is reloaded whether or not the update succeeded, so an approved sid
                    // disappears from the combo box.
                    getRequestIDs();
                }
            }
        }

        private void btnDeny_Click(object sender, RoutedEventArgs e)
        {
            if (comboCertiRequests.Text != "")
            {
                MessageBoxResult msgResult;
                msgResult = MessageBox.Show("Are you sure to deny this requests?", "Deny?", MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (msgResult == MessageBoxResult.Yes)
                {
                    try
                    {
                        if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed) garvozaConnection.garvozaConnecRemote.Open();
                        // A deny writes an empty string instead of a separate status, so the row
                        // leaves the 'Requested' list just as an approved one does.
                        SqlCommand cmdDenyCerti = new SqlCommand("update dcstudents set  certiStatus='' where sid=@sid and centre=@centre", garvozaConnection.garvozaConnecRemote);
                        cmdDenyCerti.Parameters.AddWithValue("@sid", comboCertiRequests.Text);
                        cmdDenyCerti.Parameters.AddWithValue("@centre", (object)MainWindow.userLocation ?? DBNull.Value);
                        cmdDenyCerti.ExecuteNonQuery();
                        MessageBox.Show("Successfully Denied");
                    }
                    catch (Exception ex)
                    {
                        myMsgBoxWarning.ShowD(ex.Message);
                    }
                    // The refresh runs after the catch, so the list is reloaded even when the
                    // update threw.
                    getRequestIDs();
                }
            }
        }
    }
}
