/*
 * Lists direct fee records for the user's location between two picked dates, totals their amounts
 * and deletes the selected record. Loading the page or pressing reset runs start, which sets the
 * range from the first of the server's current month to the server's current date and then
 * queries. Each query fills the grid and then recomputes the totals. Selecting a row stores its id
 * in fid, which the delete handler needs before it will act.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;
using System.Data;


namespace smartSMS
{
    public partial class pageViewDirectFee : Page
    {
        /// <summary>
        /// Id taken from the first column of the selected row; -1 means no usable selection, and
        /// the delete handler refuses to run then.
        /// </summary>
        int fid = -1; 

        public pageViewDirectFee()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            start(); 
        }

        void start()
        {
            DateTime dt;
            dt = new DateTime();
            try
            {
                // The parse result is discarded: it only tests whether the current culture accepts
                // a day-first string, and if not, the catch builds a month-first one.
                Convert.ToDateTime("18-8-1990");
                dt = Convert.ToDateTime("01-"+MainWindow.ServerDateTime.Month+"-"+ MainWindow.ServerDateTime.Year);
            }
            catch (Exception)
            {
                dt = Convert.ToDateTime(MainWindow.ServerDateTime.Month + "-01-" + MainWindow.ServerDateTime.Year);
            }

            dateTimePickerFrom.Text = dt.ToShortDateString();
            dateTimePickerTo.Text = MainWindow.ServerDateTime.ToShortDateString();

          
            getDirectFee();
        }

        void getFeeDetails()
        {
            try
            {
                int sum = 0;
                // The last grid item is left out of both the sum and the count, so a grid of 4
                // items totals 3 rows.
                for (int i = 0; i < dataGridView.Items.Count - 1; i++)
                {
                    DataRowView dr = (DataRowView)dataGridView.Items[i];
                    string feeAmount = dr.Row.ItemArray[6].ToString();

                    // Column 6 must hold whole numbers; any other value throws, the message is
                    // shown and the labels keep their old text.
                    sum += Convert.ToInt32(feeAmount);
                }

                lblTotalFeeAmount.Content = "Total Fee Amount: " + sum;
                // Math.Max keeps the count at 0 rather than -1 when the grid has no items.
                lblTotalFeeNumber.Content = "Total Fee Number: " + Math.Max(0, dataGridView.Items.Count - 1);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            



        }
        void getDirectFee()
        {
            
            try
            {
                // The shared connection is opened only when closed and is left open afterwards.
                if (garvozaConnection.garvozaConnecRemoteCopy2.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemoteCopy2.Open();

                DateTime dt1 = Convert.ToDateTime(dateTimePickerFrom.Text);
                // Dates go to the query as date values, so the server's date order does not matter.
                DateTime dd1 = dt1.Date;

                DateTime dt2 = Convert.ToDateTime(dateTimePickerTo.Text);
                // Extending the end date to 23:59:59 lets records deposited during the last picked
                // day match, e.g. a To date of the 15th covers up to 15th 23:59:59.
                DateTime dd2 = dt2.Date.Add(new TimeSpan(23, 59, 59));

                string sqlQ = "select * from edatadirectfee where flocation=@location and depositdate>=@dateFrom and depositdate<=@dateTo";

                SqlDataAdapter da = new SqlDataAdapter(sqlQ, garvozaConnection.garvozaConnecRemoteCopy2);
                da.SelectCommand.Parameters.AddWithValue("@location", MainWindow.userLocation + "");
                da.SelectCommand.Parameters.AddWithValue("@dateFrom", dd1);
                da.SelectCommand.Parameters.AddWithValue("@dateTo", dd2);
                DataSet ds = new DataSet();
                da.Fill(ds, "edatadirectfee");

                dataGridView.ItemsSource = ds.Tables[0].AsDataView();


            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

            // Runs even when the query failed, so the totals then reflect whatever the grid still
            // shows.
            getFeeDetails();
            
        }

        private void DataGridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                DataRowView dr = (DataRowView)dataGridView.SelectedItem;
                int rowIndex = dataGridView.CurrentCell.Column.DisplayIndex;
                // With no selected row, dr is null and reading its Row throws, which the catch
                // turns into fid = -1.
                fid = Convert.ToInt32(dr.Row.ItemArray[0].ToString());

            }
            catch (Exception)
            {
                fid = -1;
            }
        }

        private void BtnDeleteDirectFee_Click(object sender, RoutedEventArgs e)
        {
            if (fid != -1)
            {
                MessageBoxResult msgR = MessageBoxResult.None;
                // The default button is No, so pressing Enter does not delete.
                msgR = MessageBox.Show("Are you sure to Delete this Fee record", "Delete?", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Warning, System.Windows.MessageBoxResult.No);

                if (msgR == MessageBoxResult.Yes)
                {
                    try
                    {
                        if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                            garvozaConnection.garvozaConnecRemote.Open();

                        // Matching on location as well as fid limits the delete to records of the
                        // user's own location.
                        SqlCommand myCommand = new SqlCommand("delete from edataDirectFee where fid=@fid and fLocation=@location", garvozaConnection.garvozaConnecRemote);
                        myCommand.Parameters.AddWithValue("@fid", fid);
                        myCommand.Parameters.AddWithValue("@location", MainWindow.userLocation + "");
                        myCommand.ExecuteNonQuery();
                        MessageBox.Show("Successfully Deleted");
                        // Reloading refreshes both the grid and the totals after the row is gone.
                        getDirectFee();
                    }
                    catch (Exception ex)
                    {
                        myMsgBoxWarning.ShowD(ex.Message);
                    }
                }
            }
            else
            {
                myMsgBoxWarning.ShowD("No record is selected");
            }
        }

        private void dateTimePickerFrom_CalendarClosed(object sender, RoutedEventArgs e)
        {
            getDirectFee();

        }

        private void DateTimePickerTo_CalendarClosed(object sender, RoutedEventArgs e)
        {
            getDirectFee();
        }

        private void BtnResetDirectFee_Click(object sender, RoutedEventArgs e)
        {
            start(); 
        }
    }
}
