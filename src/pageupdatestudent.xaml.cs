/*
 * Loads one student record, identified by the id passed to the constructor, into an edit form and
 * writes the edited values back to the dcstudents table. Page_Loaded enables restricted fields
 * according to the user's rights, fills the department, classroom and suggestion lists for the
 * user's location, and only then calls getStuData, so the lists already hold items when the stored
 * values are assigned. Picking a department reloads courses, and picking a classroom reloads its
 * batches with their active-student counts. Each of these lists is paired with an integer array at
 * the same index that holds the database ids. LostFocus handlers normalise or reject single
 * fields, and save re-checks the required fields before building one UPDATE.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for pageUpdateStudent.xaml
    /// </summary>
    public partial class pageUpdateStudent : Page
    {
        /// <summary>
        /// Student id from the constructor. It selects the row in getStuData and limits the UPDATE
        /// in save.
        /// </summary>
        int stuID = -1;
        /// <summary>
        /// Course ids, where index i belongs to comboCourse item i.
        /// ComboDepartment_SelectionChanged fills it, and comboCourse_SelectionChanged reads it.
        /// </summary>
        int[] courseIDArray = new int[500];
        int cn = 0;
        /// <summary>
        /// Department ids, parallel to comboDepartment items. At most 100 are stored; a 101st row
        /// throws, and Page_Loaded reports that as a department access error.
        /// </summary>
        int[] departIdArray = new int[100];
        /// <summary>
        /// Room ids, parallel to comboClassRoom items. ComboClassRoom_SelectionChanged uses them to
        /// query that room's batches.
        /// </summary>
        int[] classRoomIdArray = new int[100];
        /// <summary>
        /// Room capacities, parallel to comboClassRoom items. ComboBatch_SelectionChanged compares
        /// them with the active-student count of the chosen batch.
        /// </summary>
        int[] classRoomCapacityArray = new int[100];
        /// <summary>
        /// Registration number as loaded. txtRegNo_LostFocus skips the duplicate check when the
        /// text still equals this value and restores it when a new number is rejected.
        /// </summary>
        string OriginalRegNo = "";
        /// <summary>
        /// Admission date as loaded. The admission-date check lets the stored date stand even when
        /// it is earlier than the latest date at the centre.
        /// </summary>
        DateTime OriginalAddDate;
        /// <summary>
        /// Batch stored on the student, or 0 when none could be read. save writes it back when no
        /// batch is picked in comboBatch.
        /// </summary>
        int currentBatchID = 0;
        int currentRoomID = 0;
        int bn = 0;
        /// <summary>
        /// Batch ids, parallel to comboBatch items. ComboClassRoom_SelectionChanged rebuilds it
        /// together with the list.
        /// </summary>
        int[] batchTimingIDarray = new int[100];
        /// <summary>
        /// Active-student count per batch, at the same index as batchTimingIDarray.
        /// </summary>
        int[] existingBatchStudentsArray = new int[100];
        int[] coursesIdArray = new int[200];

        /// <summary>
        /// Only stores the id. All database work waits for Page_Loaded.
        /// </summary>
        public pageUpdateStudent(int sid)
        {
            InitializeComponent();
            stuID = sid;
        }

        /// <summary>
        /// The order matters: lookup lists first, then getStuData, because setting a combo's Text
        /// can only match an item that already exists. Each block has its own try, so a failure in
        /// one list does not stop the others from loading.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Admission date, join date and registration number stay disabled unless the rights
            // include one of these three entries.
            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Update Student Dates"))
            {
                dateTimePickerAddDate.IsEnabled = true;
                dateTimePickerJoinDate.IsEnabled = true;
                txtRegNo.IsEnabled = true;
            }
            // Fee amounts, fee mode, duration and duration unit are likewise editable only with
            // admin rights or the fee-structure right.
            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Edit Fee Struct Update"))
            {
                txtFee.IsEnabled = true;
                txtAdmisisonFee.IsEnabled = true;
                txtExamFee.IsEnabled = true;
                radioMonthly.IsEnabled = true;
                radioFull.IsEnabled = true;
                radioDays.IsEnabled = true;
                radioMonths.IsEnabled = true;
                txtDuration.IsEnabled = true;
            }
            dateTimePickerDOB.Text = "";
            txtName.Focus();
            comboCategory.Items.Add("General");
            comboCategory.Items.Add("SC");
            comboCategory.Items.Add("ST");
            comboCategory.Items.Add("OBC");
            comboCategory.Items.Add("Other");

            try
            {
                // The remote connection is shared by the whole page and opened only when it is
                // closed. Every query below repeats this check before it runs.
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                System.Data.SqlClient.SqlCommand cmdComboDepart = new System.Data.SqlClient.SqlCommand("select did,dname from departments where dLocation=@loc", garvozaConnection.garvozaConnecRemote);
                cmdComboDepart.Parameters.AddWithValue("loc", MainWindow.userLocation);
                System.Data.SqlClient.SqlDataReader brComboDepart = cmdComboDepart.ExecuteReader();
                // This local counter shadows the field of the same name. It is the write position
                // in departIdArray, so combo item i maps to departIdArray[i].
                int cn = 0;
                while (brComboDepart.Read())
                {
                    comboDepartment.Items.Add(brComboDepart.GetValue(1).ToString());
                    departIdArray[cn] = Convert.ToInt32(brComboDepart.GetValue(0).ToString());
                    cn++;
                }
                brComboDepart.Close();
                if (cn == 0)
                    myMsgBoxWarning.ShowD("No department exists. Create departments from 'Manage'");
            }
            catch (Exception)
            {
                myMsgBoxWarning.ShowD("Department access error");
            }

            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                // Column 0 is read as the room id, column 1 as the name and column 2 as the
                // capacity. For example, a room named A with capacity 30 is listed as "A [30]",
                // with id and capacity stored at the same index.
                System.Data.SqlClient.SqlCommand cmdComboRoom = new System.Data.SqlClient.SqlCommand("select * from rooms where status='ENABLED' and rLocation=@loc", garvozaConnection.garvozaConnecRemote);
                cmdComboRoom.Parameters.AddWithValue("loc", MainWindow.userLocation);
                System.Data.SqlClient.SqlDataReader brComboRoom = cmdComboRoom.ExecuteReader();
                int cn = 0;
                while (brComboRoom.Read())
                {
                    comboClassRoom.Items.Add(brComboRoom.GetValue(1).ToString() + " [" + brComboRoom.GetValue(2).ToString() + "]");
                    classRoomIdArray[cn] = Convert.ToInt32(brComboRoom.GetValue(0).ToString());
                    classRoomCapacityArray[cn] = Convert.ToInt32(brComboRoom.GetValue(2).ToString());
                    cn++;
                }
                brComboRoom.Close();
                if (cn == 0)
                    myMsgBoxWarning.ShowD("No Clasroom exists. Create Classrooms from 'Manage'");
            }
            catch (Exception)
            {
                myMsgBoxWarning.ShowD("Classroom access error");
            }

            try
            {
                // These server-date defaults are overwritten by getStuData once the stored record
                // loads.
                dateTimePickerAddDate.Text = MainWindow.ServerDateTime.ToShortDateString();
                dateTimePickerJoinDate.Text = MainWindow.ServerDateTime.ToShortDateString();
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                // One command carries the @loc parameter through three queries. Only CommandText
                // changes between them, and each reader is closed before the next ExecuteReader.
                System.Data.SqlClient.SqlCommand comm = new System.Data.SqlClient.SqlCommand("", garvozaConnection.garvozaConnecRemote);
                comm.Parameters.AddWithValue("loc", MainWindow.userLocation);
                comm.CommandText = "select distinct qualification from dcstudents where centre=@loc";
                System.Data.SqlClient.SqlDataReader br = comm.ExecuteReader();
                while (br.Read())
                {
                    // Blank values are skipped, so the suggestion lists offer only non-empty
                    // entries already used at this centre.
                    if (br.GetValue(0).ToString() != "")
                        comboQuali.Items.Add(br.GetValue(0).ToString());
                }
                br.Close();
                comm.CommandText = "select distinct sVill from dcstudents where centre=@loc";
                br = comm.ExecuteReader();
                while (br.Read())
                {
                    if (br.GetValue(0).ToString() != "")
                        comboVillCity.Items.Add(br.GetValue(0).ToString());
                }
                br.Close();
                comm.CommandText = "select distinct postOffice from dcstudents where centre=@loc";
                br = comm.ExecuteReader();
                while (br.Read())
                {
                    if (br.GetValue(0).ToString() != "")
                        comboPostOffice.Items.Add(br.GetValue(0).ToString());
                }
                br.Close();
            }
            catch (Exception)
            {
                MessageBox.Show("Other things get error");
            }
            // Runs last so that courses, rooms and suggestions are present before the stored
            // values are selected.
            getStuData();
        }

        /// <summary>
        /// Returns true only when validation passes and the UPDATE runs without an exception. Any
        /// exception, including a fee text that cannot become an Int parameter, is shown with its
        /// message and returns false.
        /// </summary>
        public Boolean save()
        {
            try
            {
                if (validateData())
                {
                    System.Data.SqlClient.SqlParameter sname = new System.Data.SqlClient.SqlParameter("sname", txtName.Text);
                    System.Data.SqlClient.SqlParameter fname = new System.Data.SqlClient.SqlParameter("fname", txtFname.Text);
                    System.Data.SqlClient.SqlParameter MName = new System.Data.SqlClient.SqlParameter("mname", txtMname.Text);
                    String sgender = "";
                    // Any state other than the male radio being checked is saved as "female".
                    // validateData has already required one of the two radios.
                    if (radioMale.IsChecked == true)
                        sgender = "male";
                    else
                        sgender = "female";
                    DateTime d = Convert.ToDateTime(dateTimePickerDOB.Text);
                    // Dates are built month first without zero padding, so day 5 of month 3
                    // becomes "3-5-" followed by the year. doAdd and doJoin use the same form.
                    String dob = d.Month + "-" + d.Day + "-" + d.Year;
                    System.Data.SqlClient.SqlParameter cont1 = new System.Data.SqlClient.SqlParameter("cont1", txtCont.Text);
                    System.Data.SqlClient.SqlParameter cont2 = new System.Data.SqlClient.SqlParameter("cont2", txtCont2.Text);
                    System.Data.SqlClient.SqlParameter email = new System.Data.SqlClient.SqlParameter("email", txtEmail.Text);
                    String cIndex = comboCourse.Text;

                    DateTime DateA = Convert.ToDateTime(dateTimePickerAddDate.Text);
                    String doAdd = DateA.Month + "-" + DateA.Day + "-" + DateA.Year;
                    DateTime DateJ = Convert.ToDateTime(dateTimePickerJoinDate.Text);
                    String doJoin = DateJ.Month + "-" + DateJ.Day + "-" + DateJ.Year;
                    System.Data.SqlClient.SqlParameter quali = new System.Data.SqlClient.SqlParameter("quali", comboQuali.Text);
                    // These four parameters are typed Int but receive the raw text. The conversion
                    // happens when the command executes, so non-numeric text fails there and lands
                    // in the catch.
                    System.Data.SqlClient.SqlParameter fee = new System.Data.SqlClient.SqlParameter("fee", System.Data.SqlDbType.Int);
                    fee.Value = txtFee.Text;
                    System.Data.SqlClient.SqlParameter addFee = new System.Data.SqlClient.SqlParameter("addFee", System.Data.SqlDbType.Int);
                    addFee.Value = txtAdmisisonFee.Text;
                    System.Data.SqlClient.SqlParameter examFee = new System.Data.SqlClient.SqlParameter("examFee", System.Data.SqlDbType.Int);
                    examFee.Value = txtExamFee.Text;
                    System.Data.SqlClient.SqlParameter duration = new System.Data.SqlClient.SqlParameter("duration", System.Data.SqlDbType.Int);
                    duration.Value = txtDuration.Text;
                    String durationType = "";
                    if (radioDays.IsChecked == true)
                        durationType = "Days";
                    else
                        durationType = "Months";
                    String feeMode = "";
                    if (radioMonthly.IsChecked == true)
                        feeMode = "Monthly";
                    else
                        feeMode = "Full";

                    // When formatted into the command text, this flag becomes "True" or "False".
                    // getStuData compares against the string "True" when it reloads the record.
                    Boolean alreadyO = false;
                    if (radioAlreadyYes.IsChecked == true)
                        alreadyO = true;
                    else
                        alreadyO = false;
                    System.Data.SqlClient.SqlParameter vill = new System.Data.SqlClient.SqlParameter("vill", comboVillCity.Text);
                    System.Data.SqlClient.SqlParameter postOffice = new System.Data.SqlClient.SqlParameter("postOffice", comboPostOffice.Text);
                    System.Data.SqlClient.SqlParameter teh = new System.Data.SqlClient.SqlParameter("teh", comboTehsil.Text);
                    System.Data.SqlClient.SqlParameter dist = new System.Data.SqlClient.SqlParameter("dist", comboDistrict1.Text);

                    String category = comboCategory.SelectedValue.ToString();
                    System.Data.SqlClient.SqlParameter pin = new System.Data.SqlClient.SqlParameter("pin", txtPIN.Text);
                    // With no batch picked, for example after the full-batch prompt was declined,
                    // the stored currentBatchID is written back unchanged.
                    int batchIndex = 0;
                    if (comboBatch.SelectedIndex == -1)
                        batchIndex = currentBatchID;
                    else
                    {
                        batchIndex = batchTimingIDarray[comboBatch.SelectedIndex];
                    }
                    System.Data.SqlClient.SqlParameter remarks = new System.Data.SqlClient.SqlParameter("remarks", txtRemarks.Text);
                    System.Data.SqlClient.SqlParameter adhar = new System.Data.SqlClient.SqlParameter("adhar", txtAdhar.Text);
                    System.Data.SqlClient.SqlParameter state = new System.Data.SqlClient.SqlParameter("state", comboState.Text);
                    System.Data.SqlClient.SqlParameter regNo = new System.Data.SqlClient.SqlParameter("regNo", txtRegNo.Text);
                    System.Data.SqlClient.SqlParameter reff = new System.Data.SqlClient.SqlParameter("refference", txtRefference.Text);

                    System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
                    if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();
                    cmd.Parameters.Add(sname);
                    cmd.Parameters.Add(fname);
                    cmd.Parameters.Add(MName);
                    cmd.Parameters.Add(cont1);
                    cmd.Parameters.Add(cont2);
                    cmd.Parameters.Add(email);
                    cmd.Parameters.Add(quali);
                    cmd.Parameters.Add(fee);
                    cmd.Parameters.Add(addFee);
                    cmd.Parameters.Add(examFee);
                    cmd.Parameters.Add(duration);
                    cmd.Parameters.Add(vill);
                    cmd.Parameters.Add(postOffice);
                    cmd.Parameters.Add(teh);
                    cmd.Parameters.Add(dist);
                    cmd.Parameters.Add(pin);
                    cmd.Parameters.Add(remarks);
                    cmd.Parameters.Add(adhar);
                    cmd.Parameters.Add(state);
                    cmd.Parameters.Add(regNo);
                    cmd.Parameters.Add(reff);
                    cmd.Parameters.AddWithValue("category", category);
                    cmd.Parameters.AddWithValue("scourse", cIndex);
                    cmd.Parameters.AddWithValue("department", Convert.ToString(comboDepartment.SelectedValue));
                    cmd.Parameters.AddWithValue("centre", MainWindow.userLocation);
                    // Gender, dates, duration type, fee mode, batch id, flag and student id are
                    // formatted directly into the text, while the rest go through the parameters
                    // added above. Both sid and centre must match, so a record belonging to
                    // another location is not changed.
                    cmd.CommandText = "update dcstudents set sname=@sname, fname=@fname,mname=@mname,scont=@cont1,pcont=@cont2,email=@email,gender='" + sgender + "',dob='" + dob + "',category=@category,qualification=@quali,doAdd='" + doAdd + "',doJoin='" + doJoin + "',scourse=@scourse,fee=@fee,addFee=@addFee,examFee=@examFee,courseDuration=@duration,durationType='" + durationType + "',feeMode='" + feeMode + "',batchID=" + batchIndex + ",isalreadyStudent='" + alreadyO + "',svill=@vill,postOffice=@postOffice,tehsil=@teh,dist=@dist,state=@state,pin=@pin,adhar=@adhar,remarks=@remarks,regNo=@regNo,reff=@refference,department=@department where sid=" + stuID + " and centre=@centre";
                    cmd.Connection = garvozaConnection.garvozaConnecRemote;
                    // The row count from ExecuteNonQuery is not checked, so the success message
                    // appears even if no row matched.
                    cmd.ExecuteNonQuery();
                    MessageBox.Show("Saved Successfully");
                    return true;
                }
                else
                {
                    MessageBox.Show("Some Important Fields are missing");
                    return false;
                }
            }
            catch (Exception eg)
            {
                MessageBox.Show(eg.Message);
                return false;
            }
        }

        /// <summary>
        /// Fills every field from the student's row, reading columns by position, so the ordinals
        /// assume the table's column layout. It then resolves the stored batch into its timing text
        /// and its room's name and capacity.
        /// </summary>
        private void getStuData()
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                // The query selects by sid alone, with no centre condition.
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("select * from dcstudents where sid=" + stuID, garvozaConnection.garvozaConnecRemote);
                System.Data.SqlClient.SqlDataReader br = cmd.ExecuteReader();
                // If no row exists, Read returns false and the first GetValue throws, which
                // reaches the outer catch with "Error in getting student data".
                br.Read();
                txtName.Text = br.GetValue(1).ToString();
                comboCourse.Text = br.GetValue(2).ToString();
                comboVillCity.Text = br.GetValue(3).ToString();
                txtCont.Text = br.GetValue(4).ToString();
                txtFname.Text = br.GetValue(5).ToString();
                txtMname.Text = br.GetValue(6).ToString();
                // The stored date is converted and redisplayed with the current culture's short
                // date format, the same format the pickers are parsed with elsewhere.
                DateTime dob = Convert.ToDateTime(br.GetValue(7).ToString());
                dateTimePickerDOB.Text = dob.ToShortDateString();
                txtCont2.Text = br.GetValue(8).ToString();
                txtEmail.Text = br.GetValue(9).ToString();
                String gender = br.GetValue(10).ToString();
                if (gender == "male")
                    radioMale.IsChecked = true;
                else
                    radioFemale.IsChecked = true;
                comboPostOffice.Text = br.GetValue(12).ToString();
                comboTehsil.Text = br.GetValue(13).ToString();
                comboDistrict1.Text = br.GetValue(14).ToString();
                comboCategory.Text = br.GetValue(15).ToString();
                txtPIN.Text = br.GetValue(16).ToString();
                comboQuali.Text = br.GetValue(17).ToString();
                DateTime dAdd = Convert.ToDateTime(br.GetValue(18).ToString());
                // Kept so dateTimePickerAddDate_LostFocus can tell the student's own date apart
                // from a newly picked one.
                OriginalAddDate = dAdd;
                dateTimePickerAddDate.Text = dAdd.ToShortDateString();
                DateTime dJoin = Convert.ToDateTime(br.GetValue(19).ToString());
                dateTimePickerJoinDate.Text = dJoin.ToShortDateString();
                String feeMode = br.GetValue(20).ToString();
                if (feeMode == "Full")
                    radioFull.IsChecked = true;
                else
                    radioMonthly.IsChecked = true;
                txtFee.Text = br.GetValue(21).ToString();
                String already = br.GetValue(22).ToString();
                // The stored flag matches the "True" text that save writes.
                if (already == "True")
                    radioAlreadyYes.IsChecked = true;
                else
                    radioAlreadyNO.IsChecked = true;
                txtAdmisisonFee.Text = br.GetValue(35).ToString();
                comboState.Text = br.GetValue(31).ToString();
                txtRemarks.Text = br.GetValue(32).ToString();
                txtAdhar.Text = br.GetValue(33).ToString();
                txtRegNo.Text = br.GetValue(29).ToString();
                // Kept as the fallback value for txtRegNo_LostFocus.
                OriginalRegNo = br.GetValue(29).ToString();
                txtRefference.Text = br.GetValue(36).ToString();
                // Set after br.Close, since selecting it loads the courses on this connection.
                string department = br.GetValue(40).ToString();
                txtExamFee.Text = br.GetValue(41).ToString();
                txtDuration.Text = br.GetValue(42).ToString();
                if (br.GetValue(43).ToString() == "Days")
                    radioDays.IsChecked = true;
                else
                    radioMonths.IsChecked = true;
                // A null or non-numeric batch column makes the conversion throw, and
                // currentBatchID becomes 0, which skips the batch lookup below.
                try
                {
                    currentBatchID = Convert.ToInt32(br.GetValue(44).ToString());
                }
                catch (Exception)
                {
                    currentBatchID = 0;
                }
                br.Close();
                comboDepartment.Text = department;
                try
                {
                    // Two queries run on the same command: the batch row gives the timing and the
                    // room id, then the room id gives the room name and capacity. The @loc
                    // parameter is added once, only for the first query.
                    if (currentBatchID != 0)
                    {
                        cmd.Parameters.AddWithValue("loc", MainWindow.userLocation);
                        cmd.CommandText = "select timing,rid from Batches where bid=" + currentBatchID + " and blocation=@loc";
                        br = cmd.ExecuteReader();
                        br.Read();
                        comboBatch.Text = br.GetValue(0).ToString();
                        String tempss = br.GetValue(1).ToString();
                        currentRoomID = Convert.ToInt32(tempss);
                        br.Close();
                        // The room id read as text is placed directly into the query.
                        cmd.CommandText = "select roomName,stuCapacity from rooms where rid=" + tempss;
                        br = cmd.ExecuteReader();
                        br.Read();
                        comboClassRoom.Text = br.GetValue(0).ToString() + "  [" + br.GetValue(1) + "]";
                        br.Close();
                    }
                }
                catch (Exception)
                {
                    MessageBox.Show("Error in getting batch Info");
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Error in getting student data");
            }
        }

        /// <summary>
        /// Returns false at the first empty required field or at the first radio pair with neither
        /// radio checked. Mother's name, second contact, email, PIN, Aadhaar, remarks and reference
        /// are not checked.
        /// </summary>
        private Boolean validateData()
        {
            if (txtName.Text == "")
                return false;
            if (txtFname.Text == "")
                return false;
            if (dateTimePickerDOB.Text == "")
                return false;
            if (txtCont.Text == "")
                return false;
            if (radioMale.IsChecked == false && radioFemale.IsChecked == false)
                return false;
            if (comboCategory.Text == "")
                return false;
            if (comboQuali.Text == "")
                return false;
            if (comboDepartment.Text == "")
                return false;
            if (comboCourse.Text == "")
                return false;
            if (txtFee.Text == "")
                return false;
            if (radioMonthly.IsChecked == false && radioFull.IsChecked == false)
                return false;
            if (txtAdmisisonFee.Text == "")
                return false;
            if (txtExamFee.Text == "")
                return false;
            if (txtDuration.Text == "")
                return false;
            if (radioDays.IsChecked == false && radioMonths.IsChecked == false)
                return false;
            if (comboClassRoom.Text == "")
                return false;
            if (comboBatch.Text == "")
                return false;
            if (radioAlreadyNO.IsChecked == false && radioAlreadyYes.IsChecked == false)
                return false;
            if (comboVillCity.Text == "")
                return false;
            if (comboPostOffice.Text == "")
                return false;
            if (comboTehsil.Text == "")
                return false;
            if (comboDistrict1.Text == "")
                return false;
            if (comboState.Text == "")
                return false;
            if (txtRegNo.Text == "")
                return false;

            return true;

        }

        /// <summary>
        /// Copies the chosen course's fee structure into the form, so picking a course replaces any
        /// edited fees and duration. Any error, including the index -1 that follows the course list
        /// being cleared, is swallowed silently.
        /// </summary>
        private void comboCourse_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                // SelectedIndex indexes courseIDArray. This works because that array was filled in
                // the same order as comboCourse's items.
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("select * from Courses where cid=" + courseIDArray[comboCourse.SelectedIndex] + " and cLocation=@loc", garvozaConnection.garvozaConnecRemote);
                cmd.Parameters.AddWithValue("loc", MainWindow.userLocation);
                System.Data.SqlClient.SqlDataReader br = cmd.ExecuteReader();
                br.Read();
                if (br.GetValue(3).ToString() == "Monthly")
                    radioMonthly.IsChecked = true;
                else
                    radioFull.IsChecked = true;
                txtDuration.Text = br.GetValue(4).ToString();
                if (br.GetValue(5).ToString() == "Days")
                    radioDays.IsChecked = true;
                else
                    radioMonths.IsChecked = true;
                txtAdmisisonFee.Text = br.GetValue(6).ToString();
                txtFee.Text = br.GetValue(7).ToString();
                // The fee-mode radios were already set from column 3. Column 8 is applied last, so
                // it decides the final state.
                if (br.GetValue(8).ToString() == "Monthly")
                    radioMonthly.IsChecked = true;
                else
                    radioFull.IsChecked = true;
                txtExamFee.Text = br.GetValue(11).ToString();
                br.Close();
            }
            catch (Exception)
            {
            }
        }


        private void radioFemale_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void txtName_LostFocus(object sender, RoutedEventArgs e)
        {
            txtName.Text = makeTextProper(txtName.Text);
        }

        /// <summary>
        /// Trims and upper-cases the text, so "  ram kumar " becomes "RAM KUMAR". The name and
        /// address fields all pass through this on losing focus.
        /// </summary>
        private String makeTextProper(String t)
        {
            t = t.Trim();
            t = t.ToUpper();
            return t;
        }
        private void txtFname_LostFocus(object sender, RoutedEventArgs e)
        {
            txtFname.Text = makeTextProper(txtFname.Text);
        }

        private void txtMname_LostFocus(object sender, RoutedEventArgs e)
        {
            txtMname.Text = makeTextProper(txtMname.Text);
        }

        /// <summary>
        /// A blank field is allowed. Non-numeric text makes Convert.ToInt64 throw, and so does the
        /// conversion in the nested if. Either way the catch clears the field and returns focus to
        /// it.
        /// </summary>
        private void txtCont_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Numbers below 1000000000 are rejected, so "123456789" fails while "1234567890"
                // passes. A leading zero also fails: "0123456789" converts to 123456789.
                if (txtCont.Text != "")
                    if (Convert.ToInt64(txtCont.Text) < 1000000000)
                        Convert.ToInt64("34fdg");
            }
            catch
            {
                MessageBox.Show("Please Enter a proper and minimum 10 digit number");
                txtCont.Text = "";
                txtCont.Focus();
            }
        }

        private void txtCont2_LostFocus(object sender, RoutedEventArgs e)
        {

            try
            {
                // Same ten-digit rule as the first contact, except that focus is not returned to
                // the field after it is cleared.
                if (txtCont2.Text != "")
                    if (Convert.ToInt64(txtCont2.Text) < 1000000000)
                        Convert.ToInt64("34fdg");
            }
            catch
            {
                MessageBox.Show("Please Enter a proper and minimum 10 digit number");
                txtCont2.Text = "";
            }
        }

        private void txtFee_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Accepts any non-negative whole number. Negative or non-numeric text clears the
                // field.
                if (txtFee.Text != "")
                    if (Convert.ToInt64(txtFee.Text) < 0)
                        Convert.ToInt64("34fdg");
            }
            catch
            {
                MessageBox.Show("Please Enter a valid Fee amount");
                txtFee.Text = "";
            }
        }

        private void comboVillCity_LostFocus(object sender, RoutedEventArgs e)
        {
            comboVillCity.Text = makeTextProper(comboVillCity.Text);
        }

        private void comboPostOffice_LostFocus(object sender, RoutedEventArgs e)
        {
            comboPostOffice.Text = makeTextProper(comboPostOffice.Text);
        }

        private void comboTehsil_LostFocus(object sender, RoutedEventArgs e)
        {
            comboTehsil.Text = makeTextProper(comboTehsil.Text);
        }

        private void comboDistrict1_LostFocus(object sender, RoutedEventArgs e)
        {
            comboDistrict1.Text = makeTextProper(comboDistrict1.Text);
        }

        private void comboState_LostFocus(object sender, RoutedEventArgs e)
        {
            comboState.Text = makeTextProper(comboState.Text);
        }

        private void txtPIN_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // Accepts any non-negative whole number, without checking its length.
                if (txtPIN.Text != "")
                    if (Convert.ToInt64(txtPIN.Text) < 0)
                        Convert.ToInt64("34fdg");
            }
            catch
            {
                MessageBox.Show("Please Enter a valid PIN Code");
                txtPIN.Text = "";
            }
        }

        private void txtAdhar_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                // The text must be exactly 12 characters long and convert to a value of at least
                // 1. Anything else clears the field.
                if (txtAdhar.Text != "")
                    if (Convert.ToInt64(txtAdhar.Text) < 1 || txtAdhar.Text.Length != 12)
                        Convert.ToInt64("34fdg");
            }
            catch
            {
                myMsgBoxWarning.ShowD("Please Enter a valid 12 Digit Adhar Number");
                txtAdhar.Text = "";
            }
        }

        private void dateTimePickerDOB_LostFocus(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// Returns whether Convert.ToDateTime can parse the text under the current culture.
        /// </summary>
        private Boolean isValidDAte(String d)
        {
            try
            {
                Convert.ToDateTime(d);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// The admission date may not be after the join date, nor, unless it is the student's stored
        /// date, earlier than the latest admission date already recorded for this centre.
        /// </summary>
        private void dateTimePickerAddDate_LostFocus(object sender, RoutedEventArgs e)
        {


            // Declared outside the try so the catch can close the reader if the failure happened
            // after it was opened. A null reader makes that Close throw, and the empty inner catch
            // absorbs it.
            System.Data.SqlClient.SqlDataReader br = null;
            try
            {
                DateTime dateAdded = Convert.ToDateTime(dateTimePickerAddDate.Text);
                DateTime dj = Convert.ToDateTime(dateTimePickerJoinDate.Text);
                // An admission date later than the join date is routed into the catch by a failing
                // conversion, so every rejection shows the same "Invalid Date" message.
                if (dateAdded.Date > dj)
                    Convert.ToInt32("asdf");
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                // Finds the latest admission date among all students at this centre, including
                // this student.
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("select max(doadd) from dcstudents where centre=@loc", garvozaConnection.garvozaConnecRemote);
                cmd.Parameters.AddWithValue("loc", MainWindow.userLocation);
                br = cmd.ExecuteReader();
                br.Read();
                // MAX returns NULL when the centre has no rows. DBNull's text is empty, and
                // Convert.ToDateTime("") throws, so such an entry is also reported as invalid.
                DateTime dMax = Convert.ToDateTime(br.GetValue(0).ToString());
                br.Close();
                // For example, if the latest date at the centre is day 10 and the stored date is
                // day 4, picking day 4 is accepted but picking day 6 is not.
                if (dateAdded.Date < dMax.Date && dateAdded.Date != OriginalAddDate.Date)
                    Convert.ToInt32("asfd");
            }
            catch (Exception)
            {
                MessageBox.Show("Invalid Date");
                // The reset uses the local machine's date, not MainWindow.ServerDateTime.
                dateTimePickerAddDate.Text = DateTime.Now.ToShortDateString();
                try
                {
                    br.Close();
                }
                catch (Exception)
                {
                    ;
                }
            }
        }

        private void dateTimePickerAddDate_CalendarClosed(object sender, RoutedEventArgs e)
        {

        }

        private void dateTimePickerJoinDate_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                DateTime da = Convert.ToDateTime(dateTimePickerAddDate.Text);
                DateTime dj = Convert.ToDateTime(dateTimePickerJoinDate.Text);
                if (da.Date > dj)
                    Convert.ToInt32("asdf");
            }
            catch (Exception)
            {
                MessageBox.Show("Join date can not be less then Admission Date");
                dateTimePickerJoinDate.Text = DateTime.Now.ToShortDateString();
            }
        }

        /// <summary>
        /// Only runs for non-blank text that differs from the loaded number, so keeping the stored
        /// number never triggers a lookup.
        /// </summary>
        private void txtRegNo_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtRegNo.Text != "" && txtRegNo.Text != OriginalRegNo)
            {
                try
                {
                    // The number must be a positive Int32. Text such as "0" or "12a" reaches the
                    // outer catch and restores OriginalRegNo.
                    if (Convert.ToInt32(txtRegNo.Text) < 1)
                        Convert.ToInt32("asdf");
                    try
                    {
                        // This command runs on the shared connection without the open-if-closed
                        // check used elsewhere in the page.
                        System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("select sname from dcstudents where regno=@regNo and centre=@loc", garvozaConnection.garvozaConnecRemote);
                        cmd.Parameters.AddWithValue("regNo", txtRegNo.Text);
                        cmd.Parameters.AddWithValue("loc", MainWindow.userLocation);
                        System.Data.SqlClient.SqlDataReader br = cmd.ExecuteReader();
                        // Any matching row at this centre means the number is taken. The catch
                        // below reports that and restores the original number.
                        if (br.Read())
                        {
                            br.Close();
                            Convert.ToInt32("asf");
                        }
                        br.Close();
                    }
                    catch (Exception)
                    {
                        myMsgBoxWarning.ShowD("This Registration Number is already occupied");
                        txtRegNo.Text = OriginalRegNo;
                    }
                }
                catch (Exception)
                {
                    myMsgBoxWarning.ShowD("Please enter a valid Reg. No.");
                    txtRegNo.Text = OriginalRegNo;
                }
            }
        }

        /// <summary>
        /// Blank text is left alone. Negative or non-numeric text clears the field.
        /// </summary>
        private void txtAdmisisonFee_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtAdmisisonFee.Text != "")
            {
                try
                {
                    if (Convert.ToInt32(txtAdmisisonFee.Text) < 0)
                        Convert.ToInt32("asdf");
                }
                catch (Exception)
                {
                    myMsgBoxWarning.ShowD("Please enter a number");
                    txtAdmisisonFee.Text = "";
                }
            }
        }
        public System.Data.SqlClient.SqlDataReader g
        {
            set;
            get;
        }
        private void Label_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Same check as txtAdmisisonFee_LostFocus, but a rejected value becomes "0" instead of
        /// blank.
        /// </summary>
        private void TxtAdmisisonFee_LostFocus_1(object sender, RoutedEventArgs e)
        {
            if (txtAdmisisonFee.Text != "")
            {
                try
                {
                    if (Convert.ToInt32(txtAdmisisonFee.Text) < 0)
                        Convert.ToInt32("asdf");
                }
                catch (Exception)
                {
                    myMsgBoxWarning.ShowD("Please enter a number");
                    txtAdmisisonFee.Text = "0";
                }
            }
        }

        /// <summary>
        /// Blank is left alone. A negative or non-numeric exam fee becomes "0".
        /// </summary>
        private void TxtExamFee_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtExamFee.Text != "")
            {
                try
                {
                    if (Convert.ToInt32(txtExamFee.Text) < 0)
                        Convert.ToInt32("asdf");
                }
                catch (Exception)
                {
                    myMsgBoxWarning.ShowD("Please enter a number");
                    txtExamFee.Text = "0";
                }
            }
        }

        /// <summary>
        /// Blank is left alone. A negative or non-numeric duration becomes "0".
        /// </summary>
        private void TxtDuration_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtDuration.Text != "")
            {
                try
                {
                    if (Convert.ToInt32(txtDuration.Text) < 0)
                        Convert.ToInt32("asdf");
                }
                catch (Exception)
                {
                    myMsgBoxWarning.ShowD("Please enter a number");
                    txtDuration.Text = "0";
                }
            }
        }

        /// <summary>
        /// Rebuilds the batch list for the chosen room. Each entry is the timing followed by the
        /// count of ACTIVE students in that batch at this centre, for example "9-10  [12]".
        /// </summary>
        private void ComboClassRoom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboClassRoom.SelectedIndex != -1)
            {
                // Clearing the items resets comboBatch's selection, so batchTimingIDarray and
                // existingBatchStudentsArray are refilled from index 0 to match the new items.
                comboBatch.Items.Clear();
                System.Data.SqlClient.SqlDataReader brComboRoom = null;
                try
                {
                    if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();
                    System.Data.SqlClient.SqlCommand cmdComboRoom = new System.Data.SqlClient.SqlCommand("select batches.bid,batches.timing from batches where batches.status='ENABLED' and batches.bLocation=@loc and batches.rid=" + classRoomIdArray[comboClassRoom.SelectedIndex], garvozaConnection.garvozaConnecRemote);
                    cmdComboRoom.Parameters.AddWithValue("loc", MainWindow.userLocation);
                    brComboRoom = cmdComboRoom.ExecuteReader();
                    int cn = 0;
                    while (brComboRoom.Read())
                    {
                        batchTimingIDarray[cn] = Convert.ToInt32(brComboRoom.GetValue(0).ToString());
                        // The count query runs on the second connection because brComboRoom still
                        // holds the first one open while the loop reads.
                        if (garvozaConnection.garvozaConnecRemoteCopy.State == System.Data.ConnectionState.Closed)
                            garvozaConnection.garvozaConnecRemoteCopy.Open();
                        System.Data.SqlClient.SqlCommand cmdBatchNumber = new System.Data.SqlClient.SqlCommand("select count(sid) from dcstudents where batchid=" + batchTimingIDarray[cn] + " and status='ACTIVE' and centre=@loc", garvozaConnection.garvozaConnecRemoteCopy);
                        cmdBatchNumber.Parameters.AddWithValue("loc", MainWindow.userLocation);
                        System.Data.SqlClient.SqlDataReader brbatchnumber = cmdBatchNumber.ExecuteReader();
                        brbatchnumber.Read();
                        // The batch id, the displayed count and existingBatchStudentsArray all
                        // share index cn, which is what ComboBatch_SelectionChanged relies on.
                        comboBatch.Items.Add(brComboRoom.GetValue(1).ToString() + "  [" + brbatchnumber.GetValue(0).ToString() + "]");
                        existingBatchStudentsArray[cn] = Convert.ToInt32(brbatchnumber.GetValue(0).ToString());
                        brbatchnumber.Close();
                        cn++;
                    }
                    brComboRoom.Close();
                    if (cn == 0)
                        myMsgBoxWarning.ShowD("No Batch exists. Create Batches from 'Manage'");
                }
                catch (Exception)
                {
                    if (brComboRoom != null)
                        brComboRoom.Close();
                    myMsgBoxWarning.ShowD("error in Class room combo");
                }
            }
        }

        /// <summary>
        /// Shows the classroom combo's current selected index.
        /// </summary>
        private void BtnTesting_Click(object sender, RoutedEventArgs e)
        {
            MessageBox.Show(comboClassRoom.SelectedIndex.ToString());
        }

        /// <summary>
        /// If the chosen batch's active count is at or above the selected room's capacity, the user
        /// must confirm. For example, with capacity 30 and 30 active students, answering No clears
        /// the selection. That re-enters this handler with -1, which does nothing, and save then
        /// keeps currentBatchID.
        /// </summary>
        private void ComboBatch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBatch.SelectedIndex != -1)
                if (existingBatchStudentsArray[comboBatch.SelectedIndex] >= classRoomCapacityArray[comboClassRoom.SelectedIndex])
                {
                    MessageBoxResult result = MessageBox.Show("This batch is already full. Are you sure to provide this batch to student?", "Batch Full!!", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                    if (result == MessageBoxResult.Yes)
                    {

                    }
                    else
                    {
                        comboBatch.SelectedIndex = -1;
                    }
                }
        }

        /// <summary>
        /// Replaces the course list with the enabled courses of the chosen department at this
        /// location. Errors, including the index -1 after the department selection is cleared, are
        /// ignored and leave the list empty.
        /// </summary>
        private void ComboDepartment_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                comboCourse.Items.Clear();
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                // departIdArray is indexed by the combo's position, matching the order Page_Loaded
                // used to fill both.
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand("select cid,cname from courses where departid=" + departIdArray[comboDepartment.SelectedIndex] + " and cLocation=@loc and status='ENABLED'", garvozaConnection.garvozaConnecRemote);
                cmd.Parameters.AddWithValue("loc", MainWindow.userLocation);
                System.Data.SqlClient.SqlDataReader br = cmd.ExecuteReader();
                int cn2 = 0;
                while (br.Read())
                {
                    comboCourse.Items.Add(br.GetValue(1).ToString());
                    courseIDArray[cn2] = Convert.ToInt32(br.GetValue(0).ToString());
                    cn2++;

                }
                br.Close();
            }
            catch (Exception)
            {
            }
        }

        private void RadioMonthly_Checked(object sender, RoutedEventArgs e)
        {

        }
    }
}
