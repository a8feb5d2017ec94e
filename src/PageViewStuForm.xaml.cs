/*
 * Shows one student's full record on a WPF page. On load it reads the student row that matches the
 * id given to the constructor and the current user's centre. It fills labels and the photo from
 * fixed column positions, then looks up the batch room and timing, the fee total and the payment
 * count, and binds the list of fee payments to a grid. All queries share one remote connection,
 * which is opened here if closed and left open. Any failure outside the inner guarded blocks stops
 * loading and shows its message in a warning box.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Data.SqlClient;
using System.Data;

namespace smartSMS
{
    public partial class pageViewStuForm : Page
    {
        private int sid = -1;

        public pageViewStuForm(int id)
        {
            this.InitializeComponent();
            sid = id;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Stays 0 unless the row supplies a batch, and 0 skips the batch lookup.
            int batchId = 0;
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();

                SqlCommand command = new SqlCommand("select * from dcstudents where sid=@sid and centre=@centre", garvozaConnection.garvozaConnecRemote);
                command.Parameters.AddWithValue("@sid", sid);
                // A null location is sent as an empty string, so the row matches only a centre
                // stored as empty.
                command.Parameters.AddWithValue("@centre", MainWindow.userLocation ?? "");
                // Columns are read by position, so they depend on the column order of dcstudents;
                // if no row matches, the labels stay as they are but the fee queries still run.
                SqlDataReader reader = command.ExecuteReader();
                if (reader.Read())
                {
                    lblName.Content = reader.GetValue(1).ToString();
                    lblCourse.Content = "Course: " + reader.GetValue(2).ToString();
                    lblVill.Content = reader.GetValue(3).ToString();
                    lblCont.Content = reader.GetValue(4).ToString();
                    string fs = reader.GetValue(10).ToString();
                    string fn = reader.GetValue(5).ToString();
                    if (fs.ToUpper() == "MALE")
                        lblFname.Content = "S/o " + fn;
                    else
                        lblFname.Content = "D/o " + fn;
                        // Runs for both genders, since only the line before belongs to the else.
                        lblMname.Content = "Mother Name: " + reader.GetValue(6).ToString();
                    // A null date becomes an empty string, which Convert.ToDateTime rejects, so
                    // the outer catch shows the error and no later field is filled.
                    DateTime time = Convert.ToDateTime(reader.GetValue(7).ToString());
                    lblDOB.Content = time.ToShortDateString();
                    lblCont2.Content = reader.GetValue(8).ToString();
                    lbleMail.Content = reader.GetValue(9).ToString();

                    try //Image might be corrupted
                    {
                        // A null photo fails this cast and, like bytes that can't be decoded, is
                        // swallowed, leaving the previous image in place.
                        byte[] pic = (byte[])(reader.GetValue(11));
                        BitmapImage iSource = new BitmapImage();
                        using (MemoryStream ms = new MemoryStream(pic))
                        {
                            ms.Position = 0;

                            iSource.BeginInit();
                            iSource.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                            // OnLoad decodes the whole stream during EndInit, so the image stays
                            // valid after the using block disposes the stream; Freeze then makes
                            // it read-only.
                            iSource.CacheOption = BitmapCacheOption.OnLoad;
                            iSource.UriSource = null;
                            iSource.StreamSource = ms;
                            iSource.EndInit();
                            iSource.Freeze();
                        }
                        picBoxUser.Source = iSource;
                    }
                    catch (Exception) { }
                    lblPO.Content = reader.GetValue(12).ToString();
                    lblTehsil.Content = reader.GetValue(13).ToString();
                    lblDist.Content = reader.GetValue(14).ToString();
                    lblCategory.Content = reader.GetValue(15).ToString();
                    lblPIN.Content = reader.GetValue(16).ToString();
                    lblQuali.Content = reader.GetValue(17).ToString();
                    DateTime time2 = Convert.ToDateTime(reader.GetValue(18).ToString());
                    lblAddDate.Content = time2.ToShortDateString();
                    DateTime time3 = Convert.ToDateTime(reader.GetValue(19).ToString());
                    lblJoinDate.Content = time3.ToShortDateString();
                    lblIsAlreadyStu.Content = reader.GetValue(22).ToString();
                    lblStatus.Content = reader.GetValue(23).ToString();
                    lblEntryBy.Content = reader.GetValue(28).ToString();
                    lblRegNo.Content = reader.GetValue(29).ToString();
                    lblCertiStatus.Content = reader.GetValue(30).ToString();
                    lblState.Content = reader.GetValue(31).ToString();
                    lblRemarks.Content = reader.GetValue(32).ToString();
                    lblAdharNo.Content = reader.GetValue(33).ToString();
                    // Fee and batch columns are read in their own guard: if one fails, fields
                    // already set keep their values, later ones are skipped, and batchId may stay
                    // 0.
                    try
                    {
                        lblAddFee.Content = reader.GetValue(35).ToString();
                        lblFeeMode.Content = reader.GetValue(20).ToString();
                        lblFee.Content = reader.GetValue(21).ToString();
                        lblExamFee.Content = reader.GetValue(41).ToString();
                        lblDuration.Content = reader.GetValue(42).ToString();
                        lblDurationType.Content = reader.GetValue(43).ToString();
                        lblRefference.Content = reader.GetValue(36).ToString();
                        batchId=Convert.ToInt32( reader.GetValue(44).ToString());
                    }
                    catch (Exception) { }
                    
                }
                // The reader must be closed before the same command and connection run the next
                // query.
                reader.Close();
                if (batchId != 0)
                {
                    command.CommandText = "select rooms.roomname,batches.timing from rooms,batches where batches.bid=@bid and rooms.rid=batches.rid";
                    // The command still carries @sid and @centre, and @bid is added alongside
                    // them.
                    command.Parameters.AddWithValue("@bid", batchId);
                    reader = command.ExecuteReader();
                    if (reader.Read())
                    {
                        lblBatch.Content =reader.GetValue(0).ToString()+" : "+ reader.GetValue(1);
                    }
                    reader.Close();
                }
                // Reuses the @sid parameter already on the command.
                command.CommandText = "select sum(amount) from edatafee where stuid=@sid";
                reader = command.ExecuteReader();
                if (reader.Read())
                    lblTotalSubmitted.Content = reader.GetValue(0).ToString();
                // SUM over no rows gives NULL, whose string is empty, so a student with no
                // payments shows 0.
                if (lblTotalSubmitted.Content.ToString() == "")
                    lblTotalSubmitted.Content = "0";
                reader.Close();


                command.CommandText = "select count(stuid) from edatafee where stuid=@sid";
                reader = command.ExecuteReader();
                if (reader.Read())
                    lblNoOfPayments.Content = reader.GetValue(0).ToString();
                reader.Close();


                // Uses a separate adapter with its own @sid parameter; the column aliases become
                // the grid headers.
                SqlDataAdapter adapt1 = new SqlDataAdapter("select amount as Fee,receiptno as 'Slip No',depositdate as Date from edatafee where stuid=@sid", garvozaConnection.garvozaConnecRemote);
                adapt1.SelectCommand.Parameters.AddWithValue("@sid", sid);
                DataSet data1 = new DataSet();
                adapt1.Fill(data1, "edatafee");
                dataGridView.ItemsSource = data1.Tables[0].AsDataView();


            }
            catch (Exception ex)
            {
                myMsgBoxWarning.ShowD(ex.Message);
            }
        }

    }
}
