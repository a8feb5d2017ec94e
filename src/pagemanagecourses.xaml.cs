/*
 * Manages courses for the signed-in user's location on a WPF page, through the shared SQL Server
 * connection garvozaConnection.garvozaConnecRemote. On load it fills the course picker and both
 * department pickers. The create form is checked by validate and written by btnSave_Click. Picking
 * a course loads its row into the read-only view form and stores its id in IdOfSelectedProgramme;
 * Edit unlocks that form, and Save or Delete then write by that id. The database methods open the
 * connection only when it is closed, and the LostFocus handlers reject non-numeric input before
 * the validators run.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for pagemanagecourses.xaml
    /// </summary>
    public partial class pageManageCourses : Page
    {
        /// <summary>
        /// Primary key (cID) of the course loaded into the view form; -1 means none is loaded.
        /// comboSelectCourse_SelectionChanged sets it, and the delete, the update and the update's
        /// duplicate-name check all put it into their SQL.
        /// </summary>
        int IdOfSelectedProgramme = -1;
        public pageManageCourses()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Colours both section headers from the shared theme, then loads the course names and the
        /// department names. Both loads close the connection when they succeed, so the second load
        /// reopens it.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            lblCreateCourseHead.Background = Theme.AccentColor;
            lblViewCourseHead.Background = Theme.AccentColor;
            getCourseData();
            getDepartments();
        }

        /// <summary>
        /// Fills both department pickers with the names of departments at the user's location, so
        /// the create and edit forms offer the same choices. Clearing them first keeps a reload
        /// from adding duplicates. Any exception ends the load without a message and leaves
        /// whatever items were added before it.
        /// </summary>
        private void getDepartments()
        {
            comboSelecDepartment.Items.Clear();
            comboEditDepartment.Items.Clear();
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                SqlCommand cmd = new SqlCommand("select dname from departments where dlocation=@dLocation", garvozaConnection.garvozaConnecRemote);
                // The ?? fallback keeps a null out of AddWithValue, because SQL Server reports a
                // parameter whose value is null (rather than DBNull) as not supplied.
                cmd.Parameters.AddWithValue("@dLocation", Convert.ToString(MainWindow.userLocation) ?? "");
                SqlDataReader sdr = cmd.ExecuteReader();
                while (sdr.Read())
                {
                    comboSelecDepartment.Items.Add(sdr.GetValue(0).ToString());
                    comboEditDepartment.Items.Add(sdr.GetValue(0).ToString());
                }
                sdr.Close();
                garvozaConnection.garvozaConnecRemote.Close();
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Returns the view side to its idle state (buttons off, fields blank, fee mode unchecked,
        /// department picker locked) and reloads the course names for the location. Create, update
        /// and delete all refresh the page through this method. IdOfSelectedProgramme is left
        /// unchanged here.
        /// </summary>
        private void getCourseData()
        {
            btnVdel.IsEnabled = false;
            btnVEDIT.IsEnabled = false;
            btnVSave.IsEnabled = false;
            // If a course was selected, clearing the items raises SelectionChanged with index -1,
            // which the handler's -1 check ignores.
            comboSelectCourse.Items.Clear();
            comboEditDepartment.IsEnabled = false;
            comboEditDepartment.Text = "";
            comboSelectCourse.Text = "";
            comboSelectCourse.IsEnabled = true;
            txtVCName.Text = "";
            txtVCduration.Text = "";
            txtVCFee.Text = "";
            txtVCregFee.Text = "";
            radioVFull.IsChecked = false;
            radioVMonthly.IsChecked = false;
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                SqlCommand cmd = new SqlCommand("select cName from dcCourses where cLocation=@cLocation", garvozaConnection.garvozaConnecRemote);
                cmd.Parameters.AddWithValue("@cLocation", Convert.ToString(MainWindow.userLocation) ?? "");
                SqlDataReader sdr = cmd.ExecuteReader();
                while (sdr.Read())
                {
                    comboSelectCourse.Items.Add(sdr.GetValue(0).ToString());
                }
                sdr.Close();
                garvozaConnection.garvozaConnecRemote.Close();
            }
            catch (Exception e1)
            {
                MessageBox.Show(e1.Message);
                // This closes the connection on the failure path, so the next caller's Closed
                // check opens it again.
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Open)
                    garvozaConnection.garvozaConnecRemote.Close();

            }
        }

        /// <summary>
        /// Creates a course once validate passes. It reads every course at the user's location and
        /// compares each name with the typed one. The insert runs only if none matches.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (validate())
            {
                try
                {
                    if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();

                    SqlCommand cmdcheck = new SqlCommand("select * from dcCourses where cLocation=@cLocation", garvozaConnection.garvozaConnecRemote);
                    cmdcheck.Parameters.AddWithValue("@cLocation", Convert.ToString(MainWindow.userLocation) ?? "");
                    SqlDataReader sdrcheck = cmdcheck.ExecuteReader();
                    bool flag = false;
                    while (sdrcheck.Read())
                    {
                        // Ordinal 1 is the course name, the same column the selection handler puts
                        // into txtVCName. The == comparison is ordinal and case-sensitive, so
                        // "Math" does not match "math" or "Math ".
                        if (sdrcheck.GetValue(1).ToString() == txtCname.Text)
                        {
                            flag = true;
                        }
                    }
                    sdrcheck.Close();
                    if (!flag)
                    {

                        // validate has already made sure one radio button is checked, so anything
                        // other than Monthly is stored as Full.
                        string selectedMode;
                        if (radioMonthly.IsChecked == true)
                            selectedMode = "Monthly";
                        else
                            selectedMode = "Full";

                        SqlParameter param1 = new SqlParameter("cName", txtCname.Text);
                        SqlParameter param2 = new SqlParameter("cDuration", txtCduration.Text);
                        SqlParameter param3 = new SqlParameter("cFee", txtCFee.Text);
                        SqlParameter param4 = new SqlParameter("cAddFee", txtCregFee.Text);
                        // The combo items were added as plain strings and no value path is set, so
                        // SelectedValue is the department name itself.
                        SqlParameter param5 = new SqlParameter("cDepart", comboSelecDepartment.SelectedValue);
                        SqlParameter param6 = new SqlParameter("cLocation", Convert.ToString(MainWindow.userLocation) ?? "");
                        // Duration and both fees are sent as the raw text-box strings. The
                        // LostFocus handlers are what keep them whole numbers.
                        SqlCommand cmd = new SqlCommand("insert into dcCourses (cName,duration,feemode,fee,addFee,cLocation,department) values (@cName,@cDuration,\'" + selectedMode + "\',@cFee,@cAddFee,@cLocation,@cDepart)", garvozaConnection.garvozaConnecRemote);
                        cmd.Parameters.Add(param1);
                        cmd.Parameters.Add(param2);
                        cmd.Parameters.Add(param3);
                        cmd.Parameters.Add(param4);
                        cmd.Parameters.Add(param5);
                        cmd.Parameters.Add(param6);
                        cmd.ExecuteNonQuery();
                        MessageBox.Show("Successfully created a new Course");
                        // reset clears the create form and getCourseData refreshes the picker so
                        // the new course shows up. getCourseData also closes the connection, and
                        // calling Close again on a closed SqlConnection does nothing.
                        reset();
                        getCourseData();
                        garvozaConnection.garvozaConnecRemote.Close();
                    }
                    else
                    {
                        MessageBox.Show("This Course name already exists");
                    }
                }
                catch (Exception e1)
                {
                    MessageBox.Show(e1.Message);
                }
            }
        }
        
        /// <summary>
        /// Clears the create form. The registration fee goes back to "0" rather than blank, the
        /// same default txtCregFee_LostFocus restores on bad input.
        /// </summary>
        private void reset()
        {
            txtCname.Text = "";
            txtCduration.Text = "";
            txtCFee.Text = "";
            txtCregFee.Text = "0";
            radioMonthly.IsChecked = false;
            radioFull.IsChecked = false;
        }

        /// <summary>
        /// Checks the create form in a fixed order and shows a message for the first failure only.
        /// It returns true only when all six checks pass. It checks only that values are present;
        /// the LostFocus handlers check their numeric form.
        /// </summary>
        private bool validate()
        {
            if (txtCname.Text == "")
            {
                MessageBox.Show("Course name can not be empty");
                return false;
            }
            else if (txtCduration.Text == "")
            {
                MessageBox.Show("Course Duration can not be empty");
                return false;
            }
            else if (txtCFee.Text == "")
            {
                MessageBox.Show("Course Fee can not be empty");
                return false;
            }
            else if (txtCregFee.Text == "")
            {
                MessageBox.Show("Registration Fee can not be empty");
                return false;
            }
            else if (radioFull.IsChecked == false && radioMonthly.IsChecked == false)
            {
                MessageBox.Show("Please Select Fee Mode");
                return false;
            }
            else if (comboSelecDepartment.SelectedIndex == -1)
            {
                MessageBox.Show("Please select a department");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Loads the chosen course into the locked view form and records its id. Edit and Delete
        /// turn on, while Save stays off until Edit is pressed. Index -1 (for example after
        /// getCourseData clears the list) does nothing.
        /// </summary>
        private void comboSelectCourse_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboSelectCourse.SelectedIndex != -1)
            {
                txtVCName.IsEnabled = false;
                txtVCFee.IsEnabled = false;
                txtVCduration.IsEnabled = false;
                txtVCregFee.IsEnabled = false;
                radioVFull.IsEnabled = false;
                radioVMonthly.IsEnabled = false;
                comboEditDepartment.IsEnabled = false;
                btnVSave.IsEnabled = false;
                btnVEDIT.IsEnabled = true;
                btnVdel.IsEnabled = true;
                btnVSave.IsEnabled = false;

                SqlDataReader sdr = null;
                try
                {
                    if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();

                    // The lookup matches on both the name and the location, because names are kept
                    // unique only within one location.
                    SqlCommand cmd = new SqlCommand("select * from dcCourses where cname=@cName and cLocation=@cLocation", garvozaConnection.garvozaConnecRemote);
                    cmd.Parameters.AddWithValue("@cName", comboSelectCourse.SelectedValue.ToString());
                    cmd.Parameters.AddWithValue("@cLocation", Convert.ToString(MainWindow.userLocation) ?? "");
                    sdr = cmd.ExecuteReader();
                    // Read's result is not checked: when no row matches, the GetValue calls below
                    // throw and the catch takes over.
                    sdr.Read();
                    // The code reads these columns by ordinal: 0 id, 1 name, 2 fee, 3 fee mode, 4
                    // duration, 6 registration fee, 7 department. A change in the table's column
                    // order would put the wrong values in these fields.
                    txtVCName.Text = sdr.GetValue(1).ToString();
                    txtVCduration.Text = sdr.GetValue(4).ToString();
                    if (sdr.GetValue(3).ToString() == "Monthly")
                        radioVMonthly.IsChecked = true;
                    else
                        radioVFull.IsChecked = true;
                    txtVCFee.Text = sdr.GetValue(2).ToString();
                    txtVCregFee.Text = sdr.GetValue(6).ToString();
                    // Setting Text rather than selecting an item is why validateForUpdate checks
                    // the department by text.
                    comboEditDepartment.Text = sdr.GetValue(7).ToString();
                    // The id is parsed from its string form, so a value that isn't an integer also
                    // lands in the catch and disables Edit and Delete.
                    IdOfSelectedProgramme = Convert.ToInt32(sdr.GetValue(0).ToString());
                    btnVEDIT.IsEnabled = true;
                    btnVSave.IsEnabled = false;
                    sdr.Close();
                }
                catch (Exception)
                {
                    // A course that cannot be read leaves nothing to edit or delete.
                    if (sdr != null)
                        sdr.Close();
                    IdOfSelectedProgramme = -1;
                    btnVEDIT.IsEnabled = false;
                    btnVdel.IsEnabled = false;
                }
            }
        }

        /// <summary>
        /// Accepts only whole numbers of at least 1. For example, "12" passes, while "0", "-3",
        /// "1.5" or "abc" show a message, clear the box and put the focus back in it. A blank box
        /// is skipped here and left for validateForUpdate to reject.
        /// </summary>
        private void txtVCduration_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtVCduration.Text != "")
            {
                int check;
                try
                {
                    check = Convert.ToInt32(txtVCduration.Text);
                    // A value below 1 is sent into the catch by a conversion that is made to fail,
                    // so it takes the same path as text that cannot be parsed.
                    if (check < 1)
                        check = Convert.ToInt32("sadf");
                }
                catch (Exception)
                {
                    MessageBox.Show("Please enter a valid number");
                    txtVCduration.Text = "";
                    txtVCduration.Focus();
                }
            }
        }

        /// <summary>
        /// Same check as the view duration box, but 0 is allowed: "0" passes and "-5" or "abc" is
        /// cleared.
        /// </summary>
        private void txtVCFee_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtVCFee.Text != "")
                    if(Convert.ToInt32(txtVCFee.Text) < 0)
                        Convert.ToInt32("asdfafd");
            }
            catch (Exception)
            {
                MessageBox.Show("Please enter a valid number");
                txtVCFee.Text = "";
                txtVCFee.Focus();
            }
        }

        /// <summary>
        /// Unlocks the view fields only when a course has been loaded, shown by a non-empty name.
        /// Turning Edit off and Save on means Save can only be reached after Edit.
        /// </summary>
        private void btnVEDIT_Click(object sender, RoutedEventArgs e)
        {
            if (txtVCName.Text != "")
            {
                txtVCName.IsEnabled = true;
                txtVCduration.IsEnabled = true;
                txtVCFee.IsEnabled = true;
                txtVCregFee.IsEnabled = true;
                radioVFull.IsEnabled = true;
                radioVMonthly.IsEnabled = true;
                comboEditDepartment.IsEnabled = true;
                btnVSave.IsEnabled = true;
                btnVEDIT.IsEnabled = false;
            }
        }

        /// <summary>
        /// Asks for confirmation with No as the default button. It then deletes the row whose cID
        /// is IdOfSelectedProgramme and refreshes through resetForUpdate, whose getCourseData
        /// closes the connection when it succeeds.
        /// </summary>
        private void btnVdel_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxResult result = MessageBox.Show("Are you sure want to Delete this Course?", "Delete Course?", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            if (result == MessageBoxResult.Yes)
            {
                try
                {
                    if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();

                    SqlCommand cmd = new SqlCommand("delete from  dcCourses where cID=" + IdOfSelectedProgramme, garvozaConnection.garvozaConnecRemote);
                    cmd.ExecuteNonQuery();
                    MessageBox.Show("Successfully Deleted");
                    resetForUpdate();
                }
                catch (Exception e1)
                {
                    MessageBox.Show(e1.Message);
                }
            }
        }

        /// <summary>
        /// Mirrors validate for the view form. The one difference is the department, which is
        /// checked by its text rather than a selected index, since loading a course fills
        /// comboEditDepartment.Text without selecting an item.
        /// </summary>
        private bool validateForUpdate()
        {
            if (txtVCName.Text == "")
            {
                MessageBox.Show("Course name can not be empty");
                return false;
            }
            else if (txtVCduration.Text == "")
            {
                MessageBox.Show("Course Duration can not be empty");
                return false;
            }
            else if (txtVCFee.Text == "")
            {
                MessageBox.Show("Course Fee can not be empty");
                return false;
            }
            else if (txtVCregFee.Text == "")
            {
                MessageBox.Show("Registration Fee can not be empty");
                return false;
            }
            else if (radioVFull.IsChecked == false && radioVMonthly.IsChecked == false)
            {
                MessageBox.Show("Please Select Fee Mode");
                return false;
            }
            else if (comboEditDepartment.Text == "")
            {
                MessageBox.Show("Please Select Department");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Saves the edited course once validateForUpdate passes. The duplicate check skips the
        /// course's own row, so saving with an unchanged name is allowed, while renaming to another
        /// course's name at the same location is refused.
        /// </summary>
        private void btnVSave_Click(object sender, RoutedEventArgs e)
        {
            if (validateForUpdate())
            {
                try
                {
                    if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();
                    // For example, with id 7 named "Math", saving "Math" again passes because row
                    // 7 is excluded, but "Physics" fails if another row at this location already
                    // uses that name.
                    SqlCommand cmdcheck = new SqlCommand("select * from dcCourses where cLocation=@cLocation and cid<>" + IdOfSelectedProgramme, garvozaConnection.garvozaConnecRemote);
                    cmdcheck.Parameters.AddWithValue("@cLocation", Convert.ToString(MainWindow.userLocation) ?? "");
                    SqlDataReader sdrcheck = cmdcheck.ExecuteReader();
                    bool flag = false;
                    while (sdrcheck.Read())
                    {
                        if (sdrcheck.GetValue(1).ToString() == txtVCName.Text)
                        {
                            flag = true;
                        }
                    }
                    sdrcheck.Close();
                    if (!flag)
                    {

                        string selectedMode;
                        if (radioVMonthly.IsChecked == true)
                            selectedMode = "Monthly";
                        else
                            selectedMode = "Full";

                        SqlParameter param1 = new SqlParameter("cName", txtVCName.Text);
                        SqlParameter param2 = new SqlParameter("cDuration", txtVCduration.Text);
                        SqlParameter param3 = new SqlParameter("cFee", txtVCFee.Text);
                        SqlParameter param4 = new SqlParameter("cAddFee", txtVCregFee.Text);
                        SqlParameter param5 = new SqlParameter("cDepartment", comboEditDepartment.Text);
                        // The WHERE clause uses only the id, so the course's location stays as it
                        // was.
                        SqlCommand cmd = new SqlCommand("update dcCourses set cName=@cName,duration=@cDuration,fee=@cFee,department=@cDepartment,AddFee=@cAddFee,feemode=\'" + selectedMode + "\' where cid=" + IdOfSelectedProgramme, garvozaConnection.garvozaConnecRemote);
                        cmd.Parameters.Add(param1);
                        cmd.Parameters.Add(param2);
                        cmd.Parameters.Add(param3);
                        cmd.Parameters.Add(param4);
                        cmd.Parameters.Add(param5);
                        cmd.ExecuteNonQuery();
                        MessageBox.Show("Successfully updated the details of Course");
                        // resetForUpdate reloads the list and closes the connection before the
                        // Close below, which then does nothing.
                        resetForUpdate();
                        garvozaConnection.garvozaConnecRemote.Close();
                    }
                    else
                    {
                        MessageBox.Show("This course name  already used");
                    }
                }
                catch (Exception e1)
                {
                    MessageBox.Show(e1.Message);
                }
            }
        }

        /// <summary>
        /// Puts the view side back to idle and refreshes the course list after an update or a
        /// delete.
        /// </summary>
        private void resetForUpdate()
        {
            getCourseData();
        }
        private void BtnReset_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Same rule as txtVCduration_LostFocus, applied to the create form: a blank box is
        /// skipped, and only whole numbers of at least 1 are kept.
        /// </summary>
        private void txtCduration_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtCduration.Text != "")
            {
                int check;
                try
                {
                    check = Convert.ToInt32(txtCduration.Text);
                    if (check < 1)
                        check = Convert.ToInt32("sadf");
                }
                catch (Exception)
                {
                    MessageBox.Show("Please enter a valid number");
                    txtCduration.Text = "";
                    txtCduration.Focus();
                }
            }
        }

        /// <summary>
        /// Same rule as txtVCFee_LostFocus, applied to the create form: 0 and positive whole
        /// numbers pass, and anything else is cleared.
        /// </summary>
        private void txtCFee_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtCFee.Text != "")
                    if(Convert.ToInt32(txtCFee.Text) < 0)
                        Convert.ToInt32("asdfafd");
            }
            catch (Exception)
            {
                MessageBox.Show("Please enter a valid number");
                txtCFee.Text = "";
                txtCFee.Focus();
            }
        }

        /// <summary>
        /// "0" is skipped without parsing. On bad input the box goes back to "0" instead of blank,
        /// so the default stays in place and validate's empty check still passes.
        /// </summary>
        private void txtCregFee_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtCregFee.Text != "" && txtCregFee.Text != "0")
                    if (Convert.ToInt32(txtCregFee.Text) < 0)
                        Convert.ToInt32("asdfafd");
            }
            catch (Exception)
            {
                MessageBox.Show("Please enter a valid number");
                txtCregFee.Text = "0";
                txtCregFee.Focus();
            }
        }

        /// <summary>
        /// Same rule as txtCregFee_LostFocus, applied to the view form: bad input resets the box to
        /// "0", so validateForUpdate's empty check still passes.
        /// </summary>
        private void txtVCregFee_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtVCregFee.Text != "" && txtVCregFee.Text != "0")
                    if (Convert.ToInt32(txtVCregFee.Text) < 0)
                        Convert.ToInt32("asdfafd");
            }
            catch (Exception)
            {
                MessageBox.Show("Please enter a valid number");
                txtVCregFee.Text = "0";
                txtVCregFee.Focus();
            }
        }
    }
}
