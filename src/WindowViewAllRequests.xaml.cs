/*
 * Lists the students of the user's centre whose certiStatus is 'Requested', and lets the user open
 * a selected student's form or cancel that student's request. getAllReqData fills the grid and
 * keeps each row's sid in allStuIds at the same index as the row, then drops the sid column from
 * the display. Changing the selection maps the chosen row back to its sid, and both buttons act on
 * that sid, with -1 meaning nothing is selected. Cancelling a request clears its status and
 * reloads the list.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for WindowViewAllRequests.xaml
    /// </summary>
    public partial class windowViewAllRequests : Window
    {
        /// <summary>
        /// -1 means no row is selected; both buttons check for it before acting.
        /// </summary>
        int sid = -1;
        string sname = "";
        /// <summary>
        /// Holds the sid of each table row at the same index as the row, since the sid column is
        /// removed from the grid.
        /// </summary>
        int[] allStuIds;
        public windowViewAllRequests()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            getAllReqData();
        }
        private void getAllReqData()
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                SqlDataAdapter myDA = new SqlDataAdapter("select sid,regno,sname,scourse,svill,doAdd from dcstudents where certiStatus='Requested' and centre=@centre", garvozaConnection.garvozaConnecRemote);
                myDA.SelectCommand.Parameters.AddWithValue("@centre", "" + MainWindow.userLocation);
                DataSet myDs = new DataSet();
                myDA.Fill(myDs, "dcStudents");
                // The array is one slot longer than the row count, and that last slot stays 0:
                // with 3 rows its length is 4 and only indices 0 to 2 are filled.
                allStuIds = new int[myDs.Tables[0].Rows.Count + 1];
                for(int i=0;i<myDs.Tables[0].Rows.Count;i++)
                {
                    // Column 0 is sid because of the column order in the select.
                    allStuIds[i] = Convert.ToInt32(myDs.Tables[0].Rows[i][0].ToString());
                }
                // After this removal the visible columns shift left, so regno is index 0 and sname
                // is index 1.
                myDs.Tables[0].Columns.RemoveAt(0);
                dataGridView.ItemsSource = myDs.Tables[0].AsDataView();
            }
            catch (Exception ex)
            {
                myMsgBoxWarning.ShowD(ex.Message);
            }
        }
        private void dataGridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                // When the selection is cleared, for example after the grid is rebound,
                // SelectedItem is null, the next lines throw, and the catch resets the selection.
                DataRowView dr = (DataRowView)dataGridView.SelectedItem;
                int i = dataGridView.CurrentCell.Column.DisplayIndex;
                // Index 1 is sname because the sid column has already been removed.
                sname = dr.Row.ItemArray[1].ToString();
                // The row's place in the table, not in the possibly sorted grid, indexes allStuIds.
                sid = allStuIds[dr.Row.Table.Rows.IndexOf(dr.Row)];
            }
            catch (Exception)
            {
                // Clearing the selection and the fields makes the buttons report that no record is
                // selected.
                dataGridView.SelectedIndex = -1;
                sid = -1;
                sname = "";
            }
        }

        private void btnViewForm_Click(object sender, RoutedEventArgs e)
        {
            if (sid != -1)
            {
                // The form is shown modally, so this window waits until the viewer closes.
                windowViewFormHost win = new windowViewFormHost(sid);
                win.ShowDialog();
            }
            else
            {
                myMsgBoxWarning.ShowD("NO RECORD IS SELECTED");
            }
        }

        private void btnCancelReq_Click(object sender, RoutedEventArgs e)
        {
            if(sid!=-1)
            {
                try
                {
                    if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();
                    // An empty certistatus takes the student off this list, since the list only
                    // selects 'Requested' rows; the centre filter keeps the update to the user's
                    // location.
                    SqlCommand upcmd = new SqlCommand("update dcstudents set certistatus='' where sid="+sid+" and centre=@centre", garvozaConnection.garvozaConnecRemote);
                    upcmd.Parameters.AddWithValue("@centre", "" + MainWindow.userLocation);
                    upcmd.ExecuteNonQuery();
                    MessageBox.Show("Certificate Request is successfully cancelled");
                    getAllReqData();
                }
                catch(Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    // After a failure sid is reset, so the next click asks for a new selection.
                    sid = -1;
                }
            }
            else
            {
                myMsgBoxWarning.ShowD("NO RECORD IS SELECTED");
            }
        }
    }
}
