/*
 * Shows the enquiries stored in enqTable for the signed-in user's location in a data grid, with
 * summary counts, filters and actions on the selected row. Page_Loaded fills the grid through
 * getEnquiries, the counts through getEnqData and the course and address filter lists through
 * getFilters. The status buttons only record a choice in lastStatus, and the grid is queried again
 * when the filters are applied, a search is run or the filters are reset. Selecting a row fills
 * eid, eName and eCont, which the action handlers read, with an eid of -1 meaning no row is
 * selected. Most actions check userRights first, then either open a modal window or host a page in
 * frmeEnqUpdate while other tabs are hidden or disabled.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Data;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for pageViewEnqries.xaml
    /// </summary>
    public partial class pageViewEnqries : Page
    {
        /// <summary>
        /// Status filter key read by getEnquiries. It holds "ALL", "ACTIVE", "CONVERTED", "DENIED",
        /// "FollowUpPending" or "TodayFollowUpPending". It starts as "FollowUpPending" to match the
        /// button highlighted in Page_Loaded.
        /// </summary>
        string lastStatus="FollowUpPending";
        /// <summary>
        /// Id of the selected enquiry. Every action handler treats -1 as "nothing selected", and
        /// several handlers set it back to -1 after they act, so the user has to select the row
        /// again.
        /// </summary>
        int eid=-1;
        /// <summary>
        /// Name and contact of the selected row, taken from the grid row in
        /// dataGridView_SelectionChanged and passed to the status, follow-up and SMS windows.
        /// </summary>
        string eName="",eCont="";
        /// <summary>
        /// Holds the eid values in the order the rows were filled. It is needed because
        /// getEnquiries removes the eid column before the table is bound to the grid.
        /// </summary>
        int[] allEidArray;
        /// <summary>
        /// Replaced with a new DataSet on each getEnquiries call. The grid's rows and the
        /// SMS-to-all list both come from its first table.
        /// </summary>
        DataSet eSet = new DataSet();
        /// <summary>
        /// Set by btnUpdateEnq_Click and used by btnSaveUpdate_Click to save the hosted update
        /// page.
        /// </summary>
        pageUpdateEnquiery updateObj;

        public pageViewEnqries()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            dataGridView.RowBackground = (Brush)Theme.AccentColor;
            // getEnquiries runs before getFilters fills the combo boxes, so both have
            // SelectedIndex -1 here and the first view is filtered by location and lastStatus
            // alone.
            getEnquiries();         
            getEnqData();
            getFilters();
            setStatusFilterColor("FollowUpPending");
        }

        /// <summary>
        /// Fills the two filter combo boxes. Courses come only from active enquiries and are split
        /// on commas, because ecourse can hold several courses. For example, rows "BCA,MCA" and
        /// "MCA" build "BCA,MCA,MCA," and add only BCA and MCA; the trailing empty piece is
        /// skipped.
        /// </summary>
        private void getFilters()
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                // One command is reused for both queries, so the @location parameter added once
                // applies to each of them.
                SqlCommand cmd = new SqlCommand("", garvozaConnection.garvozaConnecRemote);
                cmd.Parameters.AddWithValue("@location", "" + MainWindow.userLocation);
                cmd.CommandText = "select distinct eCourse from enqTable where eStatus='ACTIVE' and eLocation=@location";
                SqlDataReader rdr = cmd.ExecuteReader();//Execute Reader
                string tempCourses = "";
                while (rdr.Read())
                    tempCourses = tempCourses + rdr.GetValue(0) + ",";
                rdr.Close();//Closing Reader
                string[] spliter = tempCourses.Split(',');
                for (int ii = 0; ii < spliter.Length; ii++)
                    if (!comboFilterCourse.Items.Contains(spliter[ii]) && spliter[ii] != "")
                        comboFilterCourse.Items.Add(spliter[ii]);
                // Unlike the course list, addresses are not limited to active enquiries and are
                // not split. Each distinct eAddress value becomes one item.
                cmd.CommandText = "select distinct eAddress from enqTable where elocation=@location";
                rdr = cmd.ExecuteReader();//Execute Reader
                while (rdr.Read())
                    comboFilterAddress.Items.Add(rdr.GetValue(0).ToString());
                rdr.Close();//Closing Reader
            }
            catch (Exception ex)
            {
                myMsgBoxWarning.ShowD(ex.Message);
            }
        }

        private void getEnqData()
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                SqlCommand cmd = new SqlCommand("", garvozaConnection.garvozaConnecRemote);
                cmd.Parameters.AddWithValue("@location", "" + MainWindow.userLocation);
                cmd.CommandText = "select count(eid) from enqTable where eLocation=@location";
                SqlDataReader rdr = cmd.ExecuteReader();
                if (rdr.Read())
                    lblTotalEnq.Content = "Total :" + rdr.GetValue(0).ToString();
                rdr.Close();
                cmd.CommandText = "select count(eid) from enqTable where estatus='ACTIVE' and eLocation=@location";
                rdr = cmd.ExecuteReader();
                if (rdr.Read())
                    lblActiveEnq.Content = "Active :" + rdr.GetValue(0).ToString();
                rdr.Close();
                cmd.CommandText = "select count(eid) from enqTable where estatus='CONVERTED' and eLocation=@location";
                rdr = cmd.ExecuteReader();
                if (rdr.Read())
                    lblConvertedEnq.Content = "Converted :" + rdr.GetValue(0).ToString();
                rdr.Close();
                cmd.CommandText = "select count(eid) from enqTable where estatus='DENIED' and eLocation=@location";
                rdr = cmd.ExecuteReader();
                if (rdr.Read())
                    lblDeniedEnq.Content = "Denied :" + rdr.GetValue(0).ToString();
                rdr.Close();

                // Builds the first day of the month from the server clock in month-01-year order,
                // with the month as an unpadded number, and compares eDate against it.
                string s = MainWindow.ServerDateTime.Month + "-01-" + MainWindow.ServerDateTime.Year;
                cmd.CommandText = "select count(eid) from enqTable where edate>='" + s + "' and eLocation=@location";
                rdr = cmd.ExecuteReader();
                if (rdr.Read())
                    lblThisMonthTotalEnq.Content = "Total :" + rdr.GetValue(0).ToString();
                rdr.Close();
                cmd.CommandText = "select count(eid) from enqTable where estatus='ACTIVE' and edate>='" + s + "' and eLocation=@location";
                rdr = cmd.ExecuteReader();
                if (rdr.Read())
                    lblThisMonthActiveEnq.Content = "Active :" + rdr.GetValue(0).ToString();
                rdr.Close();
                cmd.CommandText = "select count(eid) from enqTable where estatus='CONVERTED' and edate>='" + s + "' and eLocation=@location";
                rdr = cmd.ExecuteReader();
                if (rdr.Read())
                    lblThisMonthConvertedEnq.Content = "Converted :" + rdr.GetValue(0).ToString();
                rdr.Close();
                cmd.CommandText = "select count(eid) from enqTable where estatus='DENIED' and edate>='" + s + "' and eLocation=@location";
                rdr = cmd.ExecuteReader();
                if (rdr.Read())
                    lblThisMonthDeniedEnq.Content = "Denied :" + rdr.GetValue(0).ToString();
                rdr.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void tabFollowups_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MessageBox.Show("saf");
        }

        /// <summary>
        /// The status window is modal, so the counts and grid refresh only after it closes.
        /// </summary>
        private void btnStatusUpdate_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Change Enq Status"))
            {
                // Needs a selected row from dataGridView_SelectionChanged.
                if (eid != -1)
                {
                    enqStatusChangeWindow enqStatusChangeWindowObj = new enqStatusChangeWindow(eid, eName);
                    enqStatusChangeWindowObj.ShowDialog();

                    getEnqData();
                    getEnquiries();

                    // Clears the selection id so the next action needs a fresh selection from the
                    // refreshed grid.
                    eid = -1;
                }
                else
                    myMsgBoxWarning.ShowD("No Record is selected");
            }
            else
                myMsgBoxWarning.ShowD("You are not authorised to use this option");
        }

        /// <summary>
        /// Copies the selected row's id, name and contact into the shared fields. If any lookup
        /// here throws, for instance when the selection is cleared, the catch resets all three
        /// fields to their "nothing selected" values.
        /// </summary>
        private void dataGridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                System.Data.DataRowView dataRow = (System.Data.DataRowView)dataGridView.SelectedItem;
                int s = dataGridView.CurrentCell.Column.DisplayIndex;
                // The row's place in eSet, which sorting the grid does not change, indexes
                // allEidArray.
                eid = allEidArray[dataRow.Row.Table.Rows.IndexOf(dataRow.Row)];
                // The eid column was removed in getEnquiries, so column 0 is ename and column 2 is
                // econt.
                eName = dataRow.Row.ItemArray[0].ToString();
                eCont = dataRow.Row.ItemArray[2].ToString();
            }
            catch (Exception)
            {
                eid = -1;
                eName = "";
                eCont = "";
            }
        }

        /// <summary>
        /// The confirmation defaults to No. Only Yes deletes the row, then the counts and grid
        /// refresh and the selection is cleared.
        /// </summary>
        private void btnDeleteEnq_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Delete Enq"))
            {
                if (eid != -1)
                {
                    MessageBoxResult res = MessageBoxResult.None;
                    res = MessageBox.Show("Are you sure want to delete enquiery of \"" + eName + "\"", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                    if (res == MessageBoxResult.Yes)
                    {
                        try
                        {
                            if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                                garvozaConnection.garvozaConnecRemote.Open();

                            SqlCommand cmd = new SqlCommand("delete from enqTable where eid=" + eid, garvozaConnection.garvozaConnecRemote);
                            cmd.ExecuteNonQuery();
                            MessageBox.Show("Successfully Deleted");
                            getEnqData();
                            getEnquiries();
                            eid = -1;
                            eName = "";
                        }
                        catch (Exception ex)
                        {
                            myMsgBoxWarning.ShowD(ex.Message);
                        }
                    }
                }
                else
                    myMsgBoxWarning.ShowD("No Enquiery is selected");
            }
            else
                myMsgBoxWarning.ShowD("You are not authorised to use this option");
        }

        /// <summary>
        /// Builds the grid query step by step, starting from the location condition and appending
        /// one "and" clause for each active filter. It then fills eSet, saves the eid values in
        /// allEidArray, drops the eid column and binds the table to the grid.
        /// </summary>
        private void getEnquiries()
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                string query = "select eid,ename,eaddress,econt,ecourse,edate,nextfollowdate,estatus,enteryby from enqTable where  elocation=@location";
                if (comboFilterCourse.SelectedIndex != -1)
                    query = query + " and (ecourse like @course or ecourse like @course + ',%'  or ecourse like '%,' + @course + ',%' or ecourse like '%,' + @course )";
                if (comboFilterAddress.SelectedIndex != -1)
                    query = query + " and eAddress=@address";
                // When the text contains any word or character listed in sqlInjectCheckFunc, the
                // name condition is left out and the search is not narrowed by name. The contact
                // search below works the same way.
                if (txtSearchByName.Text != "")
                    if (sqlInjectCheckFunc(txtSearchByName.Text))
                        query = query + " and ename like '%' + @name + '%'";
                if (txtSearchByCont.Text != "")
                    if (sqlInjectCheckFunc(txtSearchByCont.Text))
                        query = query + " and econt like '%' + @cont + '%'";
                // Plain statuses compare eStatus directly. "ALL" adds no status clause, and the
                // two follow-up keys are handled below.
                if (lastStatus != "ALL" && lastStatus != "FollowUpPending" && lastStatus != "TodayFollowUpPending")
                    query = query + " and eStatus='" + lastStatus + "'";
                if (lastStatus == "FollowUpPending")
                {
                    // Today's date from the server clock in month-day-year order, unpadded.
                    string s = MainWindow.ServerDateTime.Month + "-" + MainWindow.ServerDateTime.Day + "-" + MainWindow.ServerDateTime.Year;
                    // Pending follow-ups are active enquiries whose next follow date is today or
                    // earlier, so overdue ones are included. The "today" variant below matches
                    // only today.
                    query = query + " and eStatus='ACTIVE' and nextFollowDate<='" + s + "'";
                }
                if (lastStatus == "TodayFollowUpPending")
                {
                    string s = MainWindow.ServerDateTime.Month + "-" + MainWindow.ServerDateTime.Day + "-" + MainWindow.ServerDateTime.Year;
                    query = query + " and eStatus='ACTIVE' and nextFollowDate='" + s + "'";
                }
                // Each picker's text is parsed into a date. An empty picker adds no bound, and
                // both bounds are inclusive.
                if (dateTimePickerFrom.Text != "")
                {
                    DateTime dd = Convert.ToDateTime(dateTimePickerFrom.Text);
                    string s = dd.Month + "-" + dd.Day + "-" + dd.Year;
                    query = query + " and eDate >='" + s + "'";
                }
                if (dateTimePickerTo.Text != "")
                {
                    DateTime dd = Convert.ToDateTime(dateTimePickerTo.Text);
                    string s = dd.Month + "-" + dd.Day + "-" + dd.Year;
                    query = query + " and eDate <='" + s + "'";
                }
                SqlDataAdapter dAdapter = new SqlDataAdapter(query, garvozaConnection.garvozaConnecRemote);
                // All five parameters are added on every call, even when the built query does not
                // use some of them, so the parameter list does not depend on which filters were
                // appended.
                dAdapter.SelectCommand.Parameters.AddWithValue("@location", "" + MainWindow.userLocation);
                dAdapter.SelectCommand.Parameters.AddWithValue("@course", "" + comboFilterCourse.Text);
                dAdapter.SelectCommand.Parameters.AddWithValue("@address", "" + comboFilterAddress.Text);
                dAdapter.SelectCommand.Parameters.AddWithValue("@name", "" + txtSearchByName.Text);
                dAdapter.SelectCommand.Parameters.AddWithValue("@cont", "" + txtSearchByCont.Text);
                // A new DataSet gives each query a fresh table. The row-index lookup in
                // dataGridView_SelectionChanged depends on this table matching allEidArray.
                eSet = new DataSet();
                dAdapter.Fill(eSet, "enqTable");
                // Sized one larger than the row count, so the last slot keeps its default value of
                // zero.
                allEidArray = new int[eSet.Tables[0].Rows.Count+1];
                for (int i = 0; i < eSet.Tables[0].Rows.Count; i++)
                {
                    allEidArray[i] = Convert.ToInt32(eSet.Tables[0].Rows[i][0].ToString());
                }
                // Runs after the ids are copied. It removes the eid column so the grid does not
                // show it, and the remaining columns move left by one.
                eSet.Tables[0].Columns.RemoveAt(0); 
                dataGridView.ItemsSource = eSet.Tables[0].AsDataView();
                lblThisViewTotalEnq.Content = "Total: " + (dataGridView.Items.Count - 1);
            }
            catch (Exception ex)
            {
                myMsgBoxWarning.ShowD(ex.Message);
            }
        }

        private void btnApplyFilter_Click(object sender, RoutedEventArgs e)
        {
            getEnquiries();
        }
        
        /// <summary>
        /// Upper-cases the text and returns false if any listed keyword or a comma appears anywhere
        /// in it, matching parts of words too. For example, "Dropti" becomes "DROPTI", which
        /// contains "DROP", so the result is false.
        /// </summary>
        private bool sqlInjectCheckFunc(string txt)
        {
            string[] strList = { "INSERT", "UPDATE", "SELECT", "DELETE", "DROP", "ALTER", "," };
            txt = txt.ToUpper();
            for (int i = 0; i < strList.Length; i++)
            {
                if (txt.Contains(strList[i]))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Clears all six status buttons, then highlights the one matching the key. A key not in
        /// the list leaves none highlighted.
        /// </summary>
        private void setStatusFilterColor(string a)
        {
            btnAll.Background = null;
            btnActive.Background = null;
            btnConverted.Background = null;
            btnDenied.Background = null;
            btnFollowUpPending.Background = null;
            btnTodayFollowUpPending.Background = null;
            if(a=="ALL")
                btnAll.Background=(Brush)Theme.AccentColor;
            if (a == "ACTIVE")
                btnActive.Background = (Brush)Theme.AccentColor;
            if (a == "CONVERTED")
                btnConverted.Background = (Brush)Theme.AccentColor;
            if (a == "DENIED")
                btnDenied.Background = (Brush)Theme.AccentColor;
            if (a == "FollowUpPending")
                btnFollowUpPending.Background = (Brush)Theme.AccentColor;
            if (a == "TodayFollowUpPending")
                btnTodayFollowUpPending.Background = (Brush)Theme.AccentColor;
        }

        /// <summary>
        /// Status buttons do not query again. The new status takes effect on the next getEnquiries
        /// call, from Apply, Search, Reset or a refresh after an action.
        /// </summary>
        private void btnAll_Click(object sender, RoutedEventArgs e)
        {
            setStatusFilterColor("ALL");
            lastStatus = "ALL";
        }

        private void btnActive_Click(object sender, RoutedEventArgs e)
        {
            setStatusFilterColor("ACTIVE");
            lastStatus = "ACTIVE";
        }

        private void btnConverted_Click(object sender, RoutedEventArgs e)
        {
            setStatusFilterColor("CONVERTED");
            lastStatus = "CONVERTED";
        }

        private void btnDenied_Click(object sender, RoutedEventArgs e)
        {
            setStatusFilterColor("DENIED");
            lastStatus = "DENIED";
        }

        private void btnFollowUpPending_Click(object sender, RoutedEventArgs e)
        {
            setStatusFilterColor("FollowUpPending");
            lastStatus = "FollowUpPending";
        }

        private void btnTodayFollowUpPending_Click(object sender, RoutedEventArgs e)
        {
            setStatusFilterColor("TodayFollowUpPending");
            lastStatus = "TodayFollowUpPending";
        }

        /// <summary>
        /// Unlike the status buttons, reset queries again at once, with the default
        /// "FollowUpPending" status and every other filter cleared.
        /// </summary>
        private void btnResetFilter_Click(object sender, RoutedEventArgs e)
        {
            txtSearchByName.Text = "";
            txtSearchByCont.Text = "";
            comboFilterAddress.SelectedIndex = -1;
            comboFilterCourse.SelectedIndex = -1;
            setStatusFilterColor("FollowUpPending");
            lastStatus = "FollowUpPending";
            dateTimePickerFrom.Text = "";
            dateTimePickerTo.Text = "";
            getEnquiries();
        }

        /// <summary>
        /// Hosts the update page in frmeEnqUpdate and hides the other tabs. They come back only
        /// through btnSaveUpdate_Click or btnDiscardUpdate_Click, which both call showTAbs.
        /// </summary>
        private void btnUpdateEnq_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Update Enq"))
            {
                if (eid != -1)
                {
                    updateObj = new pageUpdateEnquiery(eid);
                    frmeEnqUpdate.Content = updateObj;
                    frmeEnqUpdate.Visibility = Visibility.Visible;
                    hideTAbsButUpdate();
                    SaveDiscardGroup.Visibility = Visibility.Visible;
                }
                else
                    myMsgBoxWarning.ShowD("No record is selected");
            }
            else
                myMsgBoxWarning.ShowD("You are not authorised to use this option");
        }

        /// <summary>
        /// Leaves only the update controls usable while an enquiry is being edited. showTAbs
        /// reverses it.
        /// </summary>
        private void hideTAbsButUpdate()
        {
            tabFilters.Visibility = Visibility.Hidden;
            tabOptions.Visibility = Visibility.Hidden;
            tabSMS.Visibility = Visibility.Hidden;
            makeAdmissionGroup.IsEnabled = false;
            updateEnqGroup.IsEnabled = false;
        }

        /// <summary>
        /// Besides undoing hideTAbsButUpdate, it hides the save/discard group and disables
        /// btnBackMakeAdmission, which stays off until disableAllforMakeAdmission turns it on.
        /// </summary>
        private void showTAbs()
        {
            tabFilters.Visibility = Visibility.Visible;
            tabOptions.Visibility = Visibility.Visible;
            updateEnqGroup.IsEnabled = true;
            SaveDiscardGroup.Visibility = Visibility.Hidden;
            makeAdmissionGroup.IsEnabled = true;
            btnBackMakeAdmission.IsEnabled = false;
            tabSMS.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Nothing was saved, so the grid is not refreshed. Only the frame and tabs are restored
        /// and the selection is cleared.
        /// </summary>
        private void btnDiscardUpdate_Click(object sender, RoutedEventArgs e)
        {
            frmeEnqUpdate.Content = null;
            frmeEnqUpdate.Visibility = Visibility.Hidden;
            eid = -1;
            showTAbs();
        }

        /// <summary>
        /// saveUpdate reports success as a bool. When it returns false the hosted page stays open.
        /// On success only the grid refreshes, not the counts.
        /// </summary>
        private void btnSaveUpdate_Click(object sender, RoutedEventArgs e)
        {
            if (updateObj.saveUpdate())
            {
                frmeEnqUpdate.Content = null;
                updateObj = null;
                frmeEnqUpdate.Visibility = Visibility.Hidden;
                getEnquiries();
                showTAbs();
            }
        }

        /// <summary>
        /// This form view has no rights check and needs only a selected row. btnBack_Click closes
        /// it.
        /// </summary>
        private void btnViewEnqForm_Click(object sender, RoutedEventArgs e)
        {
            if (eid != -1)
            {
                pageEnqForm s = new pageEnqForm (eid);
                frmeEnqUpdate.Content = s;
                frmeEnqUpdate.Visibility = Visibility.Visible;
                disableForViewEnqForm();
            }
            else
                myMsgBoxWarning.ShowD("No record is selected");
        }

        /// <summary>
        /// Clears the frame and undoes disableForViewEnqForm.
        /// </summary>
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            frmeEnqUpdate.Content = null;
            frmeEnqUpdate.Visibility = Visibility.Hidden;
            enableAllForViewEnqForm();
        }

        /// <summary>
        /// Hides the info groups and enables only the back group while the enquiry form is shown in
        /// the frame.
        /// </summary>
        private void disableForViewEnqForm()
        {
            tabFilters.IsEnabled = false;
            tabUpdate.IsEnabled = false;
            OptionsInfoGroup.Visibility = Visibility.Hidden;
            OptionsInfoThisViewGroup.Visibility = Visibility.Hidden;
            OptionsInfoThisMonthGroup.Visibility = Visibility.Hidden;
            OptionsViewGroup.IsEnabled = false;
            OptionsBackGroup.IsEnabled = true;
        }

        private void enableAllForViewEnqForm()
        {
            tabFilters.IsEnabled = true;
            tabUpdate.IsEnabled = true;
            OptionsInfoGroup.Visibility = Visibility.Visible;
            OptionsInfoThisViewGroup.Visibility = Visibility.Visible;
            OptionsInfoThisMonthGroup.Visibility = Visibility.Visible;
            OptionsViewGroup.IsEnabled = true;
            OptionsBackGroup.IsEnabled = false;
        }

        /// <summary>
        /// The follow-up window is modal, and the grid is not refreshed after it closes.
        /// </summary>
        private void btnFollowEnq_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Enq FollowUp"))
            {
                if (eid != -1)
                {
                    windowEnqFollowup window = new windowEnqFollowup(eid, eName);
                    window.ShowDialog();
                }
                else
                    myMsgBoxWarning.ShowD("No record is selected");
            }
            else
                myMsgBoxWarning.ShowD("You are not authorised to use this option");
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            getEnquiries();
            txtSearchByName.Focus();
        }

        /// <summary>
        /// Sends to the contact stored from the last selection.
        /// </summary>
        private void btnSendSMS_Click(object sender, RoutedEventArgs e)
        {
            if (eid != -1)
            {
                smsSingleWindow s = new smsSingleWindow(eName, eCont);
                s.ShowDialog();
            }
            else
                myMsgBoxWarning.ShowD("No record is selected");
        }

        /// <summary>
        /// Reads from eSet rather than the grid, so the list follows the last query's rows in fill
        /// order, whatever sorting the grid shows.
        /// </summary>
        private void btnSendSMSAll_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridView.Items.Count > 0)
            {
                string[] eConts = new string[eSet.Tables[0].Rows.Count];
                string[] eid = new string[eSet.Tables[0].Rows.Count];
                for (int i = 0; i < eSet.Tables[0].Rows.Count; i++)
                {
                    eConts[i] = eSet.Tables[0].Rows[i][2].ToString();
                    eid[i] = eSet.Tables[0].Rows[i][0].ToString();
                }
                sendSMSList sendSMSObj = new sendSMSList( eConts, eid, "","View Enquiries");
                sendSMSObj.ShowDialog();
            }
            else
                MessageBox.Show("No record is present to send sms");
        }

        /// <summary>
        /// The local variable here is separate from the updateObj field, which stays unchanged. The
        /// hosted admission page is closed only through btnBackMakeAdmission_Click.
        /// </summary>
        private void btnMakeAdmision_Click(object sender, RoutedEventArgs e)
        {
            if (eid != -1)
            {
                PageNewAdd updateObj = new PageNewAdd(eid);
                frmeEnqUpdate.Content = updateObj;
                frmeEnqUpdate.Visibility = Visibility.Visible;
                disableAllforMakeAdmission();
            }
            else
                myMsgBoxWarning.ShowD("No record is selected");

        }

        /// <summary>
        /// Locks the other tabs and the update group while the admission page is hosted.
        /// btnBackMakeAdmission becomes the only way back.
        /// </summary>
        private void disableAllforMakeAdmission()
        {
            tabFilters.IsEnabled = false;
            tabOptions.IsEnabled = false;
            tabSMS.IsEnabled = false;
            updateEnqGroup.IsEnabled = false;
            btnBackMakeAdmission.IsEnabled = true;
            btnMakeAdmision.IsEnabled = false;
        }

        /// <summary>
        /// Undoes disableAllforMakeAdmission, clears the frame and refreshes the counts and grid so
        /// they reflect whatever the hosted page saved.
        /// </summary>
        private void btnBackMakeAdmission_Click(object sender, RoutedEventArgs e)
        {
            tabFilters.IsEnabled = true;
            tabOptions.IsEnabled = true;
            tabSMS.IsEnabled = true;
            updateEnqGroup.IsEnabled = true;
            btnBackMakeAdmission.IsEnabled = false;
            btnMakeAdmision.IsEnabled = true;
            frmeEnqUpdate.Content = null;
            frmeEnqUpdate.Visibility = Visibility.Hidden;
            getEnqData();
            getEnquiries();
        }

        /// <summary>
        /// Finds the student record linked to the selected enquiry in dcstudents. Only the first
        /// row read is used, and a sid still at -1 means no admission was found.
        /// </summary>
        private void btnViewAddForm_Click(object sender, RoutedEventArgs e)
        {
            if (eid != -1)
            {
                try
                {
                    if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();
                    SqlCommand cmd = new SqlCommand("select sid from dcstudents where eid=" + eid, garvozaConnection.garvozaConnecRemote);
                    SqlDataReader rdr = cmd.ExecuteReader();
                    int sid = -1;
                    if (rdr.Read())
                    {
                        sid = Convert.ToInt32(rdr.GetValue(0).ToString());
                    }
                    rdr.Close();
                    if (sid != -1)
                    {
                        windowViewFormHost window = new windowViewFormHost(sid);
                        window.ShowDialog();
                    }
                    else
                        myMsgBoxWarning.ShowD("No admission found for this enquiry");
                }
                catch (Exception ex)
                {
                    myMsgBoxWarning.ShowD(ex.Message);
                }
            }
            else
                myMsgBoxWarning.ShowD("No record is selected");
        }
    }
}
