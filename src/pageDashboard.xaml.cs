/*
 * Fills a centre's dashboard page with student counts, a course-wise chart, monthly admission
 * figures with growth percentages, pending follow-ups, pending fees and this month's balance, all
 * filtered by MainWindow.userLocation. Page_Loaded drives the sequence: it runs the
 * pending-pictures count synchronously, starts one BackgroundWorker for the active and total
 * counts and another for the course breakdown, then runs getDashData on the UI thread. Each worker
 * writes its results into fields, and its RunWorkerCompleted handler copies them into labels or
 * the chart. The three query paths use three shared connections from garvozaConnection, opening
 * each only when closed and leaving it open afterwards. Monthly figures flow from
 * newAddMonthWiseAndGrowthFunc into fields that showChartMonthWiseGrowht reads.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using smartSMS;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for pageDashboard.xaml
    /// </summary>
    public partial class pageDashboard : Page
    {

        /// <summary>
        /// Always four slots. courseWiseGraphmakerFunction fills them from the first four entries
        /// of its courses array, and the chart receives this array together with
        /// courseWiseChartNumbers.
        /// </summary>
        string[] courseWiseChartNames= new string[4];
        private string[] sdf = { "asf", "hi", "hello", "ram" };
        /// <summary>
        /// Set only by courseWiseGraphmakerFunction, with zero to four counts. It stays null if the
        /// course queries fail before that call, and worker2_RunWorkerCompleted then passes null to
        /// the chart.
        /// </summary>
        private int[] courseWiseChartNumbers;

        public pageDashboard()
        {
            
            InitializeComponent();
        }

        /// <summary>
        /// Counts ACTIVE students of the user's centre whose simage is NULL and shows the number in
        /// lblPicsPending; this runs on the UI thread before any worker starts.
        /// </summary>
        private void getPicsPendingData()
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemoteCopy2.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemoteCopy2.Open();
                SqlCommand sqlCMDAcab = new SqlCommand("", garvozaConnection.garvozaConnecRemoteCopy2);
                sqlCMDAcab.CommandText = "select count(sid) from dcstudents where simage IS NULL and status='ACTIVE' and centre=@centre";
                // String concatenation turns userLocation into a string, and a null location
                // becomes an empty string rather than a DBNull parameter.
                sqlCMDAcab.Parameters.AddWithValue("@centre", "" + MainWindow.userLocation);
                SqlDataReader db = sqlCMDAcab.ExecuteReader();
                // COUNT returns one row even when nothing matches, so Read succeeds and a zero
                // count shows as "0".
                if (db.Read())
                {
                    
                    lblPicsPending.Content = db.GetValue(0).ToString();
                }
                db.Close();
                // Content holds the string produced by ToString, so Equals compares it as a
                // string. Any count other than "0" switches the rectangle to
                // Theme.picPendingGreen, and a zero count leaves the fill unchanged.
                if (!Equals(lblPicsPending.Content, "0"))
                    rectPicPending.Fill = Theme.picPendingGreen;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }


        }
      
        /// <summary>
        /// Admission counts for the current calendar month and the seven before it, written by
        /// newAddMonthWiseAndGrowthFunc. Only the first four are charted; all eight feed the growth
        /// percentages.
        /// </summary>
        int intthisMonthAdd = 0, intLastMonth1Add = 0, intLastMonth2Add = 0, intLastMonth3Add = 0, intLastMonth4Add = 0, intLastMonth5Add = 0, intLastMonth6Add = 0, intLastMonth7Add = 0;
        /// <summary>
        /// alpha takes the current month number once, when the page object is constructed. x, y and
        /// z stay 0 until newAddMonthWiseAndGrowthFunc sets them to the month numbers one, two and
        /// three months back, so chart captions drawn earlier would be empty.
        /// </summary>
        int alpha = MainWindow.ServerDateTime.Month, x, y, z;
        /// <summary>
        /// Runs on worker2's background thread. It collects the distinct courses of ACTIVE students
        /// at the centre, counts each course's students with one query per course, and hands both
        /// arrays to courseWiseGraphmakerFunction.
        /// </summary>
        void funcGetCourseWiseData()
        {
            // Declared outside the try so the catch can close a reader left open by a failed
            // query, freeing the shared connection for later commands.
            SqlDataReader db = null;
            try
            {
                if (garvozaConnection.garvozaConnecRemoteCopy2.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemoteCopy2.Open();
                SqlCommand sqlCMDAcab = new SqlCommand("",garvozaConnection.garvozaConnecRemoteCopy2);
                sqlCMDAcab.CommandText = "select distinct scourse from dcstudents where status='ACTIVE' and centre=@centre";
                sqlCMDAcab.Parameters.AddWithValue("@centre", "" + MainWindow.userLocation);
                db = sqlCMDAcab.ExecuteReader();
                // Holds at most 100 course names. A 101st distinct course throws
                // IndexOutOfRangeException, which the catch reports, and no chart data is
                // produced. Slots past snoOfCourse stay null.
                string[] courses=new string[100];
                int snoOfCourse=0;
                while (db.Read())
                {
                    courses[snoOfCourse] = db.GetValue(0).ToString();
                    snoOfCourse++; 
                    
                }
                db.Close();
                int[] number = new int[snoOfCourse];
                // The @course parameter is added once with a placeholder, and each loop pass only
                // changes its Value. @centre from the first query stays attached, so the same
                // command serves every count.
                sqlCMDAcab.Parameters.AddWithValue("@course", "");

                for(int i=0;i<snoOfCourse;i++)
                {
                    sqlCMDAcab.CommandText = "select count(sid) from dcstudents where scourse=@course and  status='ACTIVE' and centre=@centre";
                    sqlCMDAcab.Parameters["@course"].Value = courses[i];
                    db = sqlCMDAcab.ExecuteReader();
                    db.Read();
                    // number[i] lines up with courses[i]. The two arrays must stay paired, because
                    // the sort later swaps them together.
                    number[i] = Convert.ToInt32(db.GetValue(0).ToString());
                    db.Close();

                    
                }
                // courses is passed at its full length of 100, while number has exactly
                // snoOfCourse entries. The graph function loops on a.Length, not courses.Length.
                courseWiseGraphmakerFunction(number,courses);
            }
            catch (Exception ex)
            {
                if (db != null)
                    db.Close();
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// Sorts counts in descending order, keeping names paired, then reduces them to at most
        /// four chart values. With more than four courses, the fourth slot becomes the sum of the
        /// fourth and all smaller counts, labelled Other. Both argument arrays are modified in
        /// place.
        /// </summary>
        private void courseWiseGraphmakerFunction(int[] a,string[] courses)
        {
            int temp = 0;
            string ssss = "";
            for (int i = 0; i < a.Length; i++)
            {
                // Exchange sort: in pass i, any later larger value is swapped into position i, so
                // that position ends with the largest remaining count. Example: a={5,9,2} with
                // names {A,B,C} becomes {9,5,2} and {B,A,C} in the first pass; later passes change
                // nothing.
                for (int j = i; j < a.Length; j++)
                {
                    if (a[i] < a[j])
                    {
                        temp = a[i];
                        a[i] = a[j];
                        a[j] = temp;
                        // The names are swapped in the same step as the counts, so each label
                        // follows its number.
                        ssss = courses[i];
                        courses[i] = courses[j];
                        courses[j] = ssss;
                    }
                }
            }

            // The chart length is capped at four, and zero courses give an empty array.
            int lenAa=0;
            if(a.Length>4)
            lenAa=4;
            else
                lenAa=a.Length;
            int[] array2=new int[lenAa];



            if (a.Length <= 4)
            {
                for (int i = 0; i < lenAa; i++)
                {
                    array2[i] = a[i];
                }
            }
            else
            {
                int alp;
                for (alp = 0; alp < 3; alp++)
                {
                    array2[alp] = a[alp];
                }
                // Folds every count after the third into a[3]. For sorted a={9,5,4,3,2,1}, a[3]
                // goes 3, 5, 6, so array2 becomes {9,5,4,6}.
                for (int nxt = alp; nxt < a.Length - 1; nxt++)
                {

                    a[alp] += a[nxt + 1];
                }
                // Only the fourth name is replaced, so the summed slot is labelled Other while the
                // top three names remain.
                courses[3] = "Other";
                array2[3] = a[alp];
            }

            courseWiseChartNumbers = array2;

            // Always copies four names, even when there are fewer than four courses. The extra
            // entries come from the null tail of the 100-slot courses array, so names can
            // outnumber values.
            for (int i = 0; i < 4; i++)
            {
                courseWiseChartNames[i] = courses[i];
            }



        }


        /// <summary>
        /// Runs on a thread-pool thread. Results go to fields rather than controls, because WPF
        /// controls belong to the UI thread.
        /// </summary>
        private void worker2_DoWork(object sender, DoWorkEventArgs e)
        {

            funcGetCourseWiseData();

        }

        /// <summary>
        /// BackgroundWorker raises this on the UI thread that called RunWorkerAsync, so the chart
        /// control can be updated here.
        /// </summary>
        private void worker2_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            chartCourseWise.showChart(courseWiseChartNumbers, courseWiseChartNames, "Students Course Wise");
        }

        /// <summary>
        /// Applies theme brushes, then loads the dashboard in a fixed order. The try blocks around
        /// the workers only catch failures while starting them; query errors are handled inside the
        /// worker methods.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Background = null;
            rectAmountExpenses.Fill = Theme.AccentColor;
            rect1.Fill = Theme.menuBGColor;
            rect2.Fill = Theme.AccentColor;
            rectFigures.Fill = Theme.menuBGColor;
            rectPendingFollows.Fill = Theme.AccentColor;
            scrollviewerNewAddAllMonth.Background = Theme.menuBGColor;

            // This must come before worker2 starts, because both use garvozaConnecRemoteCopy2.
            getPicsPendingData();
            try
            {
                // worker fetches the active and total counts on garvozaConnecRemoteCopy, a
                // connection no other path on this page uses.
                BackgroundWorker worker = new BackgroundWorker();
                worker.WorkerReportsProgress = true;
                worker.DoWork += new DoWorkEventHandler(worker_DoWork);
                worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                worker.RunWorkerAsync();
            }
            catch (Exception ex) { MessageBox.Show(ex.Message); }

            try{
            BackgroundWorker worker2 = new BackgroundWorker();
            worker2.WorkerReportsProgress = true;
            worker2.DoWork += new DoWorkEventHandler(worker2_DoWork);
            worker2.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker2_RunWorkerCompleted);
            worker2.RunWorkerAsync(); 
            }
            catch(Exception ex)
            { MessageBox.Show(ex.Message); }

            // This runs on the UI thread, with garvozaConnecRemote, while both workers are still
            // working.
            getDashData();
        }

        /// <summary>
        /// Filled by getActiveAndTotal on the worker thread and copied into labels by
        /// worker_RunWorkerCompleted. They stay empty strings if the queries fail, so the labels
        /// then show nothing.
        /// </summary>
        string intActiveStudentsBygetDashData="";
        string intTotalStudentsBygetDashData = "";
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {

            getActiveAndTotal();

        }

        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {

            lblActiveStudents.Content = intActiveStudentsBygetDashData;
            lblTotalStudents.Content = intTotalStudentsBygetDashData;
            
        }
        private void getActiveAndTotal()
        {
            try
            {




                if (garvozaConnection.garvozaConnecRemoteCopy.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemoteCopy.Open();
                SqlCommand sqlCMDAcab = new SqlCommand("", garvozaConnection.garvozaConnecRemoteCopy);
                sqlCMDAcab.CommandText = "select count(sid) from dcstudents where status='ACTIVE' and centre=@centre";
                sqlCMDAcab.Parameters.AddWithValue("@centre", "" + MainWindow.userLocation);
                SqlDataReader db = sqlCMDAcab.ExecuteReader();
                db.Read();
                intActiveStudentsBygetDashData= db.GetValue(0).ToString();
                db.Close();

                sqlCMDAcab.CommandText = "select count(sid) from dcstudents where centre=@centre";
                db = sqlCMDAcab.ExecuteReader();
                db.Read();
                intTotalStudentsBygetDashData = db.GetValue(0).ToString();
                db.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }


        /// <summary>
        /// Runs on the UI thread and fills the remaining tiles in order. The admission counts must
        /// load before showChartMonthWiseGrowht, because that chart reads the fields and months
        /// newAddMonthWiseAndGrowthFunc sets.
        /// </summary>
        private void getDashData()
        { 
           newAddMonthWiseAndGrowthFunc();
           showChartMonthWiseGrowht();

           getPendingFollows();

           // The birthday list is a separate page hosted inside frameBday.
           pageBirthDayDashBoard obj = new pageBirthDayDashBoard();

           frameBday.Content = obj;

           // The pending-fee page is created here only to compute totals. doThings fills the
           // values read on the next lines, and the page itself is never shown.
           pagePendingFee obj2 = new pagePendingFee();
           obj2.doThings();
           lblPendingAmount.Content = obj2.totalPending.ToString();
           lblPendingStudents.Content = obj2.totalPendingStudents;

           try
           {
               if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                   garvozaConnection.garvozaConnecRemote.Open();

               // First day of the current month as month-01-year; for example, month 3 gives
               // "3-01-" followed by the year. It is concatenated into the SQL text, so the server
               // must read it as month-day-year.
               string monthToday = MainWindow.ServerDateTime.Month + "-01-" + MainWindow.ServerDateTime.Year;
               SqlCommand sqlCMD = new SqlCommand("select sum(edatafee.amount) from edatafee, dcstudents where edatafee.stuid = dcstudents.sid and centre =@centre and depositdate>='" + monthToday + "'", garvozaConnection.garvozaConnecRemote);
               sqlCMD.Parameters.AddWithValue("@centre", "" + MainWindow.userLocation);
               SqlDataReader dbr = sqlCMD.ExecuteReader();
               int feeFromStudent=0 ;
               int feeFromWalkin=0 ;
               int expense=0;
               int bal=0;
               // SUM over no rows yields NULL, and Convert.ToInt32 throws on DBNull.
               // feeFromStudent then keeps its initial 0.
               if(dbr.Read())
               {
                  try
                   { feeFromStudent = Convert.ToInt32(dbr.GetValue(0)); } catch (Exception) { expense = 0; }
               }
               dbr.Close();

               // The same command object is reused, so @centre is still bound. Walk-in fees are
               // matched on flocation and are not joined to students.
               sqlCMD.CommandText = "select sum(amount) from edatadirectfee where flocation=@centre and depositdate>='" + monthToday + "'";
               dbr = sqlCMD.ExecuteReader();
               if (dbr.Read())
               {
                   try
                   { feeFromWalkin = Convert.ToInt32(dbr.GetValue(0)); } catch (Exception) { feeFromWalkin = 0; }
               }
               dbr.Close();
                   sqlCMD.CommandText = "select sum(eamount) from dcexpenses where elocation=@centre and edate>='" + monthToday + "'";
                   dbr = sqlCMD.ExecuteReader();
                   if (dbr.Read())
                   {
                       try
                       { expense = Convert.ToInt32(dbr.GetValue(0)); } catch (Exception) { expense = 0; }
                   }
                   dbr.Close();
                   // Balance for the month so far is student fees plus walk-in fees minus
                   // expenses, e.g. 5000 + 1200 - 1500 = 4700.
                   bal = feeFromStudent + feeFromWalkin - expense;
                   lblBalance.Content = bal.ToString();
               


           }
           catch (Exception ex)
           {

               // Any failure in the three queries sets the balance to 0 and reports through
               // myMsgBoxWarning; totals already read are discarded.
               lblBalance.Content = "0";
               myMsgBoxWarning.ShowD(ex.Message);


           }

        }

        int snoOfPendingFollowUp;
        /// <summary>
        /// Counts ACTIVE enquiries at the centre whose nextFollowDate is today or earlier, shows
        /// the number and picks an icon. Today is built as month-day-year without padding, e.g.
        /// month 7 day 4 gives "7-4-" plus the year.
        /// </summary>
        private void getPendingFollows()
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
            SqlCommand sqlCMDAcab = new SqlCommand("",garvozaConnection.garvozaConnecRemote);
            string monthToday = MainWindow.ServerDateTime.Month + "-" + MainWindow.ServerDateTime.Day + "-" + MainWindow.ServerDateTime.Year;
            
            sqlCMDAcab.CommandText = "select count(eid) from enqTable where estatus='ACTIVE' and nextFollowDate <='" + monthToday + "' and eLocation=@centre";
            sqlCMDAcab.Parameters.AddWithValue("@centre", "" + MainWindow.userLocation);
            SqlDataReader db = sqlCMDAcab.ExecuteReader();
            // This local x hides the field x used for chart month names, so the field is untouched
            // here.
            int x= 0;
            if (db.Read())
            {
                lblPendingFollows.Content = db.GetValue(0).ToString() ;
                x = Convert.ToInt32(db.GetValue(0).ToString());
            }
            db.Close();
            // Zero pending follow-ups shows the success icon; one or more shows the warning icon.
            // Both images load from relative paths under images.
            if (x < 1)
            {
                picBoxPeFollowUps.Source = new BitmapImage(new Uri("\\images\\successicon.png", UriKind.Relative));
            }
            else
            {
                picBoxPeFollowUps.Source = new BitmapImage(new Uri("\\images\\warningicon.png", UriKind.Relative));
            }
            }
            catch (Exception ex)
            {

                // On failure the count shows 0, and the icon keeps whatever it had before.
                lblPendingFollows.Content="0";
               myMsgBoxWarning.ShowD(ex.Message);

               
            }
        }

        /// <summary>
        /// Charts new admissions for this month and the previous three, newest first. Captions use
        /// alpha for the current month and x, y, z for the earlier months.
        /// </summary>
        private void showChartMonthWiseGrowht()
        {
            int[] inputArray ={ intthisMonthAdd, intLastMonth1Add, intLastMonth2Add, intLastMonth3Add};
            string[] strarrayy = { getMonthName(alpha), getMonthName(x), getMonthName(y), getMonthName(z), };
            chart1.showChart(inputArray, strarrayy, "New Admissions");


        }
        /// <summary>
        /// Maps 1 to 12 to English month names. Any other value, such as the 0 that x, y and z hold
        /// before they are set, gives an empty string.
        /// </summary>
        private string getMonthName(int n)
        {
            switch(n)
            {
                case 1:return "January";
                case 2:return "February";
                case 3:return "March";
                case 4:return "April";
                case 5:return "May";
                case 6:return "June";
                case 7:return "July";
                case 8:return "August";
                case 9:return "September";
                case 10:return "October";
                case 11:return "November";
                case 12:return "December";
                default: return "";
                     
            }
        }
        /// <summary>
        /// Counts admissions by doadd for the current month and each of the seven calendar months
        /// before it. It writes each count and its month-and-year caption to labels, stores the
        /// counts in fields, then derives month-over-month growth percentages. Each earlier window
        /// runs from the first of its month up to, but not including, the first of the following
        /// month.
        /// </summary>
        private void newAddMonthWiseAndGrowthFunc()
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                SqlCommand sqlCMD1 = new SqlCommand("",garvozaConnection.garvozaConnecRemote);
                sqlCMD1.Parameters.AddWithValue("@centre", "" + MainWindow.userLocation);

                SqlDataReader sqlDR1 = null;
                string tempA = "";
                string thisMonthFirstDate = MainWindow.ServerDateTime.Month + "-01-" + MainWindow.ServerDateTime.Year;
                // The current month has only a lower bound, so any doadd later than today is
                // counted here too.
                sqlCMD1.CommandText = "select count(sid) from dcstudents where doadd>='" + thisMonthFirstDate + "' and centre=@centre";
                sqlDR1 = sqlCMD1.ExecuteReader();
                sqlDR1.Read();
                lblNewThisMonth.Content = sqlDR1.GetValue(0).ToString();
                intthisMonthAdd = Convert.ToInt32(sqlDR1.GetValue(0).ToString());
                sqlDR1.Close();

                DateTime dtf = MainWindow.ServerDateTime;
                string lowerMonthDate = "";
                int azz = -1;
                int bzz = -1;
                // Stepping back one month moves to December of the previous year only when the
                // current month is January.
                if (dtf.Month > 1)
                {
                    lowerMonthDate = (dtf.Month - 1) + "-01-" + dtf.Year;
                    azz = dtf.Month - 1;
                    bzz = dtf.Year;
                }
                else
                {
                    lowerMonthDate = "12-01-" + (dtf.Year-1);
                    azz = 12;
                    bzz = dtf.Year-1;
                }

                // The month numbers one, two and three months back go to the fields x, y and z for
                // the chart captions.
                x = azz;
                sqlCMD1.CommandText = "select count(sid) from dcstudents where doadd< '" + thisMonthFirstDate + "' and doadd>='" + lowerMonthDate + "' and centre=@centre";
                sqlDR1 = sqlCMD1.ExecuteReader();
                sqlDR1.Read();
                lblNewLastMonth1.Content = sqlDR1.GetValue(0).ToString();
                intLastMonth1Add = Convert.ToInt32(sqlDR1.GetValue(0).ToString());
                sqlDR1.Close();
                lblNameLastMonth1.Content = getMonthName(azz)+", "+bzz;



                string lowerMonthDate1 = "";
                int azz1 = -1;
                int bzz1 = -1;
                // k months back is month - k in the same year when month > k; otherwise it is 12 -
                // k + month in the previous year. Here k = 2, giving 10 + month: month 1 yields 11
                // and month 2 yields 12, both of last year.
                if (dtf.Month > 2)
                {
                    lowerMonthDate1 = (dtf.Month - 2) + "-01-" + dtf.Year;
                    azz1 = dtf.Month - 2;
                    bzz1 = dtf.Year;
                }
                else
                {
                    lowerMonthDate1 = (10 + dtf.Month) + "-01-" + (dtf.Year - 1);
                    azz1 = (10 + dtf.Month);
                    bzz1 = dtf.Year - 1;
                }

                y = azz1;
                // Each window's upper bound is the previous window's lower bound, so the months
                // tile without gaps or overlap.
                sqlCMD1.CommandText = "select count(sid) from dcstudents where doadd< '" + lowerMonthDate + "' and doadd>='" + lowerMonthDate1 + "' and centre=@centre";
                sqlDR1 = sqlCMD1.ExecuteReader();
                sqlDR1.Read();
                lblNewLastMonth2.Content = sqlDR1.GetValue(0).ToString();
                intLastMonth2Add = Convert.ToInt32(sqlDR1.GetValue(0).ToString());
                lblNameLastMonth2.Content =  getMonthName(azz1) + ", " + bzz1;
                sqlDR1.Close();



                string lowerMonthDate2 = "";
                int azz2 = -1;
                int bzz2 = -1;
                // Same rule with k = 3, giving 9 + month: in month 2 this is 11 of the previous
                // year.
                if (dtf.Month > 3)
                {
                    lowerMonthDate2 = (dtf.Month - 3) + "-01-" + dtf.Year;
                    azz2 = (dtf.Month - 3);
                    bzz2 = dtf.Year;
                }
                else
                {
                    lowerMonthDate2 = (9 + dtf.Month) + "-01-" + (dtf.Year - 1);
                    azz2 = (9 + dtf.Month);
                    bzz2 = dtf.Year - 1;
                }
                z = azz2;
                sqlCMD1.CommandText = "select count(sid) from dcstudents where doadd< '" + lowerMonthDate1 + "' and doadd>='" + lowerMonthDate2 + "' and centre=@centre";
                sqlDR1 = sqlCMD1.ExecuteReader();
                sqlDR1.Read();
                lblNewLastMonth3.Content = sqlDR1.GetValue(0).ToString();
                intLastMonth3Add = Convert.ToInt32(sqlDR1.GetValue(0).ToString());
                lblNameLastMonth3.Content = getMonthName(azz2) + ", " + bzz2;
                sqlDR1.Close();


                string lowerMonthDate3 = "";
                int azz3 = -1;
                int bzz3 = -1;
                // The same pattern continues for four to seven months back, with wrap offsets 8,
                // 7, 6 and 5.
                if (dtf.Month > 4)
                {
                    lowerMonthDate3 = (dtf.Month - 4) + "-01-" + dtf.Year;
                    azz3 = (dtf.Month - 4);
                    bzz3 = dtf.Year;
                }
                else
                {
                    lowerMonthDate3 = (8 + dtf.Month) + "-01-" + (dtf.Year - 1);
                    azz3 = (8 + dtf.Month);
                    bzz3 = dtf.Year - 1;
                }
                 sqlCMD1.CommandText = "select count(sid) from dcstudents where doadd< '" + lowerMonthDate2 + "' and doadd>='" + lowerMonthDate3 + "' and centre=@centre";
                sqlDR1 = sqlCMD1.ExecuteReader();
                sqlDR1.Read();
                lblNewLastMonth4.Content = sqlDR1.GetValue(0).ToString();
                intLastMonth4Add = Convert.ToInt32(sqlDR1.GetValue(0).ToString());
                lblNameLastMonth4.Content = getMonthName(azz3) + ", " + bzz3;
                sqlDR1.Close();

                string lowerMonthDate4 = "";
                int azz4 = -1;
                int bzz4 = -1;
                if (dtf.Month > 5)
                {
                    lowerMonthDate4 = (dtf.Month - 5) + "-01-" + dtf.Year;
                    azz4 = (dtf.Month - 5);
                    bzz4 = dtf.Year;
                }
                else
                {
                    lowerMonthDate4 = (7 + dtf.Month) + "-01-" + (dtf.Year - 1);
                    azz4 = (7 + dtf.Month);
                    bzz4 = dtf.Year - 1;
                }
                sqlCMD1.CommandText = "select count(sid) from dcstudents where doadd< '" + lowerMonthDate3 + "' and doadd>='" + lowerMonthDate4 + "' and centre=@centre";
                sqlDR1 = sqlCMD1.ExecuteReader();
                sqlDR1.Read();
                lblNewLastMonth5.Content = sqlDR1.GetValue(0).ToString();
                intLastMonth5Add = Convert.ToInt32(sqlDR1.GetValue(0).ToString());
                lblNameLastMonth5.Content = getMonthName(azz4) + ", " + bzz4;
                sqlDR1.Close();

                string lowerMonthDate5 = "";
                int azz5 = -1;
                int bzz5 = -1;
                if (dtf.Month > 6)
                {
                    lowerMonthDate5 = (dtf.Month - 6) + "-01-" + dtf.Year;
                    azz5 = (dtf.Month - 6);
                    bzz5 = dtf.Year;
                }
                else
                {
                    lowerMonthDate5 = (6 + dtf.Month) + "-01-" + (dtf.Year - 1);
                    azz5 = (6 + dtf.Month);
                    bzz5 = dtf.Year - 1;
                }

                sqlCMD1.CommandText = "select count(sid) from dcstudents where doadd< '" + lowerMonthDate4 + "' and doadd>='" + lowerMonthDate5 + "' and centre=@centre";
                sqlDR1 = sqlCMD1.ExecuteReader();
                sqlDR1.Read();
                lblNewLastMonth6.Content = sqlDR1.GetValue(0).ToString();
                intLastMonth6Add = Convert.ToInt32(sqlDR1.GetValue(0).ToString());
                lblNameLastMonth6.Content = getMonthName(azz5) + ", " + bzz5;
                sqlDR1.Close();

                string lowerMonthDate6 = "";
                int azz6 = -1;
                int bzz6 = -1;
                if (dtf.Month > 7)
                {
                    lowerMonthDate6 = (dtf.Month - 7) + "-01-" + dtf.Year;
                    azz6 = (dtf.Month - 7);
                    bzz6 = dtf.Year;
                }
                else
                {
                    lowerMonthDate6 = (5 + dtf.Month) + "-01-" + (dtf.Year - 1);
                    azz6 = (5 + dtf.Month);
                    bzz6 = dtf.Year - 1;
                }
                
                sqlCMD1.CommandText = "select count(sid) from dcstudents where doadd< '" + lowerMonthDate5 + "' and doadd>='" + lowerMonthDate6 + "' and centre=@centre";
                sqlDR1 = sqlCMD1.ExecuteReader();
                sqlDR1.Read();
                lblNewLastMonth7.Content = sqlDR1.GetValue(0).ToString();
                intLastMonth7Add = Convert.ToInt32(sqlDR1.GetValue(0).ToString());
                lblNameLastMonth7.Content = getMonthName(azz6) + ", " + bzz6;
                sqlDR1.Close();



                
                // Growth is computed in integer arithmetic before conversion to double, so the
                // percentage is truncated toward zero. Seven admissions against three last month
                // gives (4 * 100) / 3 = 133 %; falling from 3 to 2 gives -33 %.
                try
                {
                    double ddd = ((intthisMonthAdd - intLastMonth1Add) * 100) / intLastMonth1Add;
                    lblThisMonthNewAddGrowth.Content = (ddd) + " %";
                }
                catch (Exception)
                {
                    if (intLastMonth1Add == 0 && intthisMonthAdd == 0)
                        lblThisMonthNewAddGrowth.Content = 0 + " %";
                    else if (intLastMonth1Add == 0 && intthisMonthAdd != 0)
                        lblThisMonthNewAddGrowth.Content = (intthisMonthAdd * 100) + "%";


                }

                // Same calculation for each older pair, each month compared with the month before
                // it.
                try
                {
                    double ddd = ((intLastMonth1Add - intLastMonth2Add) * 100) / intLastMonth2Add;
                    lblLastMonth1NewAddGrowth.Content = ddd + " %";
                }
                catch (Exception)
                {
                    if (intLastMonth2Add == 0 && intLastMonth1Add == 0)
                        lblLastMonth1NewAddGrowth.Content = 0 + " %";
                    else if (intLastMonth2Add == 0 && intLastMonth1Add != 0)
                        lblLastMonth1NewAddGrowth.Content = (intLastMonth1Add * 100) + "%";
                }


                try
                {
                
                    double ddd = ((intLastMonth2Add - intLastMonth3Add) * 100) / intLastMonth3Add;
                    lblLastMonth2NewAddGrowth.Content = (ddd) + " %";
               }

                catch (Exception)
                {
                    if (intLastMonth3Add == 0 && intLastMonth2Add == 0)
                        lblLastMonth2NewAddGrowth.Content = 0 + " %";
                    else if (intLastMonth3Add == 0 && intLastMonth2Add != 0)
                        lblLastMonth2NewAddGrowth.Content = (intLastMonth2Add * 100) + "%";
                }



                try
                {
                    double ddd = ((intLastMonth3Add - intLastMonth4Add) * 100) / intLastMonth4Add;
                    lblLastMonth3NewAddGrowth.Content = (ddd) + " %";
                }
                catch(Exception)
                {
                    if (intLastMonth4Add == 0 && intLastMonth3Add == 0)
                        lblLastMonth3NewAddGrowth.Content = 0 + " %";
                    else if (intLastMonth4Add == 0 && intLastMonth3Add != 0)
                        lblLastMonth3NewAddGrowth.Content = (intLastMonth3Add * 100) + "%";
                }

                try
                {
                    double ddd = ((intLastMonth4Add - intLastMonth5Add) * 100) / intLastMonth5Add;
                    lblLastMonth4NewAddGrowth.Content = ddd.ToString()+" %";
                }
                catch (Exception)
                {
                    if (intLastMonth5Add == 0 && intLastMonth4Add == 0)
                        lblLastMonth4NewAddGrowth.Content = 0 + " %";
                    else if (intLastMonth5Add == 0 && intLastMonth4Add != 0)
                        lblLastMonth4NewAddGrowth.Content = (intLastMonth4Add * 100) + "%";
                }


                try
                {
                    double ddd = ((intLastMonth5Add - intLastMonth6Add) * 100) / intLastMonth6Add;
                    lblLastMonth5NewAddGrowth.Content = ddd + " %";
                }
                catch (Exception)
                {
                    if (intLastMonth6Add == 0 && intLastMonth5Add == 0)
                        lblLastMonth5NewAddGrowth.Content = 0 + " %";
                    else if (intLastMonth6Add == 0 && intLastMonth5Add != 0)
                        lblLastMonth5NewAddGrowth.Content = (intLastMonth5Add * 100) + "%";
                }


                try
                {
                    double ddd = ((intLastMonth6Add - intLastMonth7Add) * 100) / intLastMonth7Add;
                    lblLastMonth6NewAddGrowth.Content = ddd + " %";
                }
                catch (Exception)
                {
                    if (intLastMonth7Add == 0 && intLastMonth6Add == 0)
                        lblLastMonth6NewAddGrowth.Content = 0 + " %";
                    else if (intLastMonth7Add == 0 && intLastMonth6Add != 0)
                        lblLastMonth6NewAddGrowth.Content = (intLastMonth6Add * 100) + "%";
                }



                // The oldest month has no earlier count loaded, so no growth can be computed for
                // it.
                lblLastMonth7NewAddGrowth.Content="N/A";

            }
            catch (Exception ex)
            {

                // A failed query stops the method, leaving later labels and fields at their
                // previous values and skipping all growth figures.
                MessageBox.Show(ex.Message);

            }
        }

        private void frameBday_Navigated(object sender, System.Windows.Navigation.NavigationEventArgs e)
        {

        }
    }
}
