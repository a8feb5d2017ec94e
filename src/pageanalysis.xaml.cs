/*
 * Counts active students per course at the user's centre, using the shared remote connection held
 * by garvozaConnection. showChart first reads the distinct course names, then reruns one command
 * per course to get its count, and joins each name with its count into text; any error is shown in
 * a message box.
 */
using System;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for pageAnalysis.xaml
    /// </summary>
    public partial class pageAnalysis : Page
    {
        public pageAnalysis()
        {
            InitializeComponent();
        }

       
      
       

        private void showChart()
        {
            try
            {


                // Opens the shared connection only when it is closed, so an open one is reused.
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                SqlCommand command = new SqlCommand("", garvozaConnection.garvozaConnecRemote);
                command.CommandText = "select distinct scourse from dcstudents where status='ACTIVE' and centre=@centre";
                command.Parameters.AddWithValue("@centre", (object)MainWindow.userLocation ?? string.Empty);
                SqlDataReader reader = command.ExecuteReader();
                string[] courses;
                // Fixed capacity of 100 courses; x counts the filled slots.
                courses = new string[100];
                int x = 0;
                while (reader.Read())
                {
                    courses[x] = reader.GetValue(0).ToString();
                    x++;
                }

                // The reader must be closed before the same connection runs the next query.
                reader.Close();
                int[] processed;
                processed = new int[courses.Length];
                // @course is added once here, and the loop only changes its value while @centre
                // keeps its first value.
                command.Parameters.AddWithValue("@course", string.Empty);
                for (int i = 0; i < x; i++)
                {
                    command.CommandText = "select count(sid) from dcstudents where scourse=@course and  status='ACTIVE' and centre=@centre";
                    command.Parameters["@course"].Value = (object)courses[i] ?? string.Empty;
                    reader = command.ExecuteReader();
                    reader.Read();
                    processed[i] = Convert.ToInt32(reader.GetValue(0).ToString());
                    reader.Close();
                }

                string output;
                output = "";
                for (int i = 0; i < x; i++)
                {
                    // Entries are not separated, e.g. "ART  12MATH  7".
                    output += courses[i] + "  " + processed[i] ;
                }
           
              

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
           
           
        }
    }
}
