/*
 * Builds a birthday list for the user's centre in ListViewUpcomingBday. On page load,
 * getTodayBdays opens the shared connection if needed and fills the bdayDset field with each
 * student's id and date of birth. It collects the ids whose month and day match the server date,
 * then queries each one for name and photo and adds a round photo, the name and a "Today" label.
 * getUpcomingBdays repeats the per-student part for the next five days, working from the rows
 * already in bdayDset. Failures for one student are caught inside the loop, so the remaining
 * students are still processed; other failures end the load with a message box.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Data.SqlClient;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for pageBirthDayDashBoard.xaml
    /// </summary>
    public partial class pageBirthDayDashBoard : Page
    {
        /// <summary>
        /// Filled by getTodayBdays and then read by both methods. getUpcomingBdays scans its first
        /// table without querying again, so it needs getTodayBdays to have run first.
        /// </summary>
        DataSet bdayDset = new DataSet();
        public pageBirthDayDashBoard()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            getTodayBdays();      
        }

        void getTodayBdays()
        {
            try
            {
                // The shared remote connection is opened only if it is closed and is not closed
                // again here. It therefore stays open for the per-student queries below and for
                // later callers.
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                // Loads just the id and date of birth of every student at the user's centre. Name
                // and photo are fetched later, per match, so students without a birthday today are
                // never asked for their images.
                SqlDataAdapter dapter1 = new SqlDataAdapter(" select sid,dob from dcstudents where centre=@centre", garvozaConnection.garvozaConnecRemote);
                dapter1.SelectCommand.Parameters.AddWithValue("@centre", "" + MainWindow.userLocation);
                dapter1.Fill(bdayDset, "dcstudents");

                // There is room for 150 matches. A 151st would throw IndexOutOfRangeException,
                // which the outer handler reports with no student listed yet, because matching
                // finishes before any item is added.
                int[] bdayDCstudentObjectSid = new int[150];
                DateTime[] upcomingBdays = new DateTime[150];
                Image[] picsObjects = new Image[150];
                int i, count1 = 0;
                string month;
                DateTime todayDat = MainWindow.ServerDateTime;
                todayDat = MainWindow.ServerDateTime;
                for (i = 0; i < bdayDset.Tables[0].Rows.Count; i++)
                {
                    // Today's month and day, e.g. "03-15", so a birth in any year matches today
                    // whatever the culture's date format. A NULL date of birth never matches.
                    month = todayDat.ToString("MM-dd");
                    if (bdayDset.Tables[0].Rows[i][1] is DateTime dob && dob.ToString("MM-dd") == month)
                    {
                        upcomingBdays[count1] = Convert.ToDateTime(bdayDset.Tables[0].Rows[i][1].ToString());
                        // Only the id is used afterwards; it drives the per-student query below.
                        bdayDCstudentObjectSid[count1] = Convert.ToInt32(bdayDset.Tables[0].Rows[i][0].ToString());
                        count1++;

                    }
                }

                 // One command is reused for every match, with its text and parameter reset on
                 // each pass.
                 SqlCommand imageSqlcmd = new SqlCommand("", garvozaConnection.garvozaConnecRemote);
                  SqlDataReader dr2 = null;  

                for (i = 0; i < count1; i++)
                {
                    try
                    {
                        imageSqlcmd.CommandText = "select simage,sname from dcstudents where sid=@sid";
                        // Clearing first keeps exactly one @sid on the command, the current
                        // student's.
                        imageSqlcmd.Parameters.Clear();
                        imageSqlcmd.Parameters.AddWithValue("@sid", bdayDCstudentObjectSid[i]);
                         // A connection without multiple active result sets allows only one open
                         // reader. dr2 is therefore closed on the success path and in both
                         // handlers before the next pass calls ExecuteReader.
                         dr2 = imageSqlcmd.ExecuteReader();
                         // The result of Read is not checked. If the student's row is gone,
                         // GetValue throws, and the per-student handler closes the reader and
                         // skips that student.
                         dr2.Read();
                        Label lblNameOfUpComing = new Label();
                        lblNameOfUpComing.Content =dr2.GetValue(1).ToString();
                        lblNameOfUpComing.FontFamily = new FontFamily("Akrobat Regular");
                        lblNameOfUpComing.FontSize = 12;
                        lblNameOfUpComing.Padding = new Thickness(0);
                        lblNameOfUpComing.Foreground = Theme.fontLightWhiteColor;

                        Label lblDOB = new Label();
                        lblDOB.Content ="Today";
                        lblDOB.FontSize = 10;
                        lblDOB.FontStyle = FontStyles.Italic;
                        lblDOB.Padding = new Thickness();
                        lblDOB.Margin = new Thickness(0, 0, 0, 15);
                        lblDOB.Foreground = Theme.AccentColor;
                        lblDOB.FontFamily = new FontFamily("Myriad Pro Italic");


                        try
                        {
                             // A NULL photo arrives as DBNull, so this cast throws. The handler
                             // below closes the reader, and the student is still listed with a
                             // name and date label but no picture.
                             byte[] grabImage1 = (Byte[])dr2.GetValue(0);
                                    // Closed here because the name and the bytes are now held in
                                    // memory, which frees the connection for the next student's
                                    // reader.
                                    dr2.Close();
                                      Byte[] grabImage = grabImage1;
                                    BitmapImage image = new BitmapImage();
                                    using (var mem = new System.IO.MemoryStream(grabImage))
                                    {
                                        mem.Position = 0;
                                        image.BeginInit();
                                        image.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                                        // OnLoad makes EndInit decode the whole stream at once, so
                                        // the bitmap stays usable after the using block disposes
                                        // the MemoryStream. Freeze then makes it read-only and
                                        // shareable.
                                        image.CacheOption = BitmapCacheOption.OnLoad;
                                        image.UriSource = null;
                                        image.StreamSource = mem;
                                        image.EndInit();
                                        image.Freeze();
                                    }
                                        Image rightImg=new Image();
                                    rightImg.Source = image;
                           Border rightBorder = new Border();
                            // A radius of 100 is more than half of the 80-pixel photo, so the
                            // corners meet and the white backing is drawn round.
                            rightBorder.CornerRadius = new CornerRadius(100);
                            rightBorder.Background = Theme.pureWhite;
                            Grid rightGrid = new Grid();
                            rightBorder.Child = rightGrid;
                            StackPanel rightStackPanel = new StackPanel();
                            // Copies the mask from originalStackPanel so every photo is masked the
                            // same way as that element.
                            rightStackPanel.OpacityMask = originalStackPanel.OpacityMask;
                            rightGrid.Children.Add(rightStackPanel);

                            Image rightImage = new Image();
                            rightImage.Source = image;
                            rightImage.Width = 80;
                            rightImage.Height = 80;
                            rightImage.Stretch = Stretch.Fill;
                            rightStackPanel.Children.Add(rightImage);
                            ListViewUpcomingBday.Items.Add(rightBorder);
                        }
                        catch (Exception)
                        {
                             dr2.Close();
                        }
                        // Added after the photo attempt, so each student appears as two or three
                        // consecutive items. A student whose picture fails still shows the name
                        // and label right after the previous student's items.
                        ListViewUpcomingBday.Items.Add(lblNameOfUpComing);
                        ListViewUpcomingBday.Items.Add(lblDOB);
                       

                    }
                    catch (Exception)
                    {
                         dr2.Close();

                    }


                }
                
            }
            catch (Exception ex)
            {
                // Errors outside the per-student handlers end the whole load, and items already
                // added stay in the list.
                MessageBox.Show(ex.Message); 
            }
    }

        /// <summary>
        /// Lists students whose birthday falls on one of the five days after the server date, with
        /// a smaller photo and the actual date of birth under the name. It reads bdayDset as filled
        /// earlier; if that table is missing, the outer handler shows the error.
        /// </summary>
        void getUpcomingBdays()
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
             
                // There is room for 250 matches across all five days. More would throw and be
                // reported by the outer handler.
                int[] bdayDCstudentObjectSid1 = new int[250];
                DateTime[] upcomingBdays = new DateTime[250];
                Image[] picsObjects = new Image[250];
                int i, count1 = 0;
                string month;
                DateTime todayDat = MainWindow.ServerDateTime;
                todayDat = MainWindow.ServerDateTime;
                // AddDays runs before each scan, so the days covered are one to five days ahead
                // and today is excluded.
                for (int j = 0; j < 5; j++)
                {
                    todayDat = todayDat.AddDays(1);
                    for (i = 0; i < bdayDset.Tables[0].Rows.Count; i++)
                    {
                        // Keeps the first six characters of the culture's short date text and
                        // accepts a row whose date text contains them, so the match depends on the
                        // current short date pattern.
                        month = todayDat.ToShortDateString();
                        month = month.Remove(6, month.Length - 6);
                        // A NULL date of birth turns into empty text, which never contains the
                        // fragment, so that student is skipped.
                        if (bdayDset.Tables[0].Rows[i][1].ToString().Contains(month))
                        {
                            upcomingBdays[count1] = Convert.ToDateTime(bdayDset.Tables[0].Rows[i][1].ToString());
                            bdayDCstudentObjectSid1[count1] = Convert.ToInt32(bdayDset.Tables[0].Rows[i][0].ToString());
                            count1++;

                        }
                    }
                }

                 SqlCommand imageSqlcmd = new SqlCommand("", garvozaConnection.garvozaConnecRemote);
                SqlDataReader dr2 = null;

                for (i = 0; i <count1 ; i++)
                {
                    try
                    {
                        imageSqlcmd.CommandText = "select simage,sname,dob from dcstudents where sid=@sid";
                        imageSqlcmd.Parameters.Clear();
                        imageSqlcmd.Parameters.AddWithValue("@sid", bdayDCstudentObjectSid1[i]);
                          dr2 = imageSqlcmd.ExecuteReader();
                          dr2.Read();
                        Label lblNameOfUpComing = new Label();
                        lblNameOfUpComing.Content = dr2.GetValue(1).ToString();
                        lblNameOfUpComing.FontFamily = new FontFamily("Akrobat Regular");
                        lblNameOfUpComing.FontSize = 12;
                        lblNameOfUpComing.Padding = new Thickness(0);
                        lblNameOfUpComing.Foreground = Theme.fontLightBlackColor;

                        Label lblDOB = new Label();
                         // The third column gives the date shown under the name, formatted with
                         // the current culture's short date pattern.
                         DateTime dtm=Convert.ToDateTime(dr2.GetValue(2).ToString());
                        lblDOB.Content = dtm.ToShortDateString();
                        lblDOB.FontSize = 10;
                        lblDOB.FontStyle = FontStyles.Italic;
                        lblDOB.Padding = new Thickness();
                        lblDOB.Margin = new Thickness(0, 0, 0, 15);
                        lblDOB.Foreground = Theme.AccentColor;
                        lblDOB.FontFamily = new FontFamily("Myriad Pro Italic");


                        try
                        {

                            byte[] grabImage1 = (Byte[])dr2.GetValue(0);
                                    dr2.Close();
                                      Byte[] grabImage = grabImage1;
                                    BitmapImage image = new BitmapImage();
                                    using (var mem = new System.IO.MemoryStream(grabImage))
                                    {
                                        mem.Position = 0;
                                        image.BeginInit();
                                        image.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                                        image.CacheOption = BitmapCacheOption.OnLoad;
                                        image.UriSource = null;
                                        image.StreamSource = mem;
                                        image.EndInit();
                                        image.Freeze();
                                    }
                                        Image rightImg=new Image();
                                    rightImg.Source = image;
                           Border rightBorder = new Border();
                            rightBorder.CornerRadius = new CornerRadius(100);
                            rightBorder.Background = Theme.pureWhite;
                            Grid rightGrid = new Grid();
                            rightBorder.Child = rightGrid;
                            StackPanel rightStackPanel = new StackPanel();
                            rightStackPanel.OpacityMask = originalStackPanel.OpacityMask;
                            rightGrid.Children.Add(rightStackPanel);

                            Image rightImage = new Image();
                            rightImage.Source = image;
                            rightImage.Width = 50;
                            rightImage.Height = 50;
                            rightImage.Stretch = Stretch.Fill;
                            rightStackPanel.Children.Add(rightImage);
                            ListViewUpcomingBday.Items.Add(rightBorder);
                        }
                        catch (Exception )
                        {
                        
                        }
                        ListViewUpcomingBday.Items.Add(lblNameOfUpComing);
                        ListViewUpcomingBday.Items.Add(lblDOB);
                       

                    }
                    catch (Exception ex)
                    {
                         dr2.Close();
                        // A per-student failure shows its message, and the loop continues with the
                        // next student.
                        MessageBox.Show(ex.Message);
                    }
                    // This also closes the reader when the photo handler left it open after a
                    // failed cast. Closing an already closed reader does nothing.
                    dr2.Close();


                }
                
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


    }
}
