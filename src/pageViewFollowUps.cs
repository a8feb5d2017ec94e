/*
 * Lists the enquiry follow-ups of the user's location between two picked dates, with counts for
 * the current view, today, this month and all time. getFollows loads the rows through the shared
 * remote connection. It keeps follow-up and enquiry ids in arrays that run parallel to the table
 * rows and drops those columns before binding; getFollowInfo then fills the count labels.
 * Selecting a row sets fid, eid and ename, which the delete, view, follow-up, status and SMS
 * buttons read. The follow-up and status dialogs are modal, and after they close both loaders run
 * again.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for pageViewFollowUps.xaml
    /// </summary>
    public partial class pageViewFollowUps : System.Windows.Controls.Page
    {
     
        /// <summary>
        /// Selection state set by dataGridView_SelectionChanged; ids of -1 and an empty ename mean
        /// nothing is selected.
        /// </summary>
        int fid = -1;
        int eid = -1;
        string ename = "";
     
        /// <summary>
        /// Follow-up and enquiry ids of each loaded row, in table-row order.
        /// </summary>
        int[] allFIdArray;
        int[] allEidArray;
        
        public pageViewFollowUps()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Both dates start at the server's today, so the first list shows only today's
            // follow-ups.
            dateTimePickerFrom.Text = MainWindow.ServerDateTime.ToShortDateString();
            dateTimePickerTo.Text = MainWindow.ServerDateTime.ToShortDateString();
            dataGridView.RowBackground = Theme.AccentColor;
            // getFollows runs first because getFollowInfo counts the grid items that getFollows
            // binds.
            getFollows();
            getFollowInfo();
        }

        private void getFollowInfo()
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed) garvozaConnection.garvozaConnecRemote.Open();
               
                // Counts the grid items less one; unlike the other labels, this one follows the
                // picked range.
                lblThisViewFollowUps.Content = "This View FollowUps: " + (dataGridView.Items.Count - 1);
                DateTime dt = MainWindow.ServerDateTime;
                // Dates go to SQL as month-day-year text, so month 7 day 4 gives "7-4-" plus the
                // year. Today's count matches fdate to that exact value.
                string fdate = dt.Month + "-" + dt.Day + "-" + dt.Year;
                SqlCommand countTodayNocmd = new SqlCommand("select count(fid) from enqFollowUps where fLocation=@location and fdate='" + fdate + "'", garvozaConnection.garvozaConnecRemote);
                countTodayNocmd.Parameters.AddWithValue("@location", MainWindow.userLocation);
                SqlDataReader sdr = countTodayNocmd.ExecuteReader();
                if (sdr.Read()) lblTodayFollowups.Content = "Today's FollowUps: " + sdr.GetValue(0).ToString();
                sdr.Close();
                // First day of the current month, e.g. month 7 gives "7-01-" plus the year, up to
                // the first day of the next month.
                fdate = dt.Month + "-01-" + dt.Year;
                // Reusing the command keeps @location bound for all three counts. The upper bound
                // is strict, so a follow-up dated on the first of the next month is not counted.
                countTodayNocmd.CommandText = "select count(fid) from enqFollowups where fLocation=@location and fdate>='" + fdate + "' and fdate<@nextMonth";
                countTodayNocmd.Parameters.AddWithValue("@nextMonth", new DateTime(dt.Year, dt.Month, 1).AddMonths(1));
                sdr = countTodayNocmd.ExecuteReader();
                if (sdr.Read()) lblThisMonthFollowUps.Content = "This Month FollowUps: " + sdr.GetValue(0).ToString();
                sdr.Close();
                // The total has no date condition, only the location.
                countTodayNocmd.CommandText = "select count(fid) from enqFollowups where fLocation=@location";
                sdr = countTodayNocmd.ExecuteReader();
                if (sdr.Read()) lblTotalFollowUps.Content = "Total  FollowUps: " + sdr.GetValue(0).ToString();
                sdr.Close();
            }
            catch (Exception ex)
            {
                myMsgBoxWarning.ShowD(ex.Message);
            }
        }
        private void getFollows()
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed) garvozaConnection.garvozaConnecRemote.Open();
                DateTime dt = Convert.ToDateTime(dateTimePickerFrom.Text);
                DateTime dt2 = Convert.ToDateTime(dateTimePickerTo.Text);
                string fdate = dt.Month + "-" + dt.Day + "-" + dt.Year;
                string fdate2 = dt2.Month + "-" + dt2.Day + "-" + dt2.Year;
                string queryToRName;
                    
                    // Name and course are looked up per row from enqTable by the follow-up's eid.
                    // fdate is compared with both picked dates as month-day-year text, and both
                    // ends of the range are inclusive.
                    queryToRName = "select fid,eid,(select ename from enqTable where eid=enqFollowups.eid) Name,"+
                         "(select ecourse from enqTable where eid=enqFollowups.eid) Course,fdate, fRemarks,followBy from enqFollowUps where flocation=@location" + 
                    " and fdate <='" + fdate2 + "' and fdate >='" + fdate + "'";
                SqlDataAdapter sda = new SqlDataAdapter(queryToRName, garvozaConnection.garvozaConnecRemote);
                sda.SelectCommand.Parameters.AddWithValue("@location", MainWindow.userLocation);
                System.Data.DataSet ds = new System.Data.DataSet();
                sda.Fill(ds, "enqFollowUps");

                allFIdArray = new int[ds.Tables[0].Rows.Count];
                allEidArray = new int[ds.Tables[0].Rows.Count];

                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    allFIdArray[i] = Convert.ToInt32(ds.Tables[0].Rows[i][0].ToString());
                    allEidArray[i] = Convert.ToInt32(ds.Tables[0].Rows[i][1].ToString());
                }
                // Drops fid and then eid, leaving Name, Course, fdate, fRemarks and followBy; Name
                // therefore sits at index 0 for the selection handler.
                ds.Tables[0].Columns.RemoveAt(0); ds.Tables[0].Columns.RemoveAt(0);
                dataGridView.ItemsSource = ds.Tables[0].AsDataView();
            }
            catch (Exception ex)
            {
                myMsgBoxWarning.ShowD(ex.Message);
            }

        }
        private void dataGridView_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                DataRowView dr = (DataRowView)dataGridView.SelectedItem;
                int number = dataGridView.CurrentCell.Column.DisplayIndex;
                ename = dr.Row.ItemArray[0].ToString();

                // The row's index within its table, which grid sorting does not change, picks the
                // ids from the parallel arrays.
                int row = dr.Row.Table.Rows.IndexOf(dr.Row);
                fid = allFIdArray[row];
                eid = allEidArray[row];
            }
            catch (Exception)
            {
                // Any failure, such as no selected row after a reload, returns all three fields to
                // their nothing-selected values.
                fid = -1;
                eid = -1;
                ename = "";
            }
        }

        private void btnDeleteFollowUp_Click(object sender, RoutedEventArgs e)
        {
            // Any one of the three rights is enough to delete.
            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Delete FollowUP"))
            {
                if (fid != -1)
                {
                    MessageBoxResult result = MessageBoxResult.None;
                    result = MessageBox.Show("Are you sure to Delete this Followup", "Delete?",MessageBoxButton.YesNo,MessageBoxImage.Warning, MessageBoxResult.No);
                    if (result == MessageBoxResult.Yes)
                    {
                        try
                        {
                            if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed) garvozaConnection.garvozaConnecRemote.Open();
                            // The delete is also limited to the user's location.
                            SqlCommand cm = new SqlCommand("delete from enqFollowUps where fid=" + fid + " and fLocation=@location", garvozaConnection.garvozaConnecRemote);
                            cm.Parameters.AddWithValue("@location", MainWindow.userLocation);
                            cm.ExecuteNonQuery();
                            MessageBox.Show("Successfully Deleted");
                            // Reloads the list so the id arrays match the rows again.
                            getFollows();
                        }
                        catch (Exception ex)
                        {
                            myMsgBoxWarning.ShowD(ex.Message);
                        }
                    }
                }
                else myMsgBoxWarning.ShowD("No record is selected");
            }
            else myMsgBoxWarning.ShowD("You are not authorised to use this option");
        }

        private void btnViewEnqForm_Click(object sender, RoutedEventArgs e)
        {
            if (eid != -1 && fid != -1)
            {
                // Opens the enquiry form in the frame and disables everything but Back until
                // btnBack_Click restores the controls.
                pageEnqForm wc = new pageEnqForm(eid);
                frameEnqFollow.Content = wc;
                frameEnqFollow.Visibility = Visibility.Visible;
                btnBack.IsEnabled = true;
                OptionsGroupDate.IsEnabled = false;
                OptionsInfoGroup.IsEnabled = false;
                btnDeleteFollowUp.IsEnabled = false;
                btnViewEnqForm.IsEnabled = false;
            }
            else myMsgBoxWarning.ShowD("No record is selected");
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            frameEnqFollow.Content = null;
            frameEnqFollow.Visibility = Visibility.Hidden;
            btnBack.IsEnabled = false;
            OptionsGroupDate.IsEnabled = true;
            OptionsInfoGroup.IsEnabled = true;
            btnDeleteFollowUp.IsEnabled = true;
            btnViewEnqForm.IsEnabled = true;
        }

        /// <summary>
        /// Picking either date reloads the list and then the counts, in that order.
        /// </summary>
        private void dateTimePickerFrom_CalendarClosed(object sender, RoutedEventArgs e)
        {
            getFollows();
            getFollowInfo();
        }

        private void dateTimePickerTo_CalendarClosed(object sender, RoutedEventArgs e)
        {
            getFollows();
            getFollowInfo();
        }

        private void btnAgainFollowUp_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Enq FollowUp"))
            {
                // ename is required too, because both dialogs receive it.
                if (eid != -1 && fid != -1 && ename != "")
                {
                    // ShowDialog blocks until the window closes, so the reload that follows sees
                    // whatever the window saved.
                    windowEnqFollowup wf = new windowEnqFollowup(eid, ename);
                    wf.ShowDialog();
                    getFollows();
                    getFollowInfo();
                }
                else myMsgBoxWarning.ShowD("No record is selected");
            }
            else myMsgBoxWarning.ShowD("You are not authorised to use this option");
        }

        private void btnChangeStatus_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Change Enq Status"))
            {
                if (eid != -1 && fid != -1 && ename != "")
                {
                    enqStatusChangeWindow wf = new enqStatusChangeWindow(eid, ename);
                    wf.ShowDialog();
                    getFollows();
                    getFollowInfo();
                }
                else myMsgBoxWarning.ShowD("No record is selected");
            }
            else myMsgBoxWarning.ShowD("You are not authorised to use this option");
        }

        private void btnSendSMS_Click(object sender, RoutedEventArgs e)
        {

            if (fid != -1 && eid != -1)
            {
                try
                {
                    if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed) garvozaConnection.garvozaConnecRemote.Open();
                    // Looks up the enquiry's contact number; if no row comes back, the SMS window
                    // opens with an empty number.
                    SqlCommand sgetNumber = new SqlCommand("select econt from enqTable where eid=" + eid, garvozaConnection.garvozaConnecRemote);
                    SqlDataReader sdrr = sgetNumber.ExecuteReader();
                    string countNumber = "";
                    if (sdrr.Read()) countNumber = sdrr.GetValue(0).ToString();
                    sdrr.Close();
                    smsSingleWindow sSingle = new smsSingleWindow(ename, countNumber);
                    sSingle.ShowDialog();
                }
                catch (Exception ex)
                {
                    myMsgBoxWarning.ShowD(ex.Message);
                }
            }
            else myMsgBoxWarning.ShowD("No record is selected");
        }
    }
}
