/*
 * Records a follow-up for one enquiry. Loading fills the name and presets the follow-up date to
 * the server date. Saving inserts the remarks into enqFollowUps and then moves the enquiry's next
 * follow-up date in enqTable. The two statements run separately, so if the update fails the
 * inserted follow-up row remains.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;
using System.Data;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for windowEnqFollowup.xaml
    /// </summary>
    public partial class windowEnqFollowup : Window
    {
        private int eid=-1;
        private string eName = "";
        public windowEnqFollowup(int id,string name)
        {
            InitializeComponent();
            eid = id;
            eName = name;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            lblName.Content = eName;
            dateTimeFollowDate.Text = MainWindow.ServerDateTime.ToShortDateString();
            // Only users whose rights include superadmin, admin or Back Date FollowUP get the date
            // picker enabled here, which lets them pick a date other than the preset one.
            if (MainWindow.userRights.Contains("superadmin") ||MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Back Date FollowUP"))
            {
                dateTimeFollowDate.IsEnabled = true;
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the remarks and the next date are required. An empty or unparseable
                // follow-up date makes Convert.ToDateTime throw, and the catch shows the message.
                if (txtRemarks.Text != "" && dateTimeNextFollowDate.Text != "")
                {
                    if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();
                    SqlCommand command1 = new SqlCommand("", garvozaConnection.garvozaConnecRemote);//saving the followup

                    DateTime dtf1 = Convert.ToDateTime(dateTimeFollowDate.Text);
                    // Dates are parsed with the current culture and sent as month-day-year without
                    // zero padding; for example, month 3, day 5 gives 3-5 followed by the year.
                    string temp = dtf1.Month + "-" + dtf1.Day + "-" + dtf1.Year;


                    DateTime dtf2 = Convert.ToDateTime(dateTimeNextFollowDate.Text);
                    string temp2 = dtf2.Month + "-" + dtf2.Day + "-" + dtf2.Year;



                    command1.CommandText ="insert into enqFollowUps(eid,fremarks,fdate,followBy,fLocation)values("+eid+",@remarks,@fdate,@followBy,@location)";
                    command1.Parameters.AddWithValue("@remarks", txtRemarks.Text);
                    command1.Parameters.AddWithValue("@fdate", temp);
                    command1.Parameters.AddWithValue("@followBy", MainWindow.userName ?? "");
                    command1.Parameters.AddWithValue("@location", MainWindow.userLocation ?? "");
                    command1.ExecuteNonQuery();
                    
                    command1.Parameters.Clear();
                    // The insert's parameters are cleared before the command is reused. The update
                    // changes the enquiry only when its elocation equals the user's location.
                    command1.CommandText = "update enqTable set nextFollowDate=@nextDate where eid=" + eid + " and elocation=@location";
                    command1.Parameters.AddWithValue("@nextDate", temp2);
                    command1.Parameters.AddWithValue("@location", MainWindow.userLocation ?? "");
                    command1.ExecuteNonQuery();

                    MessageBox.Show("Saved Successfully");
                    this.Close();
                }
                else
                    myMsgBoxWarning.ShowD("Some Important Fields are empty");

            }
            catch (Exception ex) { myMsgBoxWarning.ShowD( ex.Message); }
        }

    }
}
