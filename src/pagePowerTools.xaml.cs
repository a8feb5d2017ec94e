/*
 * A WPF page that fills a course list and a department list for the current user's centre, then
 * moves every student of the chosen course at that centre into the chosen department after a
 * Yes/No confirmation. The lists are read through one shared connection and the update goes
 * through another. Each connection is opened only when it is closed and is left open afterwards.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for pagePowerTools.xaml
    /// </summary>
    public partial class pagePowerTools : Page
    {
        
        public pagePowerTools()
        {
            InitializeComponent();
            
        }

        /// <summary>
        /// The lists are rebuilt each time the page loads, not only when it is constructed.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            getCoursesAndDepartments();
        }

        private void getCoursesAndDepartments()
        {
            try
            {
                // Clearing first keeps repeated loads from adding duplicate entries.
                comboCourses.Items.Clear();
                combodepartment.Items.Clear();
                if (garvozaConnection.garvozaConnecRemoteCopy2.State == System.Data.ConnectionState.Closed)
                {
                    garvozaConnection.garvozaConnecRemoteCopy2.Open();
                }
                SqlCommand myCmd = new SqlCommand("", garvozaConnection.garvozaConnecRemoteCopy2);
                // A null location is sent as an empty string, so both queries then match only rows
                // whose centre is empty.
                myCmd.Parameters.AddWithValue("@centre", (object)MainWindow.userLocation ?? string.Empty);

                myCmd.CommandText = "select distinct scourse from dcstudents where centre=@centre";
                SqlDataReader myReader = myCmd.ExecuteReader();
                while (myReader.Read())
                {
                    comboCourses.Items.Add(myReader.GetValue(0).ToString());
                }
                // The reader is closed so that the same command and @centre parameter can be
                // reused for the department query on this connection.
                myReader.Close();

                myCmd.CommandText = "select dname from departments where dlocation=@centre";
                myReader = myCmd.ExecuteReader();
                while (myReader.Read())
                {
                    combodepartment.Items.Add(myReader.GetValue(0).ToString());
                }
                myReader.Close();
            }
            catch (Exception ex)
            {
                // A failure in either query is only reported, so the lists may be left empty or
                // partly filled.
                MessageBox.Show(ex.Message);
            }
        }

        private void BtnConvertCourseToDepartment_Click(object sender, RoutedEventArgs e)
        {
            // Both lists need a selection; otherwise the user is warned and nothing is changed.
            if (comboCourses.SelectedIndex != -1 && combodepartment.SelectedIndex != -1)
            {
                MessageBoxResult mssgResult = MessageBoxResult.None;
                // No is the default button, so pressing Enter cancels the transfer.
                mssgResult = MessageBox.Show("Are you sure to transfer '" + comboCourses.SelectedValue + "' into '" + combodepartment.SelectedValue + "' department?", "Transfer?", MessageBoxButton.YesNo, MessageBoxImage.Warning, MessageBoxResult.No);
                if (mssgResult == MessageBoxResult.Yes)
                {

                    try
                    {
                        if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                        {
                            garvozaConnection.garvozaConnecRemote.Open();
                        }
                        // This updates every matching student row at the user's centre, not just
                        // one row.
                        SqlCommand myCmd = new SqlCommand("update dcstudents set department=@department where scourse=@course and centre=@centre", garvozaConnection.garvozaConnecRemote);
                        myCmd.Parameters.AddWithValue("@department", Convert.ToString(combodepartment.SelectedValue));
                        myCmd.Parameters.AddWithValue("@course", Convert.ToString(comboCourses.SelectedValue));
                        myCmd.Parameters.AddWithValue("@centre", (object)MainWindow.userLocation ?? string.Empty);

                    // The affected row count is not checked, so the success message appears even
                    // when no rows matched.
                    myCmd.ExecuteNonQuery();
                    MessageBox.Show("Successfully Transferred");
                 


                    }
                    catch (Exception ex)
                    {
                        myMsgBoxWarning.ShowD(ex.Message);
                    }
                }

            }
            else
            {
              myMsgBoxWarning.ShowD("Please select course and department");
            }
        }
    }
}
