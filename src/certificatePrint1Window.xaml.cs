/*
 * Lets a user pick an approved student from their own centre, load that student's record, and
 * preview a certificate drawn over a centre-specific template image. Window_Loaded enables
 * admin-only controls and calls getCertificateLoad, which fills the student and course lists and
 * shows the blank template. btnViewDetails_Click copies the record into the static fields and then
 * calls writeCertiDataToTemplate. That method redraws the whole certificate into the static visual
 * from those fields and the current slider, course, month and date controls. Each of those
 * controls' change handlers calls it again. btnNext_Click stores the chosen sid in a static field
 * and opens certificateImageEditingWindow as a modal dialog.
 */
using System;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for certificatePrint1Window.xaml
    /// </summary>
    public partial class certificatePrint1Window : Window
    {
        /// <summary>
        /// Student values shared between btnViewDetails_Click, which fills them, and
        /// writeCertiDataToTemplate, which draws them. Being static, they keep the last loaded
        /// student across window instances. soOrdo reads "other" until a record is loaded.
        /// </summary>
        public static string certiSid = "", certiName = "",  certiFather = "", certiGender = "", soOrdo="other", certiDoAdd = "", certiRegNo = "", certiCourse="", hisHer="";
        /// <summary>
        /// Replaced only when the loaded record has a photo; otherwise it keeps whatever image it
        /// already held.
        /// </summary>
        public static BitmapImage Stuimage = new BitmapImage();
        SqlDataReader certireader;
        /// <summary>
        /// Re-rendered on every writeCertiDataToTemplate call; RenderOpen discards the previous
        /// drawing.
        /// </summary>
        public static DrawingVisual visual = new DrawingVisual();
        public static DrawingImage certiimage;
       
        /// <summary>
        /// Last session text built by writeCertiDataToTemplate, for example "November 2023 to
        /// February 2024".
        /// </summary>
        string nowSession = "";
        /// <summary>
        /// Admission date of the loaded student; until a record is loaded it is the window's
        /// creation time, so the session starts from the current month.
        /// </summary>
        DateTime tempAddDate=DateTime.Now;
        /// <summary>
        /// Set by btnNext_Click just before the editing window opens; "0" until then.
        /// </summary>
        public static string sid="0";
        public certificatePrint1Window()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Contains is a substring test on the rights string, so any value containing "admin"
        /// enables the issue date, month count, free typing of the sid, and course choice for this
        /// session.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            //For Admins Only
            if (MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("superadmin"))
            {
                dateTimePaickerDateOfIssueCerti.IsEnabled = true;
                txtMonthsCerti.IsEnabled = true;
                comboSidCertificatesRequested.IsEditable = true;
                comboCourseCertificate.IsEnabled = true;
            }
            getCertificateLoad();
        }

        /// <summary>
        /// The grid is made visible only after the student list loads, so if the query throws, the
        /// window stays blank and the error is shown.
        /// </summary>
        private void getCertificateLoad()
        {
            // Declared outside the try so the catch can close a reader left open by a failed read.
            SqlDataReader reader = null;
            try
            {
                // The issue date defaults to the server's date rather than the local clock.
                dateTimePaickerDateOfIssueCerti.Text = MainWindow.ServerDateTime.ToShortDateString();
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                
                // Lists only approved students at the user's centre; a null location is sent as an
                // empty string, which matches only rows whose centre is empty.
                SqlCommand cmd = new SqlCommand("select sid from dcstudents where certiStatus='Approved' and centre=@centre",garvozaConnection.garvozaConnecRemote);
                cmd.Parameters.AddWithValue("@centre", MainWindow.userLocation ?? "");
                reader = cmd.ExecuteReader();
                // Cleared first so a reload does not duplicate entries.
                comboSidCertificatesRequested.Items.Clear();
                while (reader.Read())
                {
                    comboSidCertificatesRequested.Items.Add(reader.GetValue(0).ToString());
                }
                reader.Close();

                // The order matters: btnViewDetails_Click selects these by index 0–4, and
                // comboCourseCertificate_LostFocus matches these exact texts to set the month
                // count.
                comboCourseCertificate.Items.Clear();
                comboCourseCertificate.Items.Add( "120 hrs- Computer Basic Course(3 months)");
                comboCourseCertificate.Items.Add( "Computer Application Course (6 Months)");
                comboCourseCertificate.Items.Add( "Advance Diploma in Computer Application (1 Year)");
                comboCourseCertificate.Items.Add( "Tally ERP 9(3 Months)");
                comboCourseCertificate.Items.Add("Spoken English Course");
                //*** Load the single main template

                BitmapImage bi = new BitmapImage();
                bi.BeginInit();
                // Picks the template by centre name; any other location, including null, falls
                // back to the APS design. Every branch makes the certificate grid visible.
                if (MainWindow.userLocation == "APS")
                {
                    bi.UriSource = new Uri(@"pack://application:,,,/images/cDesignNewAPS.jpg");
                    gridCertificate.Visibility = Visibility.Visible;
                }
                else if (MainWindow.userLocation == "NPB")
                {
                    bi.UriSource = new Uri(@"pack://application:,,,/images/cDesignNewNPB.jpg");
                    gridCertificate.Visibility = Visibility.Visible;
                }
                else if (MainWindow.userLocation == "Chamkaur Sahib")
                {
                    bi.UriSource = new Uri(@"pack://application:,,,/images/cDesignNewCKS.jpg");
                    gridCertificate.Visibility = Visibility.Visible;
                }
                else
                {
                    bi.UriSource = new Uri(@"pack://application:,,,/images/cDesignNewAPS.jpg");
                    gridCertificate.Visibility = Visibility.Visible;
                }
                bi.EndInit();
                imageBoxCertificate.Source = bi;
            }
            catch (Exception ex)
            {
                // Closing the reader frees the shared connection, since a SqlConnection without
                // MARS allows only one open reader.
                if (reader != null)
                    reader.Close();
                myMsgBoxWarning.ShowD(ex.Message);
            }
        }

        private void btnViewDetails_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected or typed, only a warning is shown and nothing is loaded.
            if (comboSidCertificatesRequested.Text != "")
            {
                // Any failure, such as an unknown sid or an unparsable admission date, is
                // swallowed after closing the reader, so the preview simply does not change.
                try
                {
                    if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();
                    
                    SqlCommand mycommand = new SqlCommand("", garvozaConnection.garvozaConnecRemote);
                    // Columns are read by position from select *, so this depends on dcstudents'
                    // column order: 0 sid, 1 name, 2 course, 5 father, 10 gender, 11 photo, 18
                    // admission date, 29 registration number.
                    mycommand.CommandText = "select * from dcstudents where sid=@sid";
                    mycommand.Parameters.AddWithValue("@sid", comboSidCertificatesRequested.Text);
                    certireader = mycommand.ExecuteReader();
                    // The result of Read is not checked; when no row matches, GetValue throws and
                    // control goes to the silent catch.
                    certireader.Read();
                    certiSid = certireader.GetValue(0).ToString();
                    certiName = certireader.GetValue(1).ToString();
                    certiCourse = certireader.GetValue(2).ToString();
                    // A DBNull photo converts to an empty string, so records without a photo skip
                    // decoding.
                    if (certireader.GetValue(11).ToString() != "")
                    {
                        // OnLoad caching reads the whole stream during EndInit, so the stream can
                        // be disposed when the using block ends. Freeze makes the bitmap
                        // immutable.
                        byte[] data = (byte[])certireader.GetValue(11);
                        Stuimage = new BitmapImage();
                        using (MemoryStream memStream = new MemoryStream(data))
                        {
                            memStream.Position = 0;
                            Stuimage.BeginInit();
                            Stuimage.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                            Stuimage.CacheOption = BitmapCacheOption.OnLoad;
                            Stuimage.UriSource = null;
                            Stuimage.StreamSource = memStream;
                            Stuimage.EndInit();
                            Stuimage.Freeze();
                        }
                    }
                    //Arranging courses
                    if (certiCourse.Contains("basic") || certiCourse.Contains("Basic") || certiCourse.Contains("BASIC"))
                    {
                        comboCourseCertificate.SelectedIndex = 0;
                        txtMonthsCerti.Text = "3";
                    }
                    if (certiCourse.Contains("CAC"))
                    {
                        comboCourseCertificate.SelectedIndex = 1;
                        txtMonthsCerti.Text = "6";
                    }
                    if (certiCourse.Contains("ADCA"))
                    {
                        comboCourseCertificate.SelectedIndex = 2;
                        txtMonthsCerti.Text = "12";
                    }
                    if (certiCourse.Contains("Tally") || certiCourse.Contains("TALLY"))
                    {
                        comboCourseCertificate.SelectedIndex = 3;
                        txtMonthsCerti.Text = "3";
                    }
                    if (certiCourse.Contains("Spoken") || certiCourse.Contains("spoken")|| certiCourse.Contains("SPOKEN"))
                    {
                        comboCourseCertificate.SelectedIndex = 4;
                        txtMonthsCerti.Text = "2";
                    }

                    certiFather = certireader.GetValue(5).ToString();
                    
                    certiGender = certireader.GetValue(10).ToString();
                    // Kept as text and converted only after the reader is closed; a value that
                    // cannot be parsed throws into the catch, so no redraw happens.
                    certiDoAdd = certireader.GetValue(18).ToString();

                    certiRegNo = certireader.GetValue(29).ToString();
                    certireader.Close();
                    tempAddDate = Convert.ToDateTime(certiDoAdd);

                    // Names containing "singh", "Singh" or "SINGH" get the "S. " prefix, and all
                    // others get "Sh. ".
                    if (certiFather.Contains("singh") || certiFather.Contains("Singh") || certiFather.Contains("SINGH"))
                        certiFather = "S. " + certiFather;
                    else certiFather = "Sh. " + certiFather;
                    // Only the exact lowercase "male" gives s/o and his; any other value,
                    // including "Male" or an empty string, gives d/o and her.
                    if (certiGender == "male")
                    {
                        soOrdo = "s/o";
                        hisHer = "his";
                    }
                    else
                    {
                        soOrdo = "d/o";
                        hisHer = "her";
                    }
                    
                    writeCertiDataToTemplate();
                }
                catch (Exception) { try { certireader.Close(); } catch (Exception) { } }
            }
            else
            {
                myMsgBoxWarning.ShowD("Please select a student first");
            }
        }

        /// <summary>
        /// Rebuilds the entire certificate on each call: it reloads the template, reads the
        /// position sliders, and draws every text item at fixed or slider-set coordinates into the
        /// shared visual. It then publishes the result as certiimage and shows it in the preview.
        /// </summary>
        private void writeCertiDataToTemplate()
        {
            BitmapImage bi = new BitmapImage();
            bi.BeginInit();
            // The same template as getCertificateLoad chooses for the location.
            if (MainWindow.userLocation == "NPB")
                bi.UriSource = new Uri(@"pack://application:,,,/images/cDesignNewNPB.jpg");
            else if (MainWindow.userLocation == "Chamkaur Sahib")
                bi.UriSource = new Uri(@"pack://application:,,,/images/cDesignNewCKS.jpg");
            else
                bi.UriSource = new Uri(@"pack://application:,,,/images/cDesignNewAPS.jpg");
            bi.EndInit();

            // Each slider value falls back to 1 if reading it throws; the cast truncates, so 352.8
            // becomes 352.
            int certiPointX = 1;
            try
            {
                certiPointX = (int)sliderNameX.Value;
            }
            catch (Exception) { }
            
            int fNamePointX = 1;
            try
            {
                fNamePointX = (int)sliderFNameX.Value;
            }
            catch (Exception) { }

            int sessionPointX = 1;
            try
            {
                sessionPointX = (int)sliderSessionX.Value;
            }
            catch (Exception) { }

            int sessionPointY = 1;
            try
            {
                sessionPointY = (int)sliderSessionY.Value;
            }
            catch (Exception) { }

            int sessionSize = 1;
            try
            {
                sessionSize = (int)sliderSessionSize.Value;
            }
            catch (Exception) { }

            int coursePointX = 1;
            try
            {
                coursePointX = (int)sliderCourseX.Value;
            }
            catch (Exception) { }
            //***The Visual***
            using (DrawingContext dc = visual.RenderOpen())
            {
                // The template is drawn at its own size, so all the text coordinates below are in
                // the template's device-independent units.
                dc.DrawImage(bi, new Rect(0, 0, bi.Width, bi.Height));

                // The name's x comes from a slider while its y is fixed; the father's line below
                // works the same way.
                dc.DrawText(new FormattedText(certiName, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface("Segoe UI Black"), 32, Brushes.DarkCyan), new Point(certiPointX, 352));

                dc.DrawText(new FormattedText(certiFather, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface("Calibri"), 28, Brushes.DarkCyan), new Point(fNamePointX, 421));

                dc.DrawText(new FormattedText(certiRegNo, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface("Segoe UI Black"), 18, Brushes.DarkCyan), new Point(420, 478));

                try
                {
                    // Uses the combo's current text, so a course chosen or typed by hand overrides
                    // the one derived from the record.
                    dc.DrawText(new FormattedText(comboCourseCertificate.Text, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface("Segoe UI Black"), 32, Brushes.DarkCyan), new Point(coursePointX, 506));
                }
                catch (Exception) { }
                dc.DrawText(new FormattedText(soOrdo, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface("Silent Reaction"), 20, Brushes.DarkCyan), new Point(506, 392));

                // Falls back to the current time if the picker text cannot be parsed.
                DateTime theDate = DateTime.Now;
                try
                {
                    theDate = Convert.ToDateTime(dateTimePaickerDateOfIssueCerti.Text);
                }
                catch (Exception) { }
                // Parts are not zero-padded: day 5 of month 3 gives "5-3-" followed by the year.
                string ddMOnthYear = theDate.Day + "-" + theDate.Month + "-" + theDate.Year + " (dd-mm-yyyy)";
                dc.DrawText(new FormattedText(ddMOnthYear, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface("Calibri"), 16, Brushes.DarkCyan), new Point(780, 664));

                // A fresh Random on every redraw means this number changes whenever any control
                // triggers a redraw, and it is not stored anywhere.
                Random r = new Random();
                int uniqueID = r.Next();
                dc.DrawText(new FormattedText(uniqueID.ToString(), System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface("Calibri"), 26, Brushes.DarkCyan), new Point(980, 752));

                dc.DrawText(new FormattedText(hisHer, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface("Vivaldi"), 23, Brushes.DarkCyan), new Point(575, 553));
                // The session end month is the admission month plus the month count, minus one
                // when admission fell on the 1st. Admission on 15 November with 3 months gives
                // 11+3=14, which wraps to 2, so the text reads "November Y to February Y+1".
                // Admission on 1 November gives 11+2=13, which becomes January of the next year.
                string firstMonth = giveMonthName(tempAddDate.Month);
                string secondMonth = "";
                int secondMonthNumber = 0;
                int closingYear = tempAddDate.Year;
                int difference = 1;
                try
                {
                    // A non-numeric month count leaves difference at 1.
                    difference = Convert.ToInt32(txtMonthsCerti.Text);
                }
                catch (Exception) { }
                if (tempAddDate.Day > 1)
                {
                    // For end months past 12 this first gives "invalid month", which the wrap
                    // below recomputes.
                    secondMonth = giveMonthName(tempAddDate.Month + difference);
                    secondMonthNumber = tempAddDate.Month + difference;
                }
                else
                {
                    secondMonth = giveMonthName(tempAddDate.Month + (difference - 1));
                    secondMonthNumber = tempAddDate.Month + (difference - 1);
                }
                // Twelve is subtracted once and the closing year is raised by one; a sum of 24
                // becomes December of the next year.
                if (secondMonthNumber > 12)
                {
                    secondMonthNumber = secondMonthNumber - 12;
                    closingYear++;
                    secondMonth = giveMonthName(secondMonthNumber);
                }
                nowSession = firstMonth + " " + tempAddDate.Year + " to " + secondMonth + " " + closingYear;
                // The session text's position and font size all come from sliders, unlike most
                // other fields.
                dc.DrawText(new FormattedText(nowSession, System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface("Calibri"), sessionSize, Brushes.DarkCyan), new Point(sessionPointX, sessionPointY));

                // The grade is the same fixed text on every certificate.
                dc.DrawText(new FormattedText("Very Good (A Grade)", System.Globalization.CultureInfo.InvariantCulture, FlowDirection.LeftToRight, new Typeface("Calibri"), 22, Brushes.DarkCyan), new Point(747, 554));
            }
            // Read after the using block ends, because the visual's content is committed only when
            // the DrawingContext is closed.
            certiimage = new DrawingImage(visual.Drawing);
            imageBoxCertificate.Source = certiimage;
        }
        /// <summary>
        /// Maps 1–12 to English month names; any other number yields "invalid month".
        /// </summary>
        private string giveMonthName(int m)
        {
            switch (m)
            {
                case 1: return "January";
                case 2: return "February";
                case 3: return "March";
                case 4: return "April";
                case 5: return "May";
                case 6: return "June";
                case 7: return "July";
                case 8: return "August";
                case 9: return "September";
                case 10: return "October";
                case 11: return "November";
                case 12: return "December";
                default: return "invalid month";
            }
        }
        /// <summary>
        /// Sets the month count only when the text exactly matches one of the listed courses; typed
        /// text that matches none keeps the current count. It then redraws.
        /// </summary>
        private void comboCourseCertificate_LostFocus(object sender, RoutedEventArgs e)
        {
            if (comboCourseCertificate.Text == "120 hrs- Computer Basic Course(3 months)")
                txtMonthsCerti.Text = "3";
            else if (comboCourseCertificate.Text == "Computer Application Course (6 Months)")
                txtMonthsCerti.Text = "6";
            else if (comboCourseCertificate.Text == "Advance Diploma in Computer Application (1 Year)")
                txtMonthsCerti.Text = "12";
            else if (comboCourseCertificate.Text == "Tally ERP 9(3 Months)")
                txtMonthsCerti.Text = "3";
            else if (comboCourseCertificate.Text == "Spoken English Course")
                txtMonthsCerti.Text = "2";

            writeCertiDataToTemplate();
        }

        /// <summary>
        /// The new month count is parsed inside writeCertiDataToTemplate, so non-numeric text draws
        /// as a one-month session.
        /// </summary>
        private void txtMonthsCerti_LostFocus(object sender, RoutedEventArgs e)
        {
            writeCertiDataToTemplate();
        }

        private void dateTimePaickerDateOfIssueCerti_CalendarClosed(object sender, RoutedEventArgs e)
        {
            writeCertiDataToTemplate();
        }

        /// <summary>
        /// Each slider handler triggers a full redraw so the preview follows the slider as it
        /// moves.
        /// </summary>
        private void sliderNameX_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            writeCertiDataToTemplate();
        }

        private void sliderFNameX_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            writeCertiDataToTemplate();
        }

        private void sliderCourseX_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            writeCertiDataToTemplate();
        }

        private void sliderSessionX_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            writeCertiDataToTemplate();
        }

        private void sliderSessionSize_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            writeCertiDataToTemplate();
        }

        private void sliderSessionY_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            writeCertiDataToTemplate();
        }

        /// <summary>
        /// Does nothing when no sid is chosen. This window closes only after the modal editing
        /// window returns.
        /// </summary>
        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            if (comboSidCertificatesRequested.Text != "")
            {
                certificatePrint1Window.sid = comboSidCertificatesRequested.Text;
                certificateImageEditingWindow ce = new certificateImageEditingWindow();
                ce.ShowDialog();
                Close();
            }
        }

        
    }
}
