/*
 * Lists the signed-in centre's active students who still owe fees, with each one's pending amount
 * and page totals, and starts fee, status, form and SMS actions for them. getData fills stuDset
 * and binds it, filteringPendingFeeStudents computes the Pending column and removes students whose
 * deposits cover what they owe, and gettingTotalPendingAmount sums what is left; onload and
 * doThings run these in that order. Before the final binding, sid values are copied into
 * allSidArray by row position and the sid column is dropped. The fee and status dialogs end with
 * onload, which rebuilds everything from the database.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace smartSMS
{
    public partial class pagePendingFee : Page
    {
        public int totalPending = 0;
        public int totalPendingStudents = 0;
        /// <summary>
        /// Column order matters: filteringPendingFeeStudents reads doJoin, RegFee, fee, feemode and
        /// TotalDeposit by positions 4 to 8, and onload drops position 0. TotalDeposit is null for
        /// a student with no edatafee rows.
        /// </summary>
        string preQuery = "select sid,sname,svill,scourse,doJoin,addfee as RegFee,fee,feemode,(select sum(amount) from edatafee where stuid=dcstudents.sid) as TotalDeposit,department,scont,leaves from dcStudents";
        string postQuery = " centre=@centre";
        System.Data.DataSet stuDset = new System.Data.DataSet();
        /// <summary>
        /// An empty stuName together with stuID of -1 means no selection; the fee and status
        /// buttons check stuName.
        /// </summary>
        int stuID = -1;
        string stuName = "";
        int[] allSidArray;
        public pagePendingFee()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            dataGridView.RowBackground = Theme.AccentColor;
            onload();
        }
        private void onload()
        {
            getData();
            // A failed fill leaves no table, and getData has already shown why.
            if (stuDset.Tables.Count == 0) return;
            filteringPendingFeeStudents();
            gettingTotalPendingAmount();
            // The sids are copied after filtering has removed paid-up rows and before column 0 is
            // dropped, so array positions match the rows the grid shows.
            allSidArray = new int[stuDset.Tables[0].Rows.Count];
            for (int a = 0; a < stuDset.Tables[0].Rows.Count; a++)
            {
                allSidArray[a] = Convert.ToInt32(stuDset.Tables[0].Rows[a][0].ToString());
            }
            stuDset.Tables[0].Columns.RemoveAt(0);
            dataGridView.ItemsSource = stuDset.Tables[0].AsDataView();
        }
        public void doThings()
        {
            dataGridView.RowBackground = Theme.AccentColor;
            getData();
            // A failed fill leaves no table, and getData has already shown why.
            if (stuDset.Tables.Count == 0) return;
            filteringPendingFeeStudents();
            gettingTotalPendingAmount();
            allSidArray = new int[stuDset.Tables[0].Rows.Count];
            for (int a = 0; a < stuDset.Tables[0].Rows.Count; a++)
            {
                allSidArray[a] = Convert.ToInt32(stuDset.Tables[0].Rows[a][0].ToString());
            }
            stuDset.Tables[0].Columns.RemoveAt(0);
            dataGridView.ItemsSource = stuDset.Tables[0].AsDataView();
        }
        private void gettingTotalPendingAmount()
        {
            try
            {
                totalPending = 0;
                for (int a = 0; a < stuDset.Tables[0].Rows.Count; a++)
                {
                    // A Pending value that is not an integer, such as the empty value left for a
                    // fee mode other than Monthly or Full, stops the loop there; the exception is
                    // swallowed, the label keeps its earlier text and totalPending holds only the
                    // partial sum.
                    totalPending += Convert.ToInt32(stuDset.Tables[0].Rows[a]["Pending"].ToString());
                }
                lblTotalPendingAmount.Content = "Total Pending Amount:" + totalPending;
            }
            catch (Exception)
            {

            }
        }
        private void getData()
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed) garvozaConnection.garvozaConnecRemote.Open();
                System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter(preQuery + " where status='ACTIVE' and "+postQuery + departmentQueryClass.SetPostDepartmentQuery(), garvozaConnection.garvozaConnecRemote);
                da.SelectCommand.Parameters.AddWithValue("@centre", MainWindow.userLocation ?? "");
                stuDset = new System.Data.DataSet();
                da.Fill(stuDset, "dcstudents");
                // Columns.Add with only a name makes a string column, so the integers written
                // later are stored as text and parsed back when summed.
                stuDset.Tables[0].Columns.Add("Pending");
                // filteringPendingFeeStudents reads rows through dataGridView.Items, so this
                // binding must be in place before it runs.
                dataGridView.ItemsSource = stuDset.Tables[0].AsDataView();
                garvozaConnection.garvozaConnecRemote.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                stuDset = new System.Data.DataSet();
            }
        }
        private void filteringPendingFeeStudents()
        {
            try
            {
                for (int a = 0; a < stuDset.Tables[0].Rows.Count; a++)
                {
                    // Items[a] and Rows[a] are treated as the same row: the grid shows the table's
                    // default view, and rows are removed from the table itself, so both shift
                    // together.
                    System.Data.DataRowView rowSelected = (System.Data.DataRowView)dataGridView.Items[a];
                    string doj = rowSelected.Row.ItemArray[4].ToString();
                    string fee = rowSelected.Row.ItemArray[6].ToString();
                    // Empty fee, deposit or registration fee values count as 0, but an empty
                    // doJoin or leaves value throws and ends the whole pass in the catch.
                    if (fee == "") fee = "0";
                    string feeMode = rowSelected.Row.ItemArray[7].ToString();
                    string TotalDeposit = rowSelected.Row.ItemArray[8].ToString();
                    if (TotalDeposit == "") TotalDeposit = "0";
                    string RegFee = rowSelected.Row.ItemArray[5].ToString();
                    if (RegFee == "") RegFee = "0";
                    if (TotalDeposit == "") TotalDeposit = "0";
                    if (feeMode == "Monthly")
                    {
                        //month calcuation
                        DateTime dt = Convert.ToDateTime(doj);
                        dt = dt.AddDays(Convert.ToInt32(stuDset.Tables[0].Rows[a]["Leaves"].ToString()));
                        int sYear = dt.Year;
                        int sMonth = dt.Month;
                        int sDay = dt.Day;
                        DateTime serverDate = MainWindow.ServerDateTime;
                        int tDay = serverDate.Day;
                        int tMonth = serverDate.Month;
                        int tYear = serverDate.Year;
                        int months = 23;

                        // months counts whole months from the start date to the server date, one
                        // fewer when today's day is before the start day, and -1 when the server
                        // date is before the start. Example: start on day 15 of month 3, today day
                        // 10 of month 5 in the same year gives 5 - 3 - 1 = 1.
                        if (tYear < sYear)
                        {
                            months = -1;
                        }
                        else if (tYear == sYear && tMonth < sMonth)
                        {
                            months = -1;
                        }
                        else if (tMonth == sMonth && tYear == sYear && tDay < sDay)
                        {
                            months = -1;
                        }
                        else if (tMonth == sMonth && tYear == sYear)
                        {
                            months = 0;
                        }
                        else if (tMonth > sMonth && tYear == sYear)
                        {
                            if (tDay >= sDay)
                                months = tMonth - sMonth;
                            else months = (tMonth - sMonth) - 1;
                        }
                        else if (tMonth == sMonth && tYear > sYear)
                        {
                            if (tDay >= sDay)
                                months = (tYear - sYear) * 12;
                            else months = ((tYear - sYear) * 12) - 1;
                        }
                        else if (tMonth > sMonth && tYear > sYear)
                        {
                            if (tDay >= sDay)
                                months = (tMonth - sMonth) + 12 * (tYear - sYear);
                            else months = (tMonth - sMonth) - 1 + 12 * (tYear - sYear);
                        }
                        else if (tMonth < sMonth && tYear > sYear)
                        {
                            if (tDay >= sDay)
                                months = ((tYear - sYear) * 12) - (sMonth - tMonth);
                            else months = months = ((tYear - sYear) * 12) - (sMonth - tMonth + 1);
                        }

                        // The increment bills the start month itself, so 1 whole month charges the
                        // fee twice, and a start still in the future charges no months, leaving
                        // only RegFee minus deposits.
                        months++;
                        // Example: months 2, fee 500, RegFee 200, deposit 700 gives 1000 + 200 -
                        // 700 = 500.
                        stuDset.Tables[0].Rows[a]["Pending"] = (months) * Convert.ToInt32(fee) + Convert.ToInt32(RegFee) - Convert.ToInt32(TotalDeposit);
                        //month calcualtion ends
                        if (Convert.ToInt32(TotalDeposit) < ((months) * Convert.ToInt32(fee) + Convert.ToInt32(RegFee)))
                        {

                        }
                        else { stuDset.Tables[0].Rows.RemoveAt(a); a = -1; continue; }
                    }
                    else if (feeMode == "Full")
                    {
                        // Full mode owes fee plus RegFee once, with no month count.
                        stuDset.Tables[0].Rows[a]["Pending"] = Convert.ToInt32(fee) + Convert.ToInt32(RegFee) - Convert.ToInt32(TotalDeposit);
                        if (Convert.ToInt32(TotalDeposit) < (Convert.ToInt32(fee) + Convert.ToInt32(RegFee)))
                        {

                        }
                        else { stuDset.Tables[0].Rows.RemoveAt(a); a = -1; continue; }
                    }
                }
                
                lblTotalPendingStudents.Content = "Total Pending Students:" + (dataGridView.Items.Count - 1);
                totalPendingStudents = (dataGridView.Items.Count - 1);

                

                garvozaConnection.garvozaConnecRemote.Close();
            }
            catch (Exception eeeeee)
            {
                MessageBox.Show(eeeeee.Message);
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Open) garvozaConnection.garvozaConnecRemote.Close();
            }
        }
        private void btnSubmitFee_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridView.SelectedIndex != -1 && stuName != "")
            {
                feeSubmitWindow frm = new feeSubmitWindow(stuID.ToString());
                frm.ShowDialog();
                // The reload after the dialog closes reads fresh deposits, so a student who has
                // now paid drops off and the totals change.
                onload();
            }
            else smartSMS.myMsgBoxWarning.ShowD("No record is selected!");
        }

        private void dataGridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                System.Data.DataRowView rowSelected = (System.Data.DataRowView)dataGridView.SelectedItem;
                int cell = dataGridView.CurrentCell.Column.DisplayIndex;
                // sid is no longer a grid column, so it comes from the array built in onload at
                // the row's place in the table, which sorting the grid does not change.
                stuID = allSidArray[rowSelected.Row.Table.Rows.IndexOf(rowSelected.Row)];
                // With sid removed, column 0 is sname, which the reminders use and the buttons
                // check.
                stuName = rowSelected.Row.ItemArray[0].ToString();
            }
            catch (Exception) { stuID = -1; stuName = ""; }
        }

        private void btnChangeStatus_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridView.SelectedIndex != -1 && stuName != "")
            {
                statusChangeWindow frm = new statusChangeWindow(stuID.ToString());
                frm.ShowDialog();
                onload();
            }
            else smartSMS.myMsgBoxWarning.ShowD("No record is selected!");
        }

        private void btnViewForm_Click(object sender, RoutedEventArgs e)
        {
            // Only SelectedIndex is checked here, so after a failed selection stuID is still -1
            // when it is passed to pageViewStuForm.
            if (dataGridView.SelectedIndex != -1)
            {
                pageViewStuForm pr = new pageViewStuForm(stuID);
                frame2.Content = pr;
                frame2.Visibility = Visibility.Visible;
                // The form covers the list in frame2 while every action except btnBack is
                // disabled; btnBack_Click clears the frame and reverses this through
                // enableOptions.
                disableOptions();
            }
            else MessageBox.Show("No record is selected!");
        }
        private void disableOptions()
        {
            btnBack.IsEnabled = true;
            OptionsExtensionGroup.IsEnabled = false;
            OptionsInfoGroup.IsEnabled = false;
            OtionsSMSGroup.IsEnabled = false;
            btnViewForm.IsEnabled = false;
            btnSubmitFee.IsEnabled = false;
            btnChangeStatus.IsEnabled = false;
        }
        private void enableOptions()
        {
            btnBack.IsEnabled = false;
            OptionsExtensionGroup.IsEnabled = true;
            OptionsInfoGroup.IsEnabled = true;
            OtionsSMSGroup.IsEnabled = true;
            btnViewForm.IsEnabled = true;
            btnSubmitFee.IsEnabled = true;
            btnChangeStatus.IsEnabled = true;
        }
        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            frame2.Content = null;
            frame2.Visibility = Visibility.Hidden;
            enableOptions();
        }

        private void btnSendFeeReminder_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                string stuContact = "";
                // The contact is read again from dcstudents by stuID rather than from the grid; if
                // no row matches it stays empty.
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("select scont from dcstudents where sid=" + stuID, garvozaConnection.garvozaConnecRemote);
                System.Data.SqlClient.SqlDataReader reader = cmd.ExecuteReader();
                if (reader.Read())
                {
                    stuContact = reader.GetValue(0).ToString();
                }
                reader.Close();
                string msg = "Dear " + stuName +", Your fee is due. Please submit your fee as soon as possible.";
                // The dialog shows the full message with the number in its title; only Yes sends,
                // through sendSMSsingle with "Pending Fee" as the third argument.
                MessageBoxResult dr = MessageBox.Show(msg, "To: " + stuContact, MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.Yes);
                if (dr == MessageBoxResult.Yes)
                {
                    MessageBox.Show(stuContact);
                    garvozaConnection.sendSMSsingle(stuContact,msg,"Pending Fee");
                }
                

            }
            catch (Exception stSmsex)
            {
                myMsgBoxWarning.ShowD(stSmsex.Message);
            }
        }

        private void btnSendReminderAll_Click(object sender, RoutedEventArgs e)
        {
            string s = "";
            // The arrays hold the contact and name of every row left in stuDset, which after
            // filtering are only students who owe fees; index a is the same student in both.
            string[] conts = new string[stuDset.Tables[0].Rows.Count];
            string[] names = new string[stuDset.Tables[0].Rows.Count];
            for (int a = 0; a < stuDset.Tables[0].Rows.Count; a++)
            {
                conts[a] = stuDset.Tables[0].Rows[a]["scont"].ToString();
                names[a] = stuDset.Tables[0].Rows[a]["sname"].ToString();
            }
            sendSMSList list = new sendSMSList(conts, names, "Your fee is due. Please submit your fee as soon as possible.", "Pending Fee");
            list.ShowDialog();
        }
    }
}
