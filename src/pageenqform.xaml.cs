/*
 * Shows a single enquiry, chosen by the id passed to the constructor and limited to the user's
 * location, in labels, and lists its follow-ups in a grid. On load, getEnqData reads the enquiry
 * row by column position, then fills the grid through a data adapter on the same shared
 * connection, and the grid's row background is then set from the theme accent.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

using System.Data.SqlClient;

//for datagridview
using System.Data;


namespace smartSMS
{
    /// <summary>
    /// Interaction logic for pageEnqForm.xaml
    /// </summary>
    public partial class pageEnqForm : Page
    {
        /// <summary>
        /// Stays -1 until the constructor stores the requested enquiry id.
        /// </summary>
        int eid = -1;

        public pageEnqForm(int id)
        {
            InitializeComponent();
            this.eid = id;

        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {

            getEnqData();
            // AccentColor is cast to Brush here, so it must hold a Brush.
            dataGridView.RowBackground = (Brush)Theme.AccentColor;

        }
        private void getEnqData()
        {
            SqlDataReader dr = null;
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed) 
                    garvozaConnection.garvozaConnecRemote.Open();

                SqlCommand cmd = new SqlCommand("", garvozaConnection.garvozaConnecRemote);
                cmd.CommandText = "select * from enqTable where eid=@eid and elocation=@elocation";
                cmd.Parameters.AddWithValue("@eid", this.eid);
                cmd.Parameters.AddWithValue("@elocation", MainWindow.userLocation ?? "");

                dr = cmd.ExecuteReader();

                // Only the first matching row is read; with none, the labels keep their values and
                // the follow-ups still load.
                if (dr.Read())
                {
                    // Fields are read by position (0 id through 14 mode, with 11 unused), so
                    // changing the table's column order changes what each label shows.
                    lblEid.Content = dr.GetValue(0).ToString();
                    lblName.Content = dr.GetValue(1).ToString();
                    lblFname.Content = ": " + dr.GetValue(2).ToString();
                    lblAddress.Content = ": " + dr.GetValue(3).ToString();
                    lblCont.Content = ": " + dr.GetValue(4).ToString();
                    lblCourse.Content = ": " + dr.GetValue(5).ToString();

                    // The date goes through its string form and Convert.ToDateTime; an empty value
                    // throws, which jumps to the catch and skips loading the grid.
                    DateTime startdate = System.Convert.ToDateTime(dr.GetValue(6).ToString());
                    lblEDate.Content = ": " + startdate.ToShortDateString();

                    lblRefference.Content = ": " + dr.GetValue(7).ToString();
                    lblInterest.Content = ": " + dr.GetValue(8).ToString();
                    lblRemarks.Content = ": " + dr.GetValue(9).ToString();
                    lblStatus.Content = ": " + dr.GetValue(10).ToString();
                    lblEnteryBy.Content = ": " + dr.GetValue(12).ToString();
                    lblEMode.Content = ": " + dr.GetValue(14).ToString();
                    DateTime fDate = System.Convert.ToDateTime(dr.GetValue(13).ToString());
                    lblNextFollowDate.Content = ": " + fDate.ToShortDateString();
                }

                // The reader has to be closed before the adapter runs its query on the same
                // connection.
                dr.Close();

                // Follow-ups are filtered only by enquiry id; the column aliases become the grid
                // headers.
                SqlDataAdapter da = new SqlDataAdapter("select fdate as Date,fremarks as Remarks,followby as FollowBy from enqFollowups where eid=@eid", garvozaConnection.garvozaConnecRemote);
                da.SelectCommand.Parameters.AddWithValue("@eid", this.eid);
                System.Data.DataSet dt = new DataSet();

                da.Fill(dt, "enqFollowups");
                dataGridView.ItemsSource = dt.Tables[0].AsDataView();
            }
            catch (Exception exp)
            {
                // Closes the reader if it was opened, then reports the error in the warning box.
                if (dr != null)
                    dr.Close();
                myMsgBoxWarning.ShowD(exp.Message);
            }
        }
    }
}
