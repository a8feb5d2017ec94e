/*
 * Manages a location's courses from one page: creating new ones, listing them per department in
 * enabled and disabled lists, and viewing, editing, enabling, disabling or deleting a selected
 * one. Page_Loaded fills three department controls and parallel id arrays from the departments
 * table, and those arrays turn a list position into a database id for every later query. Picking a
 * department loads its courses into two list boxes backed by their own id arrays; clicking a
 * course fills the edit form and records its id in idOfSelectedCourse, which Delete and Save then
 * use. Every query runs on one shared static connection, opened on demand and filtered by
 * MainWindow.userLocation.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using System.Data;
using System.Data.SqlClient;



namespace smartSMS
{
    /// <summary>
    /// Interaction logic for pageManageCoursesNew.xaml
    /// </summary>
    public partial class pageManageCoursesNew : Page
    {
        /// <summary>
        /// Department names and ids, filled in the same row order as the department combo boxes and
        /// list box, so an item's SelectedIndex is also its index here. Example: rows (7, Science)
        /// then (12, Arts) put 12 at index 1, so picking Arts yields departmentIDArray[1] = 12.
        /// </summary>
        string[] DepartmentsArray = new string[500];
        int[] departmentIDArray = new int[500];
        /// <summary>
        /// Id of the course whose details are in the edit form, or -1 when none is; Delete refuses
        /// to run at -1 and Save updates the row with this id.
        /// </summary>
        int idOfSelectedCourse = -1;

        public pageManageCoursesNew()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns false at the first missing create-form input, checked in order: department,
        /// short name, full name, duration, duration unit, registration fee, fee, fee mode, exam
        /// fee. Numbers are not parsed here; the LostFocus handlers blank invalid numbers, which
        /// then fail this empty check.
        /// </summary>
        private bool validate()
        {
            // Trimming writes back into the boxes, so a name of only spaces becomes empty and is
            // rejected below, and the trimmed text is what gets inserted.
            txtCourseNameShort.Text = txtCourseNameShort.Text.Trim();
            txtCourseNameFull.Text = txtCourseNameFull.Text.Trim();
            if(comboDepartment.SelectedIndex==-1)
            { return false; }
            else if (txtCourseNameShort.Text == "")
            {
                return false;
            }
            else if (txtCourseNameFull.Text == "")
            {
                return false;
            }
            else if (txtDuration.Text == "")
            {
                return false;
            }
            else if (radioDays.IsChecked == false && radioMonths.IsChecked == false)
            {
                return false;
            }
            else if (txtREgFee.Text == "")
                return false;
            else if (txtFee.Text == "")
                return false;
            else if(radioMonthly.IsChecked==false && radioPackage.IsChecked == false)
                return false;
            else if(txtExamFee.Text=="")
                return false;
            return true;

        }

        private void BtnCreateCourse_Click(object sender, RoutedEventArgs e)
        {
            if (validate() == true)
            {
                try
                {
                    if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();
                    // The department id is looked up from the combo's position in
                    // departmentIDArray; status is fixed to ENABLED so the new course shows in the
                    // enabled list, and clocation ties it to the user's location.
                    SqlCommand insertQuery = new SqlCommand("insert into courses (departid,cname,cnamefull,duration,durationtype,regFee,fee,feemode,examFee,status,clocation) values ("+departmentIDArray[comboDepartment.SelectedIndex]+",@cName,@cNameFull,@duration,@durationType,@regFee,@fee,@feeMode,@examFee,'ENABLED',@location)", garvozaConnection.garvozaConnecRemote);
                    insertQuery.Parameters.AddWithValue("@location", "" + MainWindow.userLocation);
                    insertQuery.Parameters.Add("@cName", System.Data.SqlDbType.VarChar);
                    insertQuery.Parameters["@cName"].Value = txtCourseNameShort.Text;

                    insertQuery.Parameters.Add("@cNameFull", System.Data.SqlDbType.VarChar);
                    insertQuery.Parameters["@cNameFull"].Value = txtCourseNameFull.Text;

                    insertQuery.Parameters.Add("@duration", System.Data.SqlDbType.Int);
                    // Text is assigned to an Int parameter and converted when the command
                    // executes, so text that is not an integer throws at ExecuteNonQuery and is
                    // shown by the catch below.
                    insertQuery.Parameters["@duration"].Value = txtDuration.Text;
                    
                    string durationType="";
                    {
                        // Validation guarantees one unit radio is checked, so anything other than
                        // Days is stored as Months.
                        if (radioDays.IsChecked == true) durationType = "Days";
                        else durationType = "Months";
                    }
                    insertQuery.Parameters.Add("@durationType", System.Data.SqlDbType.VarChar);
                    insertQuery.Parameters["@durationType"].Value = durationType;


                    insertQuery.Parameters.Add("@regFee", System.Data.SqlDbType.Int);
                    insertQuery.Parameters["@regFee"].Value = txtREgFee.Text;

                    insertQuery.Parameters.Add("@fee", System.Data.SqlDbType.Int);
                    insertQuery.Parameters["@fee"].Value = txtFee.Text;

                    {
                        insertQuery.Parameters.Add("@examFee", System.Data.SqlDbType.Int);
                        insertQuery.Parameters["@examFee"].Value = txtExamFee.Text;
                    }

                    string feeMode="";
                    // The package radio is stored as Full; getCourseInfo maps Full back to
                    // radioPackageEdit when a course is shown.
                    if (radioMonthly.IsChecked == true) feeMode = "Monthly";
                    else feeMode = "Full";
                    insertQuery.Parameters.Add("@feeMode", System.Data.SqlDbType.VarChar);
                    insertQuery.Parameters["@feeMode"].Value = feeMode;

                    insertQuery.ExecuteNonQuery();

                    MessageBox.Show("Successfully Added new Course");
                    // The form is cleared only after a successful insert; on failure the catch
                    // leaves the entered values in place so the user can retry.
                    garvozaConnection.garvozaConnecRemote.Close();
                    resetCreateCourse();
                    idOfSelectedCourse = -1;
                }
                catch (Exception ex) { MessageBox.Show(ex.Message); }
            }
            else
                myMsgBoxWarning.ShowD("Please enter all required fields");
        }

        /// <summary>
        /// Unchecks both radio pairs as well as clearing text, so validate fails until every input
        /// is set again.
        /// </summary>
        private void resetCreateCourse()
        {
            txtCourseNameFull.Text = "";
            txtCourseNameShort.Text = "";
            comboDepartment.SelectedIndex = -1;
            txtDuration.Text = "";
            radioDays.IsChecked = false;
            radioMonths.IsChecked = false;
            txtFee.Text = "";
            txtREgFee.Text = "";
            txtExamFee.Text = "";
            radioMonthly.IsChecked = false;
            radioPackage.IsChecked = false;
        }
        /// <summary>
        /// Also forgets the selected course by putting idOfSelectedCourse back to -1, which makes
        /// Delete refuse until another course is clicked.
        /// </summary>
        private void resetViewEditCourse()
        {
            txtCourseNameFullEdit.Text = "";
            txtCourseNameShortEdit.Text = "";
            comboDepartmentEdit.SelectedIndex = -1;
            txtDurationEdit.Text = "";
            radioDaysEdit.IsChecked = false;
            radioMonthsEdit.IsChecked = false;
            txtFeeEdit.Text = "";
            txtREgFeeEdit.Text = "";
            txtExamFeeEdit.Text = "";
            radioMonthlyEdit.IsChecked = false;
            radioPackageEdit.IsChecked = false;
            idOfSelectedCourse = -1;
        }
        /// <summary>
        /// Departments are reloaded every time the page is loaded.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            getDepartments();
        }
        /// <summary>
        /// Fills the create combo, the department list box and the edit combo with the same names
        /// in the same order, writing each id at the matching index of departmentIDArray.
        /// </summary>
        private void getDepartments()
        {
            // Clearing first keeps items from doubling on repeat loads; the arrays are not cleared
            // but are overwritten from index 0.
            comboDepartment.Items.Clear();
            listBoxSelectDepartment.Items.Clear();
            comboDepartmentEdit.Items.Clear();

            int i = 0;
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                SqlCommand displayQuery = new SqlCommand("select * from departments where dlocation=@location", garvozaConnection.garvozaConnecRemote);
                displayQuery.Parameters.AddWithValue("@location", "" + MainWindow.userLocation);
                SqlDataReader reader = displayQuery.ExecuteReader();
                while (reader.Read())
                {
                    // Column 1 is read as the name and column 0 as the id, so this depends on the
                    // departments table's column order.
                    DepartmentsArray[i] = reader.GetValue(1).ToString();
                    departmentIDArray[i] = Convert.ToInt32(reader.GetValue(0).ToString());
                    comboDepartment.Items.Add(reader.GetValue(1).ToString());
                    listBoxSelectDepartment.Items.Add(reader.GetValue(1).ToString());
                    comboDepartmentEdit.Items.Add(reader.GetValue(1).ToString());
                    i++;
                }
                reader.Close();
                garvozaConnection.garvozaConnecRemote.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                // Leaves the shared connection closed after a failure so the next query's
                // open-if-closed check reopens it.
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Open) garvozaConnection.garvozaConnecRemote.Close();
            }

        }

        /// <summary>
        /// Blanks the duration box unless it holds an integer of at least 1. Example: 12 is kept;
        /// 0, -5 and abc are all cleared.
        /// </summary>
        private void TxtDuration_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtDuration.Text != "")
            {
                try
                {
                    // For values below 1 the second Convert.ToInt32 on a non-numeric literal
                    // throws FormatException, sending control to the same catch that handles
                    // unparsable text.
                    if (Convert.ToInt32(txtDuration.Text) < 1) Convert.ToInt32("asfd");
                }
                catch (Exception)
                {
                    txtDuration.Text = "";
                }
            }
        }

        /// <summary>
        /// Same pattern as duration but the floor is 0, so a zero registration fee is kept while -1
        /// or text is cleared.
        /// </summary>
        private void TxtREgFee_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtREgFee.Text != "")
            {
                try
                {
                    if (Convert.ToInt32(txtREgFee.Text) < 0) Convert.ToInt32("asfd");
                }
                catch (Exception)
                {
                    txtREgFee.Text = "";
                }
            }
        }

        /// <summary>
        /// Fee check with a floor of 0: 0 and positive integers are kept, negatives and text are
        /// cleared.
        /// </summary>
        private void TxtFee_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtFee.Text != "")
            {
                try
                {
                    if (Convert.ToInt32(txtFee.Text) < 0) Convert.ToInt32("asfd");
                }
                catch (Exception)
                {
                    txtFee.Text = "";
                }
            }
        }

        /// <summary>
        /// Exam fee check with a floor of 0, same as the other fee boxes.
        /// </summary>
        private void TxtExamFee_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtExamFee.Text != "")
            {
                try
                {
                    if (Convert.ToInt32(txtExamFee.Text) < 0) Convert.ToInt32("asfd");
                }
                catch (Exception)
                {
                    txtExamFee.Text = "";
                }
            }
        }

        /// <summary>
        /// Choosing a department reloads its courses and empties the edit form, leaving all edit
        /// fields and buttons disabled until a course is clicked.
        /// </summary>
        private void ListBoxSelectDepartment_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            loadCourses();
            resetViewEditCourse();
            idOfSelectedCourse = -1;
            disableEditing();
        }
        /// <summary>
        /// Fills the enabled and disabled list boxes for the department selected in
        /// listBoxSelectDepartment, storing each row's cid in idsOfEnabledCourses or
        /// idsOfDisabledCourses at the same index as its list item.
        /// </summary>
        private void loadCourses()
        {
            disableEditing();
            listBoxViewCoursesENABLED.Items.Clear();
            listBoxViewCoursesDISABLED.Items.Clear();
            resetViewEditCourse();

            SqlDataReader reader = null;
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();

                // The department id comes from listBoxSelectDepartment.SelectedIndex; with nothing
                // selected the index is -1, the array lookup throws, and the catch shows the
                // message.
                SqlCommand loadEnableCourses = new SqlCommand("select cid,cname from courses where status='ENABLED' and clocation=@location and departid="+departmentIDArray[listBoxSelectDepartment.SelectedIndex], garvozaConnection.garvozaConnecRemote);
                loadEnableCourses.Parameters.AddWithValue("@location", "" + MainWindow.userLocation);
                reader = loadEnableCourses.ExecuteReader();
                int i = 0;
                while (reader.Read())
                {
                    listBoxViewCoursesENABLED.Items.Add(reader.GetValue(1).ToString());
                    idsOfEnabledCourses[i] = Convert.ToInt32(reader.GetValue(0).ToString());
                    i++;
                }
                reader.Close();

                // The same command is reused with new text; its @location parameter stays
                // attached, so only the status filter differs from the first query.
                loadEnableCourses.CommandText = "select cid,cname from courses where status='DISABLED' and clocation=@location and departid=" + departmentIDArray[listBoxSelectDepartment.SelectedIndex];
                reader = loadEnableCourses.ExecuteReader();
                i = 0;
                while (reader.Read())
                {
                    listBoxViewCoursesDISABLED.Items.Add(reader.GetValue(1).ToString());
                    idsOfDisabledCourses[i] = Convert.ToInt32(reader.GetValue(0).ToString());
                    i++;
                }
                reader.Close();

                garvozaConnection.garvozaConnecRemote.Close();
            }
            catch (Exception ex)
            {
                // The reader may still be open if a read or conversion failed, and the shared
                // connection cannot run another reader while it is.
                if (reader != null)
                    reader.Close();
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// After a Yes answer, marks the clicked enabled course DISABLED and reloads both lists so
        /// it moves to the disabled list.
        /// </summary>
        private void BtnDisable_Click(object sender, RoutedEventArgs e)
        {
            if (listBoxViewCoursesENABLED.SelectedIndex != -1)
            {
                // The default result is No, so pressing Enter on the dialog does not confirm.
                MessageBoxResult box = System.Windows.MessageBox.Show("Are you sure want to disable this course?", "Disable course?", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.No);
                if (box == MessageBoxResult.Yes)
                {
                    try
                    {
                        if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed) garvozaConnection.garvozaConnecRemote.Open();
                        // The cid comes from idsOfEnabledCourses at the enabled list's position;
                        // the location filter limits the update to this location's rows.
                        SqlCommand update = new SqlCommand("update courses set status='DISABLED' where cid=" + idsOfEnabledCourses[listBoxViewCoursesENABLED.SelectedIndex] + " and clocation=@location", garvozaConnection.garvozaConnecRemote);
                        update.Parameters.AddWithValue("@location", "" + MainWindow.userLocation);
                        update.ExecuteNonQuery();
                        loadCourses();
                        resetViewEditCourse();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
            else myMsgBoxWarning.ShowD("No course is selected");
        }

        private void ListBoxViewCoursesENABLED_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }
        /// <summary>
        /// Course ids aligned item for item with the enabled and disabled list boxes, refilled by
        /// loadCourses on each reload.
        /// </summary>
        int[] idsOfEnabledCourses = new int[500];
        int[] idsOfDisabledCourses = new int[500];
        /// <summary>
        /// Copies one course row into the edit form, reading columns by ordinal, so it depends on
        /// the courses table's column order.
        /// </summary>
        private void getCourseInfo(int idOfCourse)
        {
            SqlDataReader reader = null;
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                SqlCommand select = new SqlCommand("select * from courses where cid=" + idOfCourse+" and clocation=@location", garvozaConnection.garvozaConnecRemote);
                select.Parameters.AddWithValue("@location", "" + MainWindow.userLocation);
                reader = select.ExecuteReader();
                while (reader.Read())
                {
                    // Both department controls were filled in the same order by getDepartments, so
                    // copying the list box index selects the same department in the edit combo.
                    comboDepartmentEdit.SelectedIndex = listBoxSelectDepartment.SelectedIndex;
                    txtCourseNameShortEdit.Text = reader.GetValue(2).ToString();
                    txtCourseNameFullEdit.Text = reader.GetValue(3).ToString();
                    txtDurationEdit.Text = reader.GetValue(4).ToString();
                    string durationType = reader.GetValue(5).ToString();
                    // A stored unit other than Days or Months checks neither radio, which makes
                    // validateEditSaveCourse fail until one is chosen; the fee mode below behaves
                    // the same way.
                    if (durationType == "Days") radioDaysEdit.IsChecked = true;
                    if (durationType == "Months") radioMonthsEdit.IsChecked = true;
                    txtREgFeeEdit.Text = reader.GetValue(6).ToString();
                    txtFeeEdit.Text = reader.GetValue(7).ToString();
                    string feeMode = reader.GetValue(8).ToString();
                    if (feeMode == "Monthly") radioMonthlyEdit.IsChecked = true;
                    if (feeMode == "Full") radioPackageEdit.IsChecked = true;
                    txtExamFeeEdit.Text = reader.GetValue(11).ToString();

                }
                reader.Close();
            }
            catch (Exception ex)
            {
                if (reader != null)
                    reader.Close();
                myMsgBoxWarning.ShowD(ex.Message);
            }
        }

        private void ListBoxViewCoursesDISABLED_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Clicking an enabled course loads its details and records its id; Edit and Delete become
        /// available while Save stays off until Edit is pressed.
        /// </summary>
        private void ListBoxViewCoursesENABLED_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (listBoxViewCoursesENABLED.SelectedIndex >= 0)
            {
                getCourseInfo(idsOfEnabledCourses[listBoxViewCoursesENABLED.SelectedIndex]);
                idOfSelectedCourse = idsOfEnabledCourses[listBoxViewCoursesENABLED.SelectedIndex];
                btnEdit.IsEnabled = true;
                btnDelete.IsEnabled = true;
                btnSave.IsEnabled = false;
            }
        }

        /// <summary>
        /// Same as the enabled list, but the id comes from idsOfDisabledCourses.
        /// </summary>
        private void ListBoxViewCoursesDISABLED_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (listBoxViewCoursesDISABLED.SelectedIndex >= 0)
            {
                getCourseInfo(idsOfDisabledCourses[listBoxViewCoursesDISABLED.SelectedIndex]);
                idOfSelectedCourse = idsOfDisabledCourses[listBoxViewCoursesDISABLED.SelectedIndex];
                btnEdit.IsEnabled = true;
                btnDelete.IsEnabled = true;
                btnSave.IsEnabled = false;
            }
        }

        /// <summary>
        /// Reverse of BtnDisable_Click: after a Yes answer, sets the clicked disabled course back
        /// to ENABLED and reloads both lists.
        /// </summary>
        private void BtnEnable_Click_1(object sender, RoutedEventArgs e)
        {
            if (listBoxViewCoursesDISABLED.SelectedIndex != -1)
            {
                MessageBoxResult box = System.Windows.MessageBox.Show("Are you sure want to Enable this course?", "Enable Course?", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.No);
                if (box == MessageBoxResult.Yes)
                {
                    try
                    {
                        if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed) garvozaConnection.garvozaConnecRemote.Open();
                        SqlCommand update = new SqlCommand("update courses set status='ENABLED' where cID=" + idsOfDisabledCourses[listBoxViewCoursesDISABLED.SelectedIndex]+" and clocation=@location", garvozaConnection.garvozaConnecRemote);
                        update.Parameters.AddWithValue("@location", "" + MainWindow.userLocation);
                        update.ExecuteNonQuery();
                        loadCourses();
                        resetViewEditCourse();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
            else myMsgBoxWarning.ShowD("No course is selected");
        }

        /// <summary>
        /// Deletes the course whose details are loaded, found by idOfSelectedCourse rather than a
        /// list position, so it works for a course picked from either list.
        /// </summary>
        private void BtnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (idOfSelectedCourse != -1)
            {
                MessageBoxResult box = System.Windows.MessageBox.Show("Are you sure want to Delete this course?", "Delete Course?", System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.No);
                if (box == MessageBoxResult.Yes)
                {
                    try
                    {
                        if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed) garvozaConnection.garvozaConnecRemote.Open();
                        SqlCommand delete = new SqlCommand("delete from courses where cid=" + idOfSelectedCourse+" and clocation=@location", garvozaConnection.garvozaConnecRemote);
                        delete.Parameters.AddWithValue("@location", "" + MainWindow.userLocation);
                        delete.ExecuteNonQuery();
                        MessageBox.Show("Successfully delete");
                        // Reloading also resets the edit form, which sets idOfSelectedCourse back
                        // to -1.
                        loadCourses();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
            else myMsgBoxWarning.ShowD("No course is selected");
        }

        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            // Only unlocks the form; nothing is written until Save is pressed.
            enableEditing();
        }
        /// <summary>
        /// Unlocks every edit field and Save while locking Delete and Edit, so a course cannot be
        /// deleted while it is being edited.
        /// </summary>
        private void enableEditing()
        {
            comboDepartmentEdit.IsEnabled=true;
            txtCourseNameShortEdit.IsEnabled=true;
            txtCourseNameFullEdit.IsEnabled=true;
            txtDurationEdit.IsEnabled=true;
            radioDaysEdit.IsEnabled=true;
            radioMonthsEdit.IsEnabled=true;
            txtFeeEdit.IsEnabled=true;
            txtREgFeeEdit.IsEnabled=true;
            txtExamFeeEdit.IsEnabled=true;
            radioMonthlyEdit.IsEnabled=true;
            radioPackageEdit.IsEnabled=true;

            btnSave.IsEnabled = true;
            btnDelete.IsEnabled = false;
            btnEdit.IsEnabled = false;
        }
        /// <summary>
        /// Locks the edit form and all three buttons; a later course click turns Edit and Delete
        /// back on.
        /// </summary>
        private void disableEditing()
        {
            comboDepartmentEdit.IsEnabled = false;
            txtCourseNameShortEdit.IsEnabled = false;
            txtCourseNameFullEdit.IsEnabled = false;
            txtDurationEdit.IsEnabled = false;
            radioDaysEdit.IsEnabled = false;
            radioMonthsEdit.IsEnabled = false;
            txtFeeEdit.IsEnabled = false;
            txtREgFeeEdit.IsEnabled = false;
            txtExamFeeEdit.IsEnabled = false;
            radioMonthlyEdit.IsEnabled = false;
            radioPackageEdit.IsEnabled = false;

            btnSave.IsEnabled = false;
            btnDelete.IsEnabled = false;
            btnEdit.IsEnabled = false;
        }

        /// <summary>
        /// Writes the edit form back to the row with idOfSelectedCourse, including a department
        /// changed in comboDepartmentEdit, using the same value mapping as BtnCreateCourse_Click.
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (validateEditSaveCourse() == true)
            {
                try
                {
                    if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();
                    // The new department id comes from comboDepartmentEdit's position in
                    // departmentIDArray, while the row is chosen by idOfSelectedCourse and the
                    // user's location.
                    SqlCommand insertQuery = new SqlCommand("update  courses set departid="+departmentIDArray[comboDepartmentEdit.SelectedIndex]+", cname=@cName,cnamefull=@cNameFull,duration=@duration,durationtype=@durationType,regFee=@regFee,fee=@fee,feemode=@feeMode,examFee=@examFEe where cid=" + idOfSelectedCourse+" and clocation=@location", garvozaConnection.garvozaConnecRemote);
                    insertQuery.Parameters.AddWithValue("@location", "" + MainWindow.userLocation);
                    insertQuery.Parameters.Add("@cName", System.Data.SqlDbType.VarChar);
                    insertQuery.Parameters["@cName"].Value = txtCourseNameShortEdit.Text;

                    insertQuery.Parameters.Add("@cNameFull", System.Data.SqlDbType.VarChar);
                    insertQuery.Parameters["@cNameFull"].Value = txtCourseNameFullEdit.Text;

                    insertQuery.Parameters.Add("@duration", System.Data.SqlDbType.Int);
                    insertQuery.Parameters["@duration"].Value = txtDurationEdit.Text;
                    
                    string durationType = "";
                    {
                        // Validation guarantees one unit radio is checked, so anything other than
                        // Days is stored as Months.
                        if (radioDaysEdit.IsChecked == true) durationType = "Days";
                        else durationType = "Months";
                    }
                    insertQuery.Parameters.Add("@durationType", System.Data.SqlDbType.VarChar);
                    insertQuery.Parameters["@durationType"].Value = durationType;


                    insertQuery.Parameters.Add("@regFee", System.Data.SqlDbType.Int);
                    insertQuery.Parameters["@regFee"].Value = txtREgFeeEdit.Text;

                    insertQuery.Parameters.Add("@fee", System.Data.SqlDbType.Int);
                    insertQuery.Parameters["@fee"].Value = txtFeeEdit.Text;

                    insertQuery.Parameters.Add("@examFee", System.Data.SqlDbType.Int);
                    insertQuery.Parameters["@examFee"].Value = txtExamFeeEdit.Text;
                    
                    string feeMode = "";
                    if (radioMonthlyEdit.IsChecked == true) feeMode = "Monthly";
                    else feeMode = "Full";
                    insertQuery.Parameters.Add("@feeMode", System.Data.SqlDbType.VarChar);
                    insertQuery.Parameters["@feeMode"].Value = feeMode;

                    insertQuery.ExecuteNonQuery();

                    MessageBox.Show("Successfully updated  the Course");
                    garvozaConnection.garvozaConnecRemote.Close();
                    // After saving, the form is locked and cleared and the lists reloaded for the
                    // department still selected in the list box, so a course moved to another
                    // department drops out of view.
                    disableEditing();
                    resetViewEditCourse();
                    loadCourses();
                    idOfSelectedCourse = -1;
                }
                catch (Exception ex) { MessageBox.Show(ex.Message); }
            }
            else myMsgBoxWarning.ShowD("Please enter all required fields");
        }
        /// <summary>
        /// Same checks and trimming as validate, applied to the edit-form controls; Save refuses to
        /// run while it returns false.
        /// </summary>
        private bool validateEditSaveCourse()
        {
            txtCourseNameShortEdit.Text = txtCourseNameShortEdit.Text.Trim();
            txtCourseNameFullEdit.Text = txtCourseNameFullEdit.Text.Trim();
            if (comboDepartmentEdit.SelectedIndex == -1)
            { return false; }
            else if (txtCourseNameShortEdit.Text == "")
            {
                return false;
            }
            else if (txtCourseNameFullEdit.Text == "")
            {
                return false;
            }
            else if (txtDurationEdit.Text == "")
            {
                return false;
            }
            else if (radioDaysEdit.IsChecked == false && radioMonthsEdit.IsChecked == false)
            {
                return false;
            }
            else if (txtREgFeeEdit.Text == "")
                return false;
            else if (txtFeeEdit.Text == "")
                return false;
            else if (radioMonthlyEdit.IsChecked == false && radioPackageEdit.IsChecked == false)
                return false;
            else if (txtExamFeeEdit.Text == "")
                return false;
            return true;

        }
    }
}
