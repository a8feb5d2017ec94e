/*
 * Fills a read-only view of one student. The record's values and the table's column names go into
 * two labels whose lines line up, the stored photo into an image box, and the student's fee
 * deposits into a grid. All three reads run in sequence on the shared remote connection, reusing
 * one command.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Threading;
namespace smartSMS
{
    /// <summary>
    /// Interaction logic for viewFormWindow.xaml
    /// </summary>
    public partial class viewFormWindow : Window
    {
        /// <summary>
        /// Stays -3 when the parameterless constructor is used, so the queries then look up sid -3.
        /// </summary>
        private int stuID = -3;
        public viewFormWindow()
        {
            InitializeComponent();
        }
        public viewFormWindow(int sid)
        {
            stuID = sid;
            InitializeComponent();
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            SqlDataReader dr1 = null;
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();



                SqlCommand command1 = new SqlCommand("select * from dcstudents where sid=" + stuID, garvozaConnection.garvozaConnecRemote);
                dr1 = command1.ExecuteReader();
                lblCols.Content = "";
                lblData.Content = "";


                dr1.Read();

                // Prints columns 0 to 36 one per line, each prefixed with a colon, skipping index
                // 11, which holds the photo bytes.
                for (int i = 0; i < 37; i++)
                {
                    if (i == 11) continue;
                    lblData.Content += ":";
                    lblData.Content += dr1.GetValue(i).ToString();
                    lblData.Content += "\n";
                }

                //photo
                BitmapImage bmpi = new BitmapImage();

                // A NULL photo converts to an empty string and is skipped; otherwise the column is
                // cast to a byte array.
                if (dr1.GetValue(11).ToString() != "")
                {

                    byte[] imagebyte = (byte[])dr1.GetValue(11);
                    using (MemoryStream ms = new MemoryStream(imagebyte))
                    {
                        ms.Position = 0;
                        bmpi.BeginInit();
                        bmpi.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                        // OnLoad decodes the image during EndInit, so the bitmap stays usable
                        // after the using block disposes the stream; Freeze then makes it
                        // read-only.
                        bmpi.CacheOption = BitmapCacheOption.OnLoad;
                        bmpi.UriSource = null;
                        bmpi.StreamSource = ms;
                        bmpi.EndInit();
                        bmpi.Freeze();
                    }
                    imageBox.Source = bmpi;

                }

                // The reader is closed before the command is reused, so a second reader can open
                // on the same connection.
                dr1.Close();

                command1.CommandText = "exec sp_columns [dcstudents]";
                dr1 = command1.ExecuteReader();
                lblCols.Content = "";
                int i1 = 1;
                while (dr1.Read())
                {
                    // Column number 12 is the photo column skipped above, so names and values
                    // share the same lines; index 3 of each sp_columns row is COLUMN_NAME.
                    if (i1 == 12)
                    {
                        i1++;
                        continue;
                    }
                    lblCols.Content += i1 + ". " + dr1.GetValue(3).ToString();
                    lblCols.Content += "\n";
                    i1++;

                }
                dr1.Close();

                SqlDataAdapter adapter = new SqlDataAdapter("select feeid,sname,NowDeposit,slipNo,dateOfDeposit from dcFeeDeposited where sId=" + stuID, garvozaConnection.garvozaConnecRemote);

                DataSet dataset = new DataSet();
                adapter.Fill(dataset, "dcFeeDeposited");
                this.dataGridFee.ItemsSource = dataset.Tables[0].AsDataView();
            }
            catch (Exception ex) { if (dr1 != null) dr1.Close(); myMsgBoxWarning.ShowD( ex.Message); }
        
        }

    }
}
