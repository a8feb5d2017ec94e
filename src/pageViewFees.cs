/*
 * Lists the fee deposits of the user's centre between two picked dates in a grid, shows their
 * total amount and count, and lets the user delete, reprint or open the student form for the
 * selected fee. getFeeDetails runs the query that getQuery builds on the shared remote connection.
 * It keeps the fee and student ids in arrays that run parallel to the table rows, then drops those
 * two columns before binding the table to the grid. Selecting a row copies its values into the
 * page's fields, and the delete, reprint and form buttons read only those fields. Closing either
 * date picker's calendar reloads the list.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for pageViewFees.xaml
    /// </summary>
    public partial class pageViewFees : System.Windows.Controls.Page
    {
     
        /// <summary>
        /// Values of the selected row, filled by dataGridView_SelectionChanged; a feeID of -1 and
        /// an empty stuID mean nothing is selected.
        /// </summary>
        String stuID = "";
        String stuName = "";
        string fatherName = "";
        int feeID = -1;
        int feeAmount = -1;
        string course = "";
        string address = "";
        string receiptNumber = "";
        string receiptType = "";
        string entryBy = "";
       
        /// <summary>
        /// Fee and student ids of each loaded row, in table-row order. They are rebuilt on each
        /// load because their columns are removed from the bound table.
        /// </summary>
        int[] allFeeIDarray;
        string[] allStuIDarayString;
        DateTime dateTimeOfDeposit;
       
        public pageViewFees()
        {
            InitializeComponent();

        }

        #region no Problem
      
        private void Page_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                dataGridView.RowBackground = Theme.AccentColor;
                // This parse succeeds only where the current culture reads the month before the
                // day. Otherwise it throws, and the catch builds the first of the month in
                // day-first order instead: for month 7 the try gives "7-1-" plus the year, and the
                // catch gives "1-7-" plus the year.
                Convert.ToDateTime("08-18-1990");
                dateTimePickerFrom.Text = Convert.ToDateTime(MainWindow.ServerDateTime.Month + "-1-" + MainWindow.ServerDateTime.Year).ToShortDateString();
            }
            catch (Exception)
            {
                dateTimePickerFrom.Text = Convert.ToDateTime("1-" + MainWindow.ServerDateTime.Month + "-" + MainWindow.ServerDateTime.Year).ToShortDateString();
            }
            // The range defaults to the first of the server's current month through today, and
            // then the list loads.
            dateTimePickerTo.Text = MainWindow.ServerDateTime.ToShortDateString();
            getFeeDetails();
        }
       

        private void getFeeDetails()
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed) garvozaConnection.garvozaConnecRemote.Open();
                // getQuery reads the two pickers, so their Text must already hold parseable dates;
                // only the centre is passed as a parameter.
                SqlDataAdapter sda = new SqlDataAdapter(getQuery(), garvozaConnection.garvozaConnecRemote);
                sda.SelectCommand.Parameters.AddWithValue("@centre", MainWindow.userLocation);
                DataSet ds = new DataSet();
                sda.Fill(ds, "edatafee");

                // Before removal, column 0 is feeid and column 1 is stuid, in the order getQuery
                // selects them.
                allFeeIDarray = new int[ds.Tables[0].Rows.Count];
                allStuIDarayString = new string[ds.Tables[0].Rows.Count];

                for (int i = 0; i < ds.Tables[0].Rows.Count; i++)
                {
                    allFeeIDarray[i] = Convert.ToInt32(ds.Tables[0].Rows[i][0].ToString());
                    allStuIDarayString[i] = ds.Tables[0].Rows[i][1].ToString();
                }
                // Removing index 0 twice drops feeid and then stuid, which has moved to index 0.
                // The bound columns are then sname, fname, amount, depositdate, scourse, svill,
                // receiptno, receipttype and entryby, at indexes 0 to 8 as the selection handler
                // reads them.
                ds.Tables[0].Columns.RemoveAt(0); ds.Tables[0].Columns.RemoveAt(0);
                dataGridView.ItemsSource = ds.Tables[0].AsDataView();

                int totalFeeAmnt = 0;
                // Sums the amount column, index 2 after removal, over every grid item except the
                // last, which the count below also leaves out. An amount that is not an integer
                // throws, and the catch shows the message with the labels unchanged.
                for (int i = 0; i < dataGridView.Items.Count - 1; i++)
                {
                    DataRowView dr = (DataRowView)dataGridView.Items[i];
                    string ss = dr.Row.ItemArray[2].ToString();
                    totalFeeAmnt += Convert.ToInt32(ss);
                }
                lblTotalFeeAmount.Content = "Total Fee Amount: " + totalFeeAmnt;
                lblTotalFeeNumber.Content = "Total Fee Number: " + (dataGridView.Items.Count - 1);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        private string getQuery()
        {
            string ss = "select edatafee.feeid,edatafee.stuid,dcstudents.sname,dcstudents.fname,edatafee.amount,edatafee.depositdate,dcstudents.scourse,dcstudents.svill,edatafee.receiptno,edatafee.receipttype,edatafee.entryby";
            // The text returned by departmentQueryClass.SetPostDepartmentQueryForFee is appended
            // directly after the centre condition, so it must supply its own leading connective.
            ss += " from edatafee,dcstudents where edatafee.stuid=dcstudents.sid and dcstudents.centre=@centre" + departmentQueryClass.SetPostDepartmentQueryForFee();
            DateTime dtFrom = Convert.ToDateTime(dateTimePickerFrom.Text);
            // Dates are written month-day-year; picking day 5 of month 3 as the start gives "3-5-"
            // plus the year.
            string dateFrom = dtFrom.Month + "-" + dtFrom.Day + "-" + dtFrom.Year;
            DateTime dtTo = Convert.ToDateTime(dateTimePickerTo.Text);
            // The end gets 23:59:59 so deposits made at any time on the last picked day fall
            // inside the range; rows come back oldest deposit first.
            string dateTo = dtTo.Month + "-" + dtTo.Day + "-" + dtTo.Year + " 23:59:59";
            ss += " and   edatafee.depositdate >= '" + dateFrom + "' and edatafee.depositdate <= '" + dateTo + "' order by edatafee.depositdate";
            return ss;
        }

        private void dateTimePickerFrom_CalendarClosed(object sender, System.Windows.RoutedEventArgs e)
        {
            getFeeDetails();
        }

        private void dateTimePickerTo_CalendarClosed(object sender, System.Windows.RoutedEventArgs e)
        {
            getFeeDetails();
        }

        private void dataGridView_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                DataRowView dr = (DataRowView)dataGridView.SelectedItem;
                int number = dataGridView.CurrentCell.Column.DisplayIndex;
                // The row's place in its table, which sorting the grid does not change, indexes
                // the parallel id arrays.
                int row = dr.Row.Table.Rows.IndexOf(dr.Row);
                feeID = allFeeIDarray[row];

                // These indexes follow the column order left after getFeeDetails removes the two
                // id columns.
                stuName = dr.Row.ItemArray[0].ToString();
                fatherName = dr.Row.ItemArray[1].ToString();
                feeAmount = Convert.ToInt32(dr.Row.ItemArray[2].ToString());
                stuID = allStuIDarayString[row];
                address = dr.Row.ItemArray[5].ToString();
                course = dr.Row.ItemArray[4].ToString();
                receiptNumber = dr.Row.ItemArray[6].ToString();
                receiptType = dr.Row.ItemArray[7].ToString();
                // The deposit date is parsed back from its display text, because the reprinted
                // receipt needs both its date and its time.
                dateTimeOfDeposit = Convert.ToDateTime(dr.Row.ItemArray[3].ToString());
                entryBy = dr.Row.ItemArray[8].ToString();
            }
            catch (Exception)
            {
                // On any failure, including no selected row after a reload, these fields fall back
                // to their nothing-selected values; the other fields keep their last values.
                stuID = "";
                stuName = "";
                feeID = -1;
            }
        }
#endregion

        private void btnDeleteFee_Click(object sender, RoutedEventArgs e)
        {
            // Any one of the three rights is enough to delete.
            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Delete Fee"))
            {
                if (feeID != -1)
                {
                    // No is the default button, so pressing Enter does not delete.
                    MessageBoxResult result = MessageBox.Show("Are you sure want to delete the fee record of '" + stuName + "'?", "Delete Fee Record", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                    if (result == MessageBoxResult.Yes)
                    {
                        try
                        {
                            if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed) garvozaConnection.garvozaConnecRemote.Open();
                            // The row is deleted first, so a failed delete leaves the counter alone.
                            SqlCommand c = new SqlCommand("delete from edatafee where feeid=" + feeID, garvozaConnection.garvozaConnecRemote);
                            c.ExecuteNonQuery();
                            // Only digital receipts draw on the centre's receipt counter.
                            if (receiptType == "DIGITAL")
                            {
                                // Reads the stored counter less one; if the centre has no row, rc
                                // stays 0.
                                SqlCommand reduReceiptCounter = new SqlCommand("select receiptCounter-1 from centres where cNameShort=@centre", garvozaConnection.garvozaConnecRemote);
                                reduReceiptCounter.Parameters.AddWithValue("@centre", MainWindow.userLocation);
                                SqlDataReader sdrr = reduReceiptCounter.ExecuteReader();
                                int rc = 0;
                                if (sdrr.Read()) rc = Convert.ToInt32(sdrr.GetValue(0).ToString());
                                sdrr.Close();
                                // A receipt number that is not numeric throws here, after the fee
                                // row is deleted, and the counter is left alone.
                                if (Convert.ToInt32(receiptNumber) == rc)
                                {
                                    // The counter goes back by one only when the deleted receipt
                                    // is numbered one below it. With a counter of 120, deleting
                                    // receipt 119 sets it to 119, while deleting receipt 100
                                    // leaves it at 120.
                                    reduReceiptCounter.CommandText = "update centres set receiptCounter=receiptCounter-1 where cNameShort=@centre";
                                    reduReceiptCounter.ExecuteNonQuery();
                                }
                            }
                            MessageBox.Show("Successfully Deleted");
                            // Reloading rebuilds the id arrays, so later selections index the new
                            // rows.
                            getFeeDetails();

                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }

                }
                else MessageBox.Show("No record is selected");
            }
            else myMsgBoxWarning.ShowD("You are not authorised to use this option");
        }

        /// <summary>
        /// Used while a student form fills frame2: only Back stays active, so the list and
        /// selection cannot change underneath the form.
        /// </summary>
        private void disableOptions()
        {
            btnBack.IsEnabled = true;
            btnViewForm.IsEnabled = false;
            btnDeleteFee.IsEnabled = false;
            OtionsDateGroup.IsEnabled = false;
            OptionsInfoGroup.IsEnabled = false;
            btnRePrintReceipt.IsEnabled = false;
        }
        /// <summary>
        /// Reverses disableOptions once btnBack_Click has cleared the frame.
        /// </summary>
        private void enableOptions()
        {
            btnBack.IsEnabled = false;
            btnViewForm.IsEnabled = true;
            btnDeleteFee.IsEnabled = true;
            OtionsDateGroup.IsEnabled = true;
            OptionsInfoGroup.IsEnabled = true;
            btnRePrintReceipt.IsEnabled = true;
        }
        private void btnViewForm_Click(object sender, RoutedEventArgs e)
        {
            // A selected fee with no student id is treated as a direct fee, which has no form to
            // show.
            if (dataGridView.SelectedIndex != -1 && stuID != "")
            {
                pageViewStuForm w = new pageViewStuForm(Convert.ToInt32(stuID));
                frame2.Content = w;
                frame2.Visibility = Visibility.Visible;
                disableOptions();
            }
            else if (stuID == "" && feeID != -1)
                myMsgBoxWarning.ShowD("No Form View for direct fee");
            else myMsgBoxWarning.ShowD("No record is selected!");

        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            frame2.Content = null;
            frame2.Visibility = Visibility.Hidden;
            enableOptions();
        }

        private void BtnRePrintReceipt_Click(object sender, RoutedEventArgs e)
        {
            if (feeID != -1)
            {
                if (receiptType.Equals("DIGITAL"))
                {
                    MessageBoxResult result = MessageBox.Show("Are you sure want to Reprint the receipt of '" + stuName + "'?", "Reprint", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                    if (result == MessageBoxResult.Yes)
                    {
                        try
                        {

                            // The receipt is rebuilt from the fields copied at selection, with the
                            // deposit time split into long date and long time strings; nothing is
                            // read from the database here.
                            windowFeeReceiptPrint wd = new windowFeeReceiptPrint(stuName, fatherName, address, course, feeAmount.ToString(), entryBy, dateTimeOfDeposit.ToLongDateString(), receiptNumber, dateTimeOfDeposit.ToLongTimeString());
                            wd.ShowDialog();
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }
                }
                else myMsgBoxWarning.ShowD("Only Digital Receipt type can  be reprinted");
              
            }
            else MessageBox.Show("No record is selected");
        }
    }
}
