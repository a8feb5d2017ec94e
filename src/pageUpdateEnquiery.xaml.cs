/*
 * Lets the user edit one enquiry row of enqTable, picked by the id given to the constructor and
 * limited to the current user's location. On load the page fills the course combo from dccourses,
 * then copies the stored enquiry into the text boxes, date pickers and radio buttons. The radio
 * Checked handlers keep the chosen interest level and reference medium in two string fields, and
 * the add and remove buttons build a list of courses. saveUpdate checks the fields, joins the
 * courses and writes everything back with one UPDATE, then shows either a success message or the
 * exception text.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for pageUpdateEnquiery.xaml
    /// </summary>
    public partial class pageUpdateEnquiery : Page
    {
        /// <summary>
        /// Enquiry id used by both the SELECT and the UPDATE; it is -1 only until the constructor
        /// stores the id it is given.
        /// </summary>
        int eid = -1;
        /// <summary>
        /// Interest level text, set to LOW, MEDIUM or HIGH by the radio handlers; while it is
        /// empty, validate fails.
        /// </summary>
        string interest = "";
        /// <summary>
        /// Reference medium text set by the medium radio handlers; while it is empty, validate
        /// fails.
        /// </summary>
        string refference = "";
        public pageUpdateEnquiery(int id)
        {
            InitializeComponent();
            this.eid = id;
        }
        /// <summary>
        /// Checks required fields in order and returns false at the first empty one; the father's
        /// name and remarks are not checked. The course check passes when the combo has text or the
        /// list holds at least one course.
        /// </summary>
        bool validate()
        {
            if (txtName.Text == "")
                return false;
            else if (txtContact.Text == "")
                return false;
            else if (txtAddress.Text == "")
                return false;
            else if (comboCourse.Text == "" && listBoxCourses.Items.Count == 0)
                return false;
            else if (interest == "")
                return false;
            else if (refference == "")
                return false;
            else if (dateTimePickerEnqDate.Text == "")
                return false;
            else if (dateTimePickerNextFollowDate.Text == "")
                return false;
            return true;
        }
        /// <summary>
        /// Returns true only after the UPDATE has run. A failed check shows a warning and returns
        /// false, and any exception, such as unparsable picker text or a database error, is shown
        /// and also returns false.
        /// </summary>
        public bool saveUpdate()
        {
            try
            {
                if (validate())
                {
                    // The shared connection is opened here only if it is closed, and it is left
                    // open afterwards.
                    if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();
                    System.Data.SqlClient.SqlCommand cmdI = new System.Data.SqlClient.SqlCommand("", garvozaConnection.garvozaConnecRemote);
                    System.Data.SqlClient.SqlParameter sqlParameter1 = new System.Data.SqlClient.SqlParameter("eName", txtName.Text);
                    System.Data.SqlClient.SqlParameter sqlParameter2 = new System.Data.SqlClient.SqlParameter("fName", txtFname.Text);
                    System.Data.SqlClient.SqlParameter sqlParameter3 = new System.Data.SqlClient.SqlParameter("cont", txtContact.Text);
                    System.Data.SqlClient.SqlParameter sqlParameter4 = new System.Data.SqlClient.SqlParameter("address", txtAddress.Text);
                    String course = "";
                    // An empty list means a single course from the combo; otherwise the items are
                    // joined with commas and no trailing comma, so A, B and C give "A,B,C".
                    if (listBoxCourses.Items.Count == 0)
                        course = comboCourse.Text;
                    else
                    {
                        for (int i = 0; i < listBoxCourses.Items.Count; i++)
                        {
                            course += listBoxCourses.Items[i];
                            if (i != listBoxCourses.Items.Count - 1)
                                course += ",";
                        }
                    }
                    System.Data.SqlClient.SqlParameter sqlParameter5 = new System.Data.SqlClient.SqlParameter("course", course);
                    System.Data.SqlClient.SqlParameter sqlParameter6 = new System.Data.SqlClient.SqlParameter("remarks", txtRemarks.Text);
                    // Picker text is parsed and rewritten as month-day-year without zero padding,
                    // so month 3 and day 5 give "3-5-" followed by the year.
                    DateTime dt = Convert.ToDateTime(dateTimePickerEnqDate.Text);
                    String dtS = dt.Month + "-" + dt.Day + "-" + dt.Year;
                    DateTime nextD = Convert.ToDateTime(dateTimePickerNextFollowDate.Text);
                    String nextDS = nextD.Month + "-" + nextD.Day + "-" + nextD.Year;
                    // The row must match both eid and the user's location, so a row stored under
                    // another location is left unchanged.
                    cmdI.CommandText = "update enqTable set ename=@eName,fname=@fName,eAddress=@address,econt=@cont,ecourse=@course,edate='" + dtS + "',remarks=@remarks,eMedia='" + refference + "',interestLevel='" + interest + "',nextFollowDate='" + nextDS + "' where eid=" + eid + " and eLocation=@loc";
                    cmdI.Parameters.Add(sqlParameter1);
                    cmdI.Parameters.Add(sqlParameter2);
                    cmdI.Parameters.Add(sqlParameter3);
                    cmdI.Parameters.Add(sqlParameter4);
                    cmdI.Parameters.Add(sqlParameter5);
                    cmdI.Parameters.Add(sqlParameter6);
                    // Prefixing an empty string turns userLocation into its text form before it is
                    // bound to @loc.
                    cmdI.Parameters.AddWithValue("@loc", "" + MainWindow.userLocation);
                    cmdI.ExecuteNonQuery();
                    MessageBox.Show("Updated Successfully");
                    return true;
                }
                else
                    myMsgBoxWarning.ShowD("Some Important Fields are missing");
                return false;
            }
            catch (Exception ee)
            {
                MessageBox.Show(ee.Message);
                return false;
            }
        }
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            
        }

        /// <summary>
        /// Applies the theme colour to the header, then loads the courses and the enquiry.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            lblHeader.Background = (Brush)Theme.AccentColor;
            getEnqData();
        }
        /// <summary>
        /// Runs two queries on one command: first the course names for the combo, then the enquiry
        /// row.
        /// </summary>
        void getEnqData()
        {
            System.Data.SqlClient.SqlDataReader dr = null;
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                System.Data.SqlClient.SqlCommand cmdSelect = new System.Data.SqlClient.SqlCommand("select cName from dccourses where clocation=@loc", garvozaConnection.garvozaConnecRemote);
                cmdSelect.Parameters.AddWithValue("@loc", "" + MainWindow.userLocation);
                dr = cmdSelect.ExecuteReader();
                while (dr.Read())
                {
                    comboCourse.Items.Add(dr.GetValue(0).ToString());
                }
                // The first reader is closed before the next ExecuteReader because a SqlConnection
                // by default allows only one open reader at a time.
                dr.Close();
                txtName.Focus();
                // The @loc parameter added above stays on the command and is reused by this second
                // query.
                cmdSelect.CommandText = "select * from enqTable where eid="+eid+" and elocation=@loc";
                dr = cmdSelect.ExecuteReader();
                String medium = "";
                // These locals hide the fields of the same names, so this method never assigns the
                // fields; only the radio handlers do.
                String interest = "";
                if (dr.Read())
                {
                    // Columns are read by position from select *, so the mapping depends on column
                    // order: 1 to 5 are name, father's name, address, contact and course, 6 is the
                    // enquiry date, 7 the medium, 8 the interest, 9 the remarks and 13 the next
                    // follow-up date.
                    txtName.Text = dr.GetValue(1).ToString();
                    txtFname.Text = dr.GetValue(2).ToString();
                    txtAddress.Text = dr.GetValue(3).ToString();
                    txtContact.Text = dr.GetValue(4).ToString();
                    // A stored comma-joined course list lands as one string in the combo text, and
                    // listBoxCourses stays empty.
                    comboCourse.Text = dr.GetValue(5).ToString();
                    DateTime d = Convert.ToDateTime(dr.GetValue(6).ToString());
                    dateTimePickerEnqDate.Text = d.ToShortDateString();
                    medium=dr.GetValue(7).ToString();
                    interest=dr.GetValue(8).ToString();
                    txtRemarks.Text=dr.GetValue(9).ToString();
                    DateTime d1 = Convert.ToDateTime(dr.GetValue(13).ToString());
                    dateTimePickerNextFollowDate.Text = d1.ToShortDateString();
                }
                // If no row matched, every control stays empty and no radio is checked.
                dr.Close();
                // Only an exact stored value checks a radio; any other text leaves that group
                // unchecked.
                if (interest == "LOW")radioLow.IsChecked=true;
                if (interest == "MEDIUM") radioMedium.IsChecked=true;
                if (interest == "HIGH") radioHigh.IsChecked=true;
                if(medium=="Hoarding")radioHoarding.IsChecked=true;
                if(medium=="Wall Poster")radioWallPoster.IsChecked=true;
                if (medium == "Social Media") radioSocialMedia.IsChecked = true;
                if(medium=="Leaflet")radioLeaflet.IsChecked=true;
                if(medium=="Friend")radioFriend.IsChecked=true;
                if(medium=="Staff")radioStaff.IsChecked=true;
                if(medium=="Student")radioStudent.IsChecked=true;
                if(medium=="Seminar")radioSeminar.IsChecked=true;
                if(medium=="Other")radioOther.IsChecked=true;
            }
            catch(Exception e)
            {
                // The reader can still be open if a read threw, so it is closed before the warning
                // is shown.
                if (dr != null)
                    dr.Close();
                myMsgBoxWarning.ShowD(e.Message);
            }
        }
        /// <summary>
        /// Each of the three interest handlers stores the label that saveUpdate writes to
        /// interestLevel.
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

        private void btnSave_Copy_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(interest);
        }

        /// <summary>
        /// Each medium handler stores the text written to eMedia; these strings match the ones
        /// compared in getEnqData, so a loaded value is written back unchanged.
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

        /// <summary>
        /// Adds the combo text to the list unless it is empty or already listed, then clears the
        /// combo. Contains compares strings exactly, so names that differ only in case are both
        /// kept.
        /// </summary>
        private void btnAddCourse_Click(object sender, RoutedEventArgs e)
        {
            if (comboCourse.Text != "" && !listBoxCourses.Items.Contains(comboCourse.Text))
            {
                listBoxCourses.Items.Add(comboCourse.Text);
                comboCourse.Text = "";
            }
        }

        /// <summary>
        /// SelectedIndex is -1 when nothing is selected, and in that case the click does nothing.
        /// </summary>
        private void btnRemoveCourse_Click(object sender, RoutedEventArgs e)
        {
            if (listBoxCourses.SelectedIndex != -1)
                listBoxCourses.Items.RemoveAt(listBoxCourses.SelectedIndex);
        }

    }
}
