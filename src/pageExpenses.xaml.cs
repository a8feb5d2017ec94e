/*
 * Lists one location's expenses for a chosen month and shows its fee totals, withdrawn amount and
 * balance, and lets the user add or delete expense rows. Page_Loaded sets both date pickers to the
 * server date, loads the data and enables back-dating and deleting by user rights. getExpensesData
 * is the single refresh path, and adding, deleting and closing the month calendar all call it
 * again. Selecting a grid row stores its first column in exID, which delete uses together with the
 * user's location. All queries run on the shared garvozaConnecRemote connection, which is opened
 * when closed and not closed here.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for pageExpenses.xaml
    /// </summary>
    public partial class pageExpenses : Page
    {
        /// <summary>
        /// Fee sum from the last refresh, kept as text; an empty database result is replaced by "0"
        /// before use.
        /// </summary>
        string totalFeeAmount = "0";
        public pageExpenses()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Both pickers start at the server's date, so the first load shows the server's
            // current month.
            dateTimePickerSelectMonth.Text = MainWindow.ServerDateTime.ToShortDateString();
            dateTimePickerExpenseDate.Text = MainWindow.ServerDateTime.ToShortDateString();
            getExpensesData();
            // Admin, superadmin or the named right each enable back-dated entry; without them the
            // picker keeps the state it had in XAML.
            if (MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("superadmin"))
                dateTimePickerExpenseDate.IsEnabled = true; //Back Date Expenses
            else if (MainWindow.userRights.Contains("Back Date Expenses"))
                dateTimePickerExpenseDate.IsEnabled = true;
            // Deleting is enabled by the same pattern, with the "Delete Expenses" right.
            if (MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("superadmin"))
                btnDelete.IsEnabled = true; //Delete Expenses
            else if (MainWindow.userRights.Contains("Delete Expenses"))
                btnDelete.IsEnabled = true;

            dataGridView.RowBackground = Theme.AccentColor;
            gridNewExpense.Background = Theme.AccentColor;
        }

        private void getExpensesData()
        {
            try
            {
                string date1 = "", date2;
                DateTime dt = Convert.ToDateTime(dateTimePickerSelectMonth.Text);
                // Builds a half-open month range in month-day-year text: for 15 March 2024, date1
                // is "3-01-2024" and date2 is "4-01-2024".
                date1 = (dt.Month).ToString() + "-01-" + (dt.Year).ToString();
                // December rolls into January of the next year: for December 2024, date2 is
                // "01-01-2025".
                if (dt.Month < 12)
                    date2 = (dt.Month + 1).ToString() + "-01-" + (dt.Year).ToString();
                else
                    date2 = "01-01-" + (dt.Year + 1);
                System.Data.DataSet ds = new System.Data.DataSet();
                // The connection is shared, so it is opened only when closed and left open after
                // the queries.
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                string location = Convert.ToString(MainWindow.userLocation) ?? "";
                // eDate >= date1 and eDate < date2 takes every day of the month without taking the
                // next month's first day.
                string sql = "select * from dcExpenses " +
                " where eLocation=@location" +
                        " and eDate >= @date1" +
                        " and eDate<@date2";
                SqlDataAdapter da = new SqlDataAdapter(sql, garvozaConnection.garvozaConnecRemote);
                da.SelectCommand.Parameters.AddWithValue("@location", location);
                da.SelectCommand.Parameters.AddWithValue("@date1", date1);
                da.SelectCommand.Parameters.AddWithValue("@date2", date2);
                da.Fill(ds, "dcExpenses");
                dataGridView.ItemsSource = ds.Tables["dcExpenses"].AsDataView();
                // One command serves three sum queries; its three parameters stay bound and only
                // CommandText changes between runs.
                SqlCommand command1 = new SqlCommand("asd", garvozaConnection.garvozaConnecRemote);
                command1.Parameters.AddWithValue("@location", location);
                command1.Parameters.AddWithValue("@date1", date1);
                command1.Parameters.AddWithValue("@date2", date2);
                command1.CommandText = "select sum(edatafee.amount) from edatafee,dcstudents where edatafee.stuid=dcstudents.sid and centre=@location and depositdate>=@date1 and depositdate<@date2";
                // Each reader is closed before the next ExecuteReader on the same connection.
                SqlDataReader dr = command1.ExecuteReader();
                dr.Read();
                // SUM over no rows returns NULL, whose DBNull text is empty, so the check below
                // puts "0" in its place.
                totalFeeAmount = dr.GetValue(0).ToString();
                dr.Close();
                if (totalFeeAmount == "")
                    totalFeeAmount = "0";
                lblTotalFee.Content = ": " + totalFeeAmount;
                command1.CommandText = "select sum(amount) from edatadirectfee " +
                " where flocation=@location" +
                        " and depositdate >= @date1" +
                        " and depositdate<@date2";
                dr = command1.ExecuteReader();
                dr.Read();
                // Direct fees use the same empty-to-"0" rule.
                var directFeeAmount = dr.GetValue(0).ToString();
                dr.Close();
                if (directFeeAmount == "")
                    directFeeAmount = "0";
                lblDirectFeeAmount.Content = ": " + directFeeAmount.ToString();
                command1.CommandText = "select sum(eamount) from dcexpenses " +
                " where elocation=@location" +
                        " and eDate >= @date1" +
                        " and eDate<@date2";
                dr = command1.ExecuteReader();
                dr.Read();
                // The withdrawn sum gets no "0" default, so an empty result makes the
                // Convert.ToInt32 below throw.
                var totalWithdrawnAmount = dr.GetValue(0).ToString();
                dr.Close();
                lblTotalWithdrawn.Content = ": " + totalWithdrawnAmount.ToString();
                try
                {
                    // Example: fee 5000, direct 2000, withdrawn 3000 gives a total of 7000 and a
                    // balance of ": 4000".
                    lblTotalAmount1.Content = Convert.ToInt32(totalFeeAmount) + Convert.ToInt32(directFeeAmount);
                    lblBalance.Content = ": " + ((Convert.ToInt32(totalFeeAmount) + Convert.ToInt32(directFeeAmount)) - Convert.ToInt32(totalWithdrawnAmount)).ToString();
                }
                catch (Exception)
                {
                    // When a sum can't be read as an Int32, the balance shows whatever total label
                    // the line above left and the withdrawn amount shows ":0".
                    lblBalance.Content = lblTotalAmount1.Content;
                    lblTotalWithdrawn.Content = ":0";
                }
            }
            catch (Exception ex)
            {
                // Any other failure, such as a bad date text or a database error, only shows its
                // message, so labels can keep values from an earlier load.
                MessageBox.Show(ex.Message);
            }

        }

        private void dateTimePickerSelectMonth_CalendarClosed(object sender, RoutedEventArgs e)
        {
            // Choosing a new month reloads the grid and every total.
            getExpensesData();
        }

        private void btnSubmitFee_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Purpose and amount are required; remarks may be empty.
                if (txtePurpose.Text != "" && txteAmount.Text != "")
                {
                    DateTime a = Convert.ToDateTime(dateTimePickerExpenseDate.Text);
                    // The expense date goes to the database as month-day-year text, e.g. 5 March
                    // 2024 becomes "3-5-2024".
                    string td = a.Month + "-" + a.Day + "-" + a.Year;
                    if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();
                    SqlCommand command = new SqlCommand("sadf", garvozaConnection.garvozaConnecRemote);
                    command.CommandText = "insert into dcExpenses (ePurpose,eAmount,eRemarks,eMadeBy,eLocation,eDate)" +
                    "values(@ePurp,@eAmount,@eRemarks,@eMadeBy,@eLocation,@eDate)";
                    SqlParameter txt1 = new SqlParameter("ePurp", System.Data.SqlDbType.VarChar);
                    txt1.Value = txtePurpose.Text;
                    command.Parameters.Add(txt1);
                    SqlParameter txt2 = new SqlParameter("eAmount", System.Data.SqlDbType.Int);
                    // The amount text goes into an Int parameter and is converted when the command
                    // runs, so non-numeric text raises an exception caught below.
                    txt2.Value = txteAmount.Text;
                    command.Parameters.Add(txt2);
                    SqlParameter txt3 = new SqlParameter("eRemarks", System.Data.SqlDbType.VarChar);
                    txt3.Value = txtEremarks.Text;
                    command.Parameters.Add(txt3);
                    command.Parameters.AddWithValue("@eMadeBy", Convert.ToString(MainWindow.userName) ?? "");
                    // Maker and location come from MainWindow's logged-in user, with an empty
                    // string as fallback.
                    command.Parameters.AddWithValue("@eLocation", Convert.ToString(MainWindow.userLocation) ?? "");
                    command.Parameters.AddWithValue("@eDate", td);
                    command.ExecuteNonQuery();
                    MessageBox.Show("Saved Successfully");
                    txteAmount.Text = "";
                    txtePurpose.Text = "";
                    txtEremarks.Text = "";
                    // The inputs are cleared and the month view reloaded so the new row and totals
                    // appear.
                    getExpensesData();
                }
                else
                    MessageBox.Show("Please enter all required fields");
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        private void txteAmount_LostFocus(object sender, RoutedEventArgs e)
        {
            // Checks the amount as soon as the box loses focus; invalid text is cleared and focus
            // returned to the box.
            if (txteAmount.Text != "")
            {
                try { Convert.ToInt32(txteAmount.Text); }
                catch (Exception) { MessageBox.Show("Please enter a valid amount"); txteAmount.Text = ""; txteAmount.Focus(); }
            }
        }
        /// <summary>
        /// Id of the selected expense row; -1 means none, and delete refuses to run then.
        /// </summary>
        private int exID = -1;
        private void dataGridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // With no row or no current cell selected, a cast or access here throws and exID
                // falls back to -1.
                System.Data.DataRowView drv = (System.Data.DataRowView)dataGridView.SelectedItem;
                var ex = dataGridView.CurrentCell.Column.DisplayIndex;
                // The first column of the bound row is read as the expense id that delete matches
                // against eid.
                exID = Convert.ToInt32(drv.Row.ItemArray[0].ToString());
                
            }
            catch (Exception)
            {
                exID = -1;
            }


        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (exID != -1)
            {
                MessageBoxResult messageBoxResult = MessageBoxResult.None;
                // No is the default answer, so the dialog must be confirmed explicitly.
                messageBoxResult = MessageBox.Show("Are you sure to Delete this expense", "Delete?", MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No);
                if (messageBoxResult == MessageBoxResult.Yes)
                {
                    try
                    {
                        if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                            garvozaConnection.garvozaConnecRemote.Open();
                        // Matching eLocation as well as eid limits the delete to rows of the
                        // user's own location.
                        SqlCommand command = new SqlCommand("delete from dcExpenses where eid=@eid"
                            + " and eLocation=@location"
                            , garvozaConnection.garvozaConnecRemote);
                        command.Parameters.AddWithValue("@eid", exID);
                        command.Parameters.AddWithValue("@location", Convert.ToString(MainWindow.userLocation) ?? "");
                        command.ExecuteNonQuery();
                        MessageBox.Show("Successfully Deleted");
                        // Reloading after the delete removes the row from the grid and updates the
                        // totals.
                        getExpensesData();
                    }
                    catch (Exception ex)
                    {
                        myMsgBoxWarning.ShowD(ex.Message);
                    }

                }
            }
            else
                myMsgBoxWarning.ShowD("No record is selected");
        }
    }
}
