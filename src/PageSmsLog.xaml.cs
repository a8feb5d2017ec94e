/*
 * Shows the SMS log rows for the signed-in location between two picked dates, with counters for
 * the view, all time, the current month and today. Page_Loaded sets both pickers to the server's
 * date and calls getLogs, which fills the grid and then calls getInfo for the counters. The
 * calendar handlers and both delete buttons call getLogs again, so the grid and counters stay in
 * step. All queries share the garvozaConnecRemote connection, opening it when closed and leaving
 * it open.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for PageSmsLog.xaml
    /// </summary>
    public partial class PageSmsLog : Page
    {
        /// <summary>
        /// Id of the selected log row, or -1 when nothing usable is selected; btnDelete_Click
        /// refuses to delete while it is -1.
        /// </summary>
        int logID = -1;
        public PageSmsLog()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Both pickers start on the server's date rather than the local clock, so the first
            // view holds only that day's logs.
            dateTimePickerFrom.Text = smartSMS.MainWindow.ServerDateTime.ToShortDateString();
            dateTimePickerTo.Text = smartSMS.MainWindow.ServerDateTime.ToShortDateString();
            getLogs();
            dataGridView.RowBackground = Theme.AccentColor;
        }
        private void getLogs()
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                // Picker text is parsed back to a DateTime and written as month-day-year without
                // zero padding, then joined into the query text, while the location is bound as a
                // parameter with null sent as an empty string.
                DateTime fromDate = Convert.ToDateTime(dateTimePickerFrom.Text);
                string fDate = fromDate.Month + "-" + fromDate.Day + "-" + fromDate.Year;
                DateTime ToDate = Convert.ToDateTime(dateTimePickerTo.Text); string tDate = ToDate.Month + "-" + ToDate.Day + "-" + ToDate.Year;
                System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter("select * from sentsmslog where smsDate>='" + fDate + "' and smsDate<='" + tDate + "' and slocation=@slocation", garvozaConnection.garvozaConnecRemote);
                da.SelectCommand.Parameters.AddWithValue("@slocation", smartSMS.MainWindow.userLocation ?? "");
                System.Data.DataSet ds = new System.Data.DataSet();
                da.Fill(ds, "sentsmslog");
                // getInfo runs only after this binding, so its "This View" count reads the newly
                // loaded items.
                dataGridView.ItemsSource = ds.Tables[0].AsDataView();
                getInfo();

            }
            catch (Exception ex)
            {
                // Any failure, from opening the connection to parsing a picker's text, shows its
                // message and leaves the grid with its previous rows.
                MessageBox.Show(ex.Message);
            }
        }
        private void getInfo()
        {
            lblThisViewNumber.Content = "This View: " + (dataGridView.Items.Count - 1);
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                // One command serves all three counts: only CommandText changes between runs, and
                // the @slocation parameter added once stays bound for each.
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("select count(smsid) from sentsmslog where slocation=@slocation", garvozaConnection.garvozaConnecRemote);
                cmd.Parameters.AddWithValue("@slocation", smartSMS.MainWindow.userLocation ?? "");
                System.Data.SqlClient.SqlDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                    lblOverallNmber.Content = "Total: " + reader.GetValue(0).ToString();
                // Each reader is closed before the next ExecuteReader because a SqlConnection
                // allows only one open reader at a time unless multiple active result sets are
                // enabled.
                reader.Close();
                // Built from the server date as month, "-01-", year, so the count covers rows from
                // the first of the server's current month onward.
                string startMonth = smartSMS.MainWindow.ServerDateTime.Month + "-01-" + smartSMS.MainWindow.ServerDateTime.Year;
                cmd.CommandText = "select count(smsid) from sentsmslog where slocation=@slocation and smsDate>='" + startMonth + "'";
                reader = cmd.ExecuteReader();
                if (reader.Read())
                    lblThisMonthNumber.Content = "This Month: " + reader.GetValue(0).ToString();
                reader.Close();
                string thisDay = smartSMS.MainWindow.ServerDateTime.Month + "-" + smartSMS.MainWindow.ServerDateTime.Day + "-" + smartSMS.MainWindow.ServerDateTime.Year;
                cmd.CommandText = "select count(smsid) from sentsmslog where slocation=@slocation and smsDate='" + thisDay + "'";
                reader = cmd.ExecuteReader();
                if (reader.Read())
                    lblTodayNumber.Content = "Today: " + reader.GetValue(0).ToString();
                reader.Close();

            }
            catch (Exception ex)
            {
                // A failed count leaves that label and the ones after it with their earlier text,
                // while labels filled before it keep their new values.
                MessageBox.Show(ex.Message);
            }
        }

        private void dataGridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // With no selection, or no column on the current cell, a line here throws and the
                // catch resets logID to -1.
                System.Data.DataRowView rowSelected = (System.Data.DataRowView)dataGridView.SelectedItem;
                int cell = dataGridView.CurrentCell.Column.DisplayIndex;
                // The first column of the selected row is taken as the log id that the delete
                // compares with smsid.
                logID = Convert.ToInt32(rowSelected.Row.ItemArray[0].ToString());
            }
            catch (Exception) { logID = -1; }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (logID != -1)
            {
                MessageBoxResult dr = MessageBox.Show("Are you sure want to delete this record?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
                if (dr == MessageBoxResult.Yes)
                {
                    try
                    {
                        if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed) garvozaConnection.garvozaConnecRemote.Open();
                        // After the delete, getLogs reloads the grid and all counters; a failure
                        // is shown only as a generic warning, without the exception text.
                        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("delete from sentsmslog where smsid=" + logID, garvozaConnection.garvozaConnecRemote);
                        cmd.ExecuteNonQuery();
                        MessageBox.Show("Successfully Deleted");
                        getLogs();
                    }
                    catch (Exception)
                    {
                        myMsgBoxWarning.ShowD("Something went wrong");
                    }
                }
            }
            else myMsgBoxWarning.ShowD("No record is selected");
        }

        /// <summary>
        /// Closing either calendar reloads using both pickers' current text, so changing one bound
        /// keeps the other.
        /// </summary>
        private void dateTimePickerFrom_CalendarClosed(object sender, RoutedEventArgs e)
        {
            getLogs();
        }

        private void dateTimePickerTo_CalendarClosed(object sender, RoutedEventArgs e)
        {
            getLogs();
        }

        private void btnDeleteAll_Click(object sender, RoutedEventArgs e)
        {
            // This confirmation defaults to No, and the delete ignores the date range: every log
            // row for the current location is removed.
            MessageBoxResult dr = MessageBox.Show("Are you sure want to delete all SMS logs from Cloud", "Clean?", MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No);
            if (dr == MessageBoxResult.Yes)
            {
                try
                {
                    if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed) garvozaConnection.garvozaConnecRemote.Open();
                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("delete from sentsmslog where slocation=@slocation", garvozaConnection.garvozaConnecRemote);
                    cmd.Parameters.AddWithValue("@slocation", smartSMS.MainWindow.userLocation ?? "");
                    cmd.ExecuteNonQuery();
                    MessageBox.Show("Successfully Deleted");
                    getLogs();
                }
                catch (Exception)
                {
                    myMsgBoxWarning.ShowD("Something went wrong");
                }
            }
        }
    }
}
