/*
 * Records a new enquiry from this page. Radio handlers store the interest level, reference source
 * and enquiry mode in three string fields. The save button checks the form with validate, builds a
 * parameterized insert into enqTable on the shared garvozaConnection.garvozaConnecRemote
 * connection, can send a confirmation SMS, and then calls reset. On load, the page sets the SMS
 * checkbox, fills both date pickers from MainWindow.ServerDateTime, and fills the course combo
 * from dccourses for the user's location.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for pageNewEnq.xaml
    /// </summary>
    /// 
    

    
    public partial class pageNewEnq : Page
    {

        /// <summary>
        /// Set only by the Low, Medium and High radio handlers; an empty value means no level was
        /// chosen, and validate rejects it.
        /// </summary>
        string interest = "";
        /// <summary>
        /// Holds the source label from the reference radio handlers; it is saved to the eMedia
        /// column.
        /// </summary>
        string refference = "";
        /// <summary>
        /// Holds the enquiry mode from the WalkIn, Telephonic and Other1 handlers; it is saved to
        /// enqMode.
        /// </summary>
        string eMode = "";

        public pageNewEnq()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns false at the first empty required value. The course rule passes if the combo has
        /// text or the list holds at least one course. Father's name and remarks are optional.
        /// </summary>
        Boolean validate()
        {
            if (txtName.Text == "")
                return false;
            if (txtContact.Text == "")
                return false;
            if (txtAddress.Text == "")
                return false;
            if (comboCourse.Text == "" && listBoxCourses.Items.Count == 0)
                return false;
            if (interest == "")
                return false;
            if (refference == "")
                return false;
            if (dateTimePickerEnqDate.Text == "")
                return false;
            if (dateTimePickerNextFollowDate.Text == "")
                return false;
            if (eMode == "")
                return false;
            return true;
        }

        /// <summary>
        /// Leaves interest, refference and eMode as they are, so those choices carry over to the
        /// next enquiry. Both dates are set back to their defaults from the server time.
        /// </summary>
        void reset()
        {
            txtName.Text = "";
            txtFname.Text = "";
            txtAddress.Text = "";
            txtContact.Text = "";
            comboCourse.Text = "";
            listBoxCourses.Items.Clear();
            txtRemarks.Text = "";
            dateTimePickerEnqDate.Text = MainWindow.ServerDateTime.ToShortDateString();
            DateTime date1 =MainWindow.ServerDateTime.AddDays(1); ;
            dateTimePickerNextFollowDate.Text = date1.ToShortDateString();
          }



        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
	try
            {

                if (validate())
                {
                    // Opens the shared connection only when it is Closed and leaves it open after
                    // the insert.
                    if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();
                    SqlCommand sqlComm = new SqlCommand("", garvozaConnection.garvozaConnecRemote);
                    SqlParameter param, param1, param2, param3;
                    param = new SqlParameter("eName", txtName.Text);
                    param1 = new SqlParameter("fName", txtFname.Text);
                    param2 = new SqlParameter("cont", txtContact.Text);
                    param3 = new SqlParameter("address", txtAddress.Text);
                    String courses = "";
                    // An empty list means the combo text alone is the course; otherwise the combo
                    // text is ignored.
                    if (listBoxCourses.Items.Count == 0) // single course taken from the combo box
                        courses = comboCourse.Text;
                    else
                    {
                        // Joins the list with commas and adds none after the last item, so items
                        // A, B, C become "A,B,C".
                        for (int i = 0; i < listBoxCourses.Items.Count; i++)
                        {
                            courses = courses + listBoxCourses.Items[i];

                            if (i != listBoxCourses.Items.Count - 1)
                                courses += ",";
                        }
                    }
                    SqlParameter param4 = new SqlParameter("course", courses);
                    SqlParameter param5 = new SqlParameter("remarks", txtRemarks.Text);
                    // Convert.ToDateTime throws on text it cannot parse, which sends control to
                    // the catch below. The date is sent as month-day-year without zero padding, so
                    // the fifth of March becomes "3-5-" followed by the year.
                    DateTime dt = Convert.ToDateTime(dateTimePickerEnqDate.Text);
                    String date = dt.Month + "-" + dt.Day + "-" + dt.Year;

                    dt = Convert.ToDateTime(dateTimePickerNextFollowDate.Text);
                    String nextFollowDate = dt.Month + "-" + dt.Day + "-" + dt.Year;


                    // estatus is always written as the literal 'ACTIVE'. The other values come
                    // from parameters whose names match the @ placeholders.
                    sqlComm.CommandText = "insert into enqTable (ename,fname,eAddress,econt,ecourse,edate,remarks,estatus,elocation,enteryby,eMedia,interestLevel,nextFollowDate,enqMode)values" +
                        "(@eName,@fName,@address,@cont,@course,@eDate,@remarks,'ACTIVE',@location,@entryBy,@media,@interest,@nextFollowDate,@mode)";
                    sqlComm.Parameters.Add(param);
                    sqlComm.Parameters.Add(param1);
                    sqlComm.Parameters.Add(param2);
                    sqlComm.Parameters.Add(param3);
                    sqlComm.Parameters.Add(param4);
                    sqlComm.Parameters.Add(param5);
                    sqlComm.Parameters.AddWithValue("eDate", date);
                    // Concatenating with "" turns a null location or user name into an empty
                    // string rather than a null parameter.
                    sqlComm.Parameters.AddWithValue("location", "" + MainWindow.userLocation);
                    sqlComm.Parameters.AddWithValue("entryBy", "" + MainWindow.userName);
                    sqlComm.Parameters.AddWithValue("media", refference);
                    sqlComm.Parameters.AddWithValue("interest", interest);
                    sqlComm.Parameters.AddWithValue("nextFollowDate", nextFollowDate);
                    sqlComm.Parameters.AddWithValue("mode", eMode);

                    // The row is already stored before any SMS is sent. If the SMS call throws,
                    // the catch runs and reset is skipped, so the saved values stay on screen.
                    sqlComm.ExecuteNonQuery();
                    MessageBox.Show("successfully saved");

                    // IsChecked is a nullable bool, so only an explicit true sends the message.
                    if (chkSendMessage.IsChecked == true)
                    {
                        // to send message
                        string destNum = txtContact.Text;
                        // The text includes the same comma-joined course string that was saved.
                        string text = "Dear " + txtName.Text + ", Thank you for your enquiry in '" + courses + "' Course.";
                        garvozaConnection.sendSMSsingle(destNum, text, "New Enq");
                    }

                    reset();

                }
                else
                    myMsgBoxWarning.ShowD("Some Important Fields are missing");




            }
            catch (Exception ex)
            {
                // Catches any failure in validation output, date parsing, SQL or SMS and shows its
                // message; the form is not cleared.
                MessageBox.Show(ex.Message);
            }
            
        }

        /// <summary>
        /// Runs when the page loads: it applies the theme, then fills the defaults and the course
        /// choices.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            lblHeader.Background = Theme.AccentColor;

            try
            {
                // The checkbox is enabled and pre-checked only when validateForSms(1) returns
                // true; otherwise it keeps its markup state.
                if (garvozaConnection.validateForSms(1))
                {
                    chkSendMessage.IsEnabled = true;
                    chkSendMessage.IsChecked = true;

                }



                // The enquiry date defaults to the server date and the follow-up date to the next
                // day, the same defaults that reset applies.
                dateTimePickerEnqDate.Text = MainWindow.ServerDateTime.ToShortDateString();
                DateTime date1 = MainWindow.ServerDateTime.AddDays(1); ;
                dateTimePickerNextFollowDate.Text = date1.ToShortDateString();


                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                // Loads only the courses whose clocation matches the logged-in user's location.
                SqlCommand sqlComm = new SqlCommand("select cName from dccourses where clocation=@location", garvozaConnection.garvozaConnecRemote);
                sqlComm.Parameters.AddWithValue("location", "" + MainWindow.userLocation);
                SqlDataReader sqlRead = sqlComm.ExecuteReader();
                while (sqlRead.Read())
                {
                    comboCourse.Items.Add(sqlRead.GetValue(0).ToString());
                }
                // Closing the reader frees the shared connection for the later insert, because a
                // SqlConnection allows only one open reader unless multiple active result sets are
                // enabled.
                sqlRead.Close();
                txtName.Focus();
            }

            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }

         }

        /// <summary>
        /// Each interest radio overwrites the same field, so the last one checked wins.
        /// </summary>
        private void radioLow_Checked(object sender, RoutedEventArgs e)
        {
            interest = "LOW";
        }

        private void radioMedium_Checked(object sender, RoutedEventArgs e)
        {

            interest = "MEDIUM";

        }

        private void radioHigh_Checked(object sender, RoutedEventArgs e)
        {
            interest = "HIGH";
        }

        /// <summary>
        /// Shows the interest value currently held in the field.
        /// </summary>
        private void btnSave_Copy_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(interest);
        }

        /// <summary>
        /// Each reference-source radio writes its fixed label into refference, and the last one
        /// checked wins.
        /// </summary>
        private void radioHoarding_Checked(object sender, RoutedEventArgs e)
        {
         
            refference = "Hoarding";
        }

        private void radioWallPoster_Checked(object sender, RoutedEventArgs e)
        {
            refference = "Wall Poster";
        }

        private void radioSocialMedia_Checked(object sender, RoutedEventArgs e)
        {
            refference = "Social Media";
        }

        private void radioLeaflet_Checked(object sender, RoutedEventArgs e)
        {
            refference = "Leaflet";
        }

        private void radioFriend_Checked(object sender, RoutedEventArgs e)
        {
            refference = "Friend";
        }

        private void radioStaff_Checked(object sender, RoutedEventArgs e)
        {
            refference = "Staff";
        }

        private void radioStudent_Checked(object sender, RoutedEventArgs e)
        {
            refference = "Student";
        }

        private void radioSeminar_Checked(object sender, RoutedEventArgs e)
        {
            refference = "Seminar";
        }

        private void radioOther_Checked(object sender, RoutedEventArgs e)
        {
            refference = "Other";
        }

        private void btnAddCourse_Click(object sender, RoutedEventArgs e)
        {
            // Adds the combo text only if it is non-empty and not already in the list, using an
            // exact string match, then clears the combo so the next course can be typed or picked.
            if (comboCourse.Text != "" && !listBoxCourses.Items.Contains(comboCourse.Text))
            {
                listBoxCourses.Items.Add(comboCourse.Text);
                comboCourse.Text = "";
            }
        }

        private void btnRemoveCourse_Click(object sender, RoutedEventArgs e)
        {
            // A SelectedIndex of -1 means nothing is selected, so there is nothing to remove.
            if (listBoxCourses.SelectedIndex != -1)
            {
              
                    listBoxCourses.Items.RemoveAt(listBoxCourses.SelectedIndex);
               
            }
        }

        /// <summary>
        /// These mode handlers write to eMode, so the "Other" stored here is separate from the
        /// reference "Other" in refference.
        /// </summary>
        private void radioWalkIn_Checked(object sender, RoutedEventArgs e)
        {
            eMode = "WalkIn";
        }

        private void radioTelephonic_Checked(object sender, RoutedEventArgs e)
        {
            eMode = "Telephonic";
        }

        private void radioOther1_Checked(object sender, RoutedEventArgs e)
        {
            eMode = "Other";
        }
    }
}
