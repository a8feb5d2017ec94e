/*
 * Runs a WPF page that admits a new student, optionally prefilled from an enquiry record, against
 * one shared SQL Server connection filtered by the logged-in user's location. Loading the page
 * fills the department and classroom lists and the autocomplete lists. Picking a department loads
 * its courses, which then fill fee and duration defaults. Picking a classroom loads its batches
 * with their current student counts. Saving validates the form, builds a registration number,
 * inserts the student and, when a deposit is entered, records it with a manual or digital receipt.
 * Parallel id arrays, indexed by each combo's SelectedIndex, link display text to database ids.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Win32;


namespace smartSMS
{
    public partial class PageNewAdd : System.Windows.Controls.Page
    {
        /// <summary>
        /// Enquiry id the page was opened for; -1 means a blank admission. Save uses it to choose
        /// the eid column value and to decide whether enqTable is updated.
        /// </summary>
        int eid = -1;
        /// <summary>
        /// Course ids, parallel to comboCourse items: index i holds the cid of item i. Refilled on
        /// each department change.
        /// </summary>
        int[] courseIDArray = new int[500];
        int cn = 0;
        /// <summary>
        /// Department ids, parallel to comboDepartment items and filled once in Page_Loaded; it
        /// holds at most 100 entries.
        /// </summary>
        int[] departIdArray = new int[100];
        /// <summary>
        /// Room ids, parallel to comboClassRoom items; getBatchesNow reads the entry for the
        /// selected room.
        /// </summary>
        int[] classRoomIdArray = new int[100];
        /// <summary>
        /// Room capacities at the same indexes as classRoomIdArray; the batch-full check compares
        /// against them.
        /// </summary>
        int[] classRoomCapacityArray = new int[100];
        int[] batchIDarray = new int[500];
        int bn = 0;
        int[] coursesIdArray = new int[200];
        /// <summary>
        /// Batch ids, parallel to comboBatch items; save writes the entry at
        /// comboBatch.SelectedIndex into the batchID column.
        /// </summary>
        int[] batchTimingIDarray = new int[200];
        /// <summary>
        /// Active student count per batch, at the same indexes as batchTimingIDarray, filled by
        /// getBatchesNow.
        /// </summary>
        int[] existingBatchStudentsArray = new int[100]; 
        /// <summary>
        /// Opens a blank form; eid stays -1, so the saved row gets eid 0 and no enquiry is updated.
        /// </summary>
        public PageNewAdd()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Opens the form for an existing enquiry: eid is set before getEnqData so that the query
        /// selects that row.
        /// </summary>
        public PageNewAdd(int id)
        {
            InitializeComponent();
            eid = id;
            getEnqData();
        }
        /// <summary>
        /// Prefills name, father's name, village and contact from the enquiry row whose id matches
        /// and whose location is the user's. When no row matches, the fields stay empty; any
        /// database error is shown as a warning.
        /// </summary>
        void getEnqData()
        {
            try
            {
                // Every handler on this page reopens the shared connection only when it is closed,
                // so they all reuse one open connection.
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                SqlCommand cmd = new SqlCommand("", garvozaConnection.garvozaConnecRemote);
                cmd.CommandText = "select * from enqTable where eid=" + eid + " and elocation=@location";
                cmd.Parameters.AddWithValue("@location", "" + MainWindow.userLocation);
                SqlDataReader dr = cmd.ExecuteReader();
                // Only the first matching row is read; columns are taken by position, so
                // enqTable's column order decides which box gets which value.
                if (dr.Read())
                {
                    txtName.Text = dr.GetValue(1).ToString();
                    txtFname.Text = dr.GetValue(2).ToString();
                    comboVillCity.Text = dr.GetValue(3).ToString();
                    txtCont.Text = dr.GetValue(4).ToString();
                 
                }
                dr.Close();
            }
            catch (Exception xe)
            {
                myMsgBoxWarning.ShowD(xe.Message);
            }
        }
        /// <summary>
        /// Sets up permissions, default dates, SMS and theme, then runs three independent try
        /// blocks so that a failure in one lookup does not stop the others.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Fee, duration and fee-mode inputs are enabled only when userRights contains one of
            // these three rights; otherwise they keep the state the markup gives them.
            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Edit Fee Struct New") )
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

            // Both dates start at the client's current date, whereas reset uses
            // MainWindow.ServerDateTime.
            dateTimePickerAddDate.Text = System.DateTime.Now.ToShortDateString();
            dateTimePickerJoinDate.Text = System.DateTime.Now.ToShortDateString();
            // validateForSms(2) decides whether SMS sending is offered; when it is, the box starts
            // checked.
            if (garvozaConnection.validateForSms(2))
            {
                chkSendMessage.IsEnabled = true;
                chkSendMessage.IsChecked = true;
            }
            else chkSendMessage.IsEnabled = false;
            btnSave.Background = Theme.AccentColor;
            rectStudentDetail.Fill = Theme.AccentColor;
            rectStudentDetailBottom.Fill = Theme.AccentColor;
            rectAddressDetailBottom.Fill = Theme.AccentColor;
            rectAddressDetails.Fill = Theme.AccentColor;
            // Clearing DOB makes validateData fail until the user enters a birth date.
            dateTimePickerDOB.Text = "";
            txtName.Focus();
            comboCategory.Items.Add("General");
            comboCategory.Items.Add("SC");
            comboCategory.Items.Add("ST");
            comboCategory.Items.Add("OBC");
            comboCategory.Items.Add("Other");
            try
            {
                //Getting deparments
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();

                // Loads this location's departments. Row z goes to combo item z and
                // departIdArray[z], which keeps both at the same index.
                SqlCommand cmd4 = new SqlCommand("select did,dname from departments where dLocation=@location", garvozaConnection.garvozaConnecRemote);
                cmd4.Parameters.AddWithValue("@location", "" + MainWindow.userLocation);
                SqlDataReader dr4 = cmd4.ExecuteReader();
                int z = 0;
                while (dr4.Read())
                {
                    comboDepartment.Items.Add(dr4.GetValue(1).ToString());
                    departIdArray[z] = Convert.ToInt32(dr4.GetValue(0).ToString());
                    z++;
                }
                dr4.Close();
                // z is still 0 when no rows came back, and the user is then told to create
                // departments.
                if (z == 0) myMsgBoxWarning.ShowD("No department exists. Create departments from 'Manage'"); 
            }
            catch (Exception x)
            {
                myMsgBoxWarning.ShowD("Department access error");
            }

            //Getting classrooms
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();

                // Loads enabled rooms. Column 0 is the id, 1 the name and 2 the capacity; the
                // combo shows "name  [capacity]", for example "Lab 1  [30]".
                SqlCommand cmd5 = new SqlCommand("select * from rooms where status='ENABLED' and rLocation=@location", garvozaConnection.garvozaConnecRemote);
                cmd5.Parameters.AddWithValue("@location", "" + MainWindow.userLocation);
                SqlDataReader dr5= cmd5.ExecuteReader();
                int z = 0;
                while (dr5.Read())
                {
                    comboClassRoom.Items.Add(dr5.GetValue(1).ToString() + "  [" + dr5.GetValue(2).ToString() + "]");
                    classRoomIdArray[z] = Convert.ToInt32(dr5.GetValue(0).ToString());
                    classRoomCapacityArray[z] = Convert.ToInt32(dr5.GetValue(2).ToString());
                    z++;
                }
                dr5.Close();
                if (z == 0) myMsgBoxWarning.ShowD("No Clasroom exists. Create Classrooms from 'Manage'");
            }
            catch (Exception x)
            {
                myMsgBoxWarning.ShowD("Classroom access error");
            }
            // Fills the qualification, village and post office combos with distinct values already
            // used by students at this centre, as typing suggestions.
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();

                SqlCommand cmd = new SqlCommand("", garvozaConnection.garvozaConnecRemote);
                // One command is reused for three queries: the @location parameter stays attached
                // while only CommandText changes, and each reader is closed before the next
                // ExecuteReader.
                cmd.Parameters.AddWithValue("@location", "" + MainWindow.userLocation);

                cmd.CommandText = "select distinct qualification from dcstudents where centre=@location";
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // Empty stored values are skipped so that blank entries do not appear in the
                    // lists.
                    if (dr.GetValue(0).ToString() != "") comboQuali.Items.Add(dr.GetValue(0).ToString());
                }
                dr.Close();

                cmd.CommandText = "select distinct sVill from dcstudents where centre=@location";
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    if (dr.GetValue(0).ToString() != "") comboVillCity.Items.Add(dr.GetValue(0).ToString());
                }
                dr.Close();

                cmd.CommandText = "select distinct postOffice from dcstudents where centre=@location";
                dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    if (dr.GetValue(0).ToString() != "") comboPostOffice.Items.Add(dr.GetValue(0).ToString());
                }
                dr.Close();

                // With digital receipts on, receipt printing starts checked and the receipt number
                // box is locked, because the number comes from the centre's counter.
                if (validationMasterClass.isDigitalReceiptOn())
                {
                    chkPrintReceipt.IsEnabled = true;
                    chkPrintReceipt.IsChecked = true;
                    txtRecieptNumber.IsEnabled = false;
                }
            }
            catch (Exception xe)
            {
                MessageBox.Show("Error occured in saving record");
            }
        }

        

        /// <summary>
        /// Returns false at the first failing check and shows no message of its own; btnSave_Click
        /// shows one generic message. A numeric field that fails to parse is reset to "0". For
        /// example, txtFee "abc" throws a FormatException, becomes "0", and the method returns
        /// false; the next click passes that check with a fee of 0.
        /// </summary>
        bool validateData()
        {
            if (comboDepartment.SelectedIndex == -1)
            {
                return false;
            }
            if (txtName.Text == "") return false; 
            else if (txtFname.Text == "") return false;
            else if (dateTimePickerDOB.Text == "") return false;
            else if (txtCont.Text == "") return false;
            
            else if ((radioMale.IsChecked == false) && (radioFemale.IsChecked == false)) 
                return false;
            else if (comboCategory.SelectedIndex == -1) return false;
            else if (comboQuali.Text == "") return false;
            else if (comboCourse.SelectedIndex == -1)
            {
                return false;
            }
            else if (txtFee.Text == "") return false;
            else if (comboBatch.SelectedIndex == -1)
            {
                return false;
            }
            else if ((radioAlreadyNO.IsChecked == false) && (radioAlreadyYes.IsChecked == false)) 
                return false;
            else if (comboVillCity.Text == "") return false;
            else if (comboPostOffice.Text == "") return false;
            else if (comboTehsil.Text == "") return false;
            else if (comboDistrict1.Text == "") return false;
            else if (comboState.Text =="") return false;
            
            else if (txtAdmisisonFee.Text == "") return false;
            
            
            
            // The deposit must parse as an integer of 0 or more. A negative value returns false
            // without resetting the box; a non-numeric value resets it to "0".
            bool nowDepositOK = false;
            try
            {
                if (Convert.ToInt32(txtPaymentNowDeposit.Text) >= 0)
                    nowDepositOK = true;
            }
            catch (Exception x)
            {
                nowDepositOK = false;
                txtPaymentNowDeposit.Text = "0";
            }
            if (nowDepositOK == false) return false;
            
            bool feeOK = false;
            try
            {
                // Fee, admission fee and exam fee all allow 0. Exam fee has no empty check above,
                // so an empty exam fee fails to parse and becomes "0".
                if (Convert.ToInt32 (txtFee.Text) >= 0)
                    feeOK = true;
            }
            catch (Exception x) 
            {
                feeOK = false;
                txtFee.Text = "0";
            }
            if (feeOK == false) return false;

            bool addFeeOK = false;
            try
            {
                if(Convert.ToInt32( txtAdmisisonFee.Text)>=0)
                addFeeOK = true;
            }
            catch (Exception x)
            {
                addFeeOK = false;
                txtAdmisisonFee.Text = "0";
            }
            if (addFeeOK == false) return false;


            bool examFeeOK = false;
            try
            {
                if (Convert.ToInt32(txtExamFee.Text) >= 0)
                    examFeeOK = true;
            }
            catch (Exception x)
            {
                examFeeOK = false;
                txtExamFee.Text = "0";
            }
            if (examFeeOK == false) return false;
            
            bool courseDurationOK = false;
            try
            {
                // Duration must be strictly greater than 0, unlike the fee fields, so a duration
                // of "0" always fails validation.
                if (Convert.ToInt32(txtDuration.Text) > 0)
                    courseDurationOK = true;


            }
            catch (Exception x) { 
                courseDurationOK = false;
                txtDuration.Text = "0";
            }

            if(courseDurationOK ==false) return false;

            // Both the duration unit pair and the fee mode pair need one choice, because save maps
            // each pair to a single string.
            if (radioDays.IsChecked == false && radioMonths.IsChecked == false) return false;

            if (radioFull.IsChecked == false && radioMonthly.IsChecked == false) return false;
            return true;
        }

        /// <summary>
        /// Validates the form, inserts the student row, then runs the follow-up steps: enquiry
        /// status update, admission SMS, deposit and receipt, deposit SMS and form reset. Each
        /// follow-up has its own error handling, so a failure after the insert does not undo the
        /// saved student.
        /// </summary>
        private void btnSave_Click(object sender, RoutedEventArgs e)
        {

            
            try
            {
                if (validateData())
                {
                    SqlParameter sname = new SqlParameter("sname", txtName.Text);
                    SqlParameter fname = new SqlParameter("fname", txtFname.Text);
                    SqlParameter mname = new SqlParameter("mname", txtMname.Text);
                    // validateData guarantees that one gender radio is checked, so "not male"
                    // means female.
                    string gender = "";
                    if (radioMale.IsChecked == true) gender = "male";
                    else gender = "female";
                    DateTime d = Convert.ToDateTime(dateTimePickerDOB.Text);
                    // Dates go into the SQL text as month-day-year strings; for example, 5 March
                    // 2004 becomes "3-5-2004".
                    string dob = d.Month + "-" + d.Day + "-" + d.Year;
                    SqlParameter cont1 = new SqlParameter("cont1", txtCont.Text);
                    SqlParameter cont2 = new SqlParameter("cont2", txtCont2.Text);
                    SqlParameter email = new SqlParameter("email", txtEmail.Text);
                    // The combos hold plain strings, so SelectedValue is the displayed text. The
                    // course is stored by name, not by cid.
                    string scourse = comboCourse.SelectedValue.ToString();
                    DateTime dateAdd = Convert.ToDateTime(dateTimePickerAddDate.Text);
                    string doadd = dateAdd.Month + "-" + dateAdd.Day + "-" + dateAdd.Year;
                    DateTime dateJoin = Convert.ToDateTime(dateTimePickerJoinDate.Text);
                    string dojoin = dateJoin.Month + "-" + dateJoin.Day + "-" + dateJoin.Year;
                    SqlParameter quali = new SqlParameter("quali", comboQuali.Text);
                    // Typed as Int but given the box text; the conversion happens when the command
                    // runs, and validateData has already checked that the text parses as an
                    // integer.
                    SqlParameter fee = new SqlParameter("fee", System.Data.SqlDbType.Int);
                    fee.Value = txtFee.Text;
                    SqlParameter examFee = new SqlParameter("examFee", System.Data.SqlDbType.Int);
                    examFee.Value = txtExamFee.Text;
                    SqlParameter courseDe = new SqlParameter("courseDuration", System.Data.SqlDbType.Int);
                    courseDe.Value = txtDuration.Text;

                    // The initial "Months" is always overwritten: Months when radioMonths is
                    // checked, Days otherwise.
                    string durType = "Months";

                    if (radioMonths.IsChecked == true) durType = "Months";
                    else durType = "Days";
                    SqlParameter courseDurType = new SqlParameter("cDurType", durType);
                    
                    
                    string feemode = "";
                    if (radioMonthly.IsChecked == true) feemode = "Monthly";
                    else feemode = "Full";

                    bool alreadyStu = false;
                    if (radioAlreadyYes.IsChecked == true) alreadyStu = true;
                    else alreadyStu = false;
                    SqlParameter vill = new SqlParameter("vill", comboVillCity.Text);
                    SqlParameter postOffice = new SqlParameter("postOffice", comboPostOffice.Text);
                    SqlParameter teh = new SqlParameter("teh", comboTehsil.Text);
                    SqlParameter dist = new SqlParameter("dist", comboDistrict1.Text);
                    string cate = comboCategory.SelectedValue.ToString();
                    SqlParameter pin = new SqlParameter("pin", txtPIN.Text);
                    string batch = comboBatch.SelectedValue.ToString();
                    SqlParameter remarks = new SqlParameter("remarks", txtRemarks.Text);
                    SqlParameter adhar = new SqlParameter("adhar", txtAdhar.Text);
                    SqlParameter state = new SqlParameter("state", comboState.Text);
                    SqlParameter addfee = new SqlParameter("addFee", txtAdmisisonFee.Text);
                    SqlParameter reff = new SqlParameter("reff", txtRefference.Text);
                    SqlCommand cmd = new SqlCommand();
                    

                    if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();

                    cmd.Parameters.Add(sname);
                    cmd.Parameters.Add(fname);
                    cmd.Parameters.Add(mname);
                 cmd.Parameters.Add(cont1);
                   cmd.Parameters.Add(cont2);
                 cmd.Parameters.Add(email);
                 cmd.Parameters.Add(quali);
                 cmd.Parameters.Add(fee);
              cmd.Parameters.Add(vill);
                cmd.Parameters.Add(postOffice);
              cmd.Parameters.Add(teh);
                 cmd.Parameters.Add(dist);
                cmd.Parameters.Add(pin);
                cmd.Parameters.Add(remarks);
                cmd.Parameters.Add(adhar);
                cmd.Parameters.Add(state);
                cmd.Parameters.Add(addfee);
                cmd.Parameters.Add(reff);
                // @Image is added only when a picture was accepted, matching the insert variants
                // below that include the simage column.
                if (PageNewAdd.isPicOk) cmd.Parameters.AddWithValue("@Image", ImageData);
                cmd.Parameters.Add(examFee);
                cmd.Parameters.Add(courseDe);
                cmd.Parameters.Add(courseDurType);
                cmd.Parameters.AddWithValue("@scourse", scourse);
                cmd.Parameters.AddWithValue("@centre", "" + MainWindow.userLocation);
                cmd.Parameters.AddWithValue("@enteryBy", "" + MainWindow.userName);
                // The department is stored by its displayed name, not by its id from
                // departIdArray.
                cmd.Parameters.AddWithValue("@department", "" + comboDepartment.SelectedValue);

                    // Builds the registration number from the admission date. For 15 Aug 2024, ss4
                    // is "8-01-2024" (first day of that month). biyr is "2024" with index 1
                    // removed, giving "224", plus the two-digit month, giving "22408".
                    DateTime d2 = Convert.ToDateTime(dateTimePickerAddDate.Text);
                    string ss4 = d2.Month + "-01-" + d2.Year + "";
                    string biyr = d2.Year.ToString();
                    biyr = biyr.Remove(1, 1);
                    if (d2.Month < 10)
                        biyr += "0" + d2.Month;
                    else
                        biyr += d2.Month;


                    // Highest regno among students at this centre admitted on or after the first
                    // day of the admission month.
                    SqlCommand sqlComm = new SqlCommand("select max(regno) from dcstudents where doADD>='" + ss4 + "' and centre=@location", garvozaConnection.garvozaConnecRemote);
                    sqlComm.Parameters.AddWithValue("@location", "" + MainWindow.userLocation);
                    SqlDataReader dr = sqlComm.ExecuteReader();

                    try
                    {
                        dr.Read();
                        // A NULL max, meaning no admissions yet this month, gives the first
                        // number, "224080001". Otherwise the next number is max + 1; for example,
                        // 224080017 gives 224080018.
                        if (dr.GetValue(0).ToString() == "")
                        {
                            biyr += "0001";
                        }
                        else
                        {
                            long x = Convert.ToInt64(dr.GetValue(0));
                            biyr = (x + 1).ToString();
                        }
                        dr.Close();
                    }
                    catch (Exception x3)
                    {
                        // When reading fails, the reader is only closed, and biyr keeps whatever
                        // value it had at that point.
                        try
                        {
                            dr.Close();
                        }
                        catch (Exception x) { }
                    }

                    // oldSID tags the new row so that the deposit step can find its generated sid
                    // afterwards. Next() divided by 1000 gives 0 to 2147483. The value is 0 when
                    // the deposit is "0", and any 0 skips the deposit block.
                    Random rnd = new Random();
                    int oldSID = rnd.Next();
                    oldSID = oldSID / 1000;
                    if (txtPaymentNowDeposit.Text == "0") oldSID = 0;

                    // Four insert variants: with or without the picture column, and eid 0 for a
                    // blank admission or the enquiry id. All of them set status ACTIVE and zero
                    // howmuchfee, howmanyfee and leaves.
                    if (eid == -1)
                    {
                        if (PageNewAdd.isPicOk) cmd.CommandText = "insert into dcstudents (sName,fname,mname,simage,gender,dob,scont,pcont,email,scourse,doadd,dojoin,qualification,fee,feemode,isalreadystudent,svill,postoffice,tehsil,dist,category,pin,batchID,status,centre,enteryBy,howmuchfee,howmanyfee,remarks,adhar,state,regno,addfee,reff,eid,oldsid,leaves,department,examFee,courseDuration,durationType)values (@sname,@fname,@mname,@Image,'" + gender + "','" + dob + "',@cont1,@cont2,@email,@scourse,'" + doadd + "','" + dojoin + "',@quali,@fee,'" + feemode + "','" + alreadyStu.ToString() + "',@vill,@postOffice,@teh,@dist,'" + cate + "',@pin," + batchTimingIDarray[comboBatch.SelectedIndex] + ",'ACTIVE',@centre,@enteryBy,0,0,@remarks,@adhar,@state," + biyr + ",@addFee,@reff,0," + oldSID + ",0,@department,@examFee,@courseDuration,@cDurType)";
                        else cmd.CommandText = "insert into dcstudents (sName,fname,mname,gender,dob,scont,pcont,email,scourse,doadd,dojoin,qualification,fee,feemode,isalreadystudent,svill,postoffice,tehsil,dist,category,pin,batchID,status,centre,enteryBy,howmuchfee,howmanyfee,remarks,adhar,state,regno,addfee,reff,eid,oldsid,leaves,department,examFee,courseDuration,durationType)values (@sname,@fname,@mname,'" + gender + "','" + dob + "',@cont1,@cont2,@email,@scourse,'" + doadd + "','" + dojoin + "',@quali,@fee,'" + feemode + "','" + alreadyStu.ToString() + "',@vill,@postOffice,@teh,@dist,'" + cate + "',@pin," + batchTimingIDarray[comboBatch.SelectedIndex] + ",'ACTIVE',@centre,@enteryBy,0,0,@remarks,@adhar,@state," + biyr + ",@addFee,@reff,0," + oldSID + ",0,@department,@examFee,@courseDuration,@cDurType)";
                    }
                    else
                    {
                        if (PageNewAdd.isPicOk) cmd.CommandText = "insert into dcstudents (sName,fname,mname,simage,gender,dob,scont,pcont,email,scourse,doadd,dojoin,qualification,fee,feemode,isalreadystudent,svill,postoffice,tehsil,dist,category,pin,batchID,status,centre,enteryBy,howmuchfee,howmanyfee,remarks,adhar,state,regno,addfee,reff,eid,oldsid,leaves,department,examFee,courseDuration,durationType)values (@sname,@fname,@mname,@Image,'" + gender + "','" + dob + "',@cont1,@cont2,@email,@scourse,'" + doadd + "','" + dojoin + "',@quali,@fee,'" + feemode + "','" + alreadyStu.ToString() + "',@vill,@postOffice,@teh,@dist,'" + cate + "',@pin," + batchTimingIDarray[comboBatch.SelectedIndex] + ",'ACTIVE',@centre,@enteryBy,0,0,@remarks,@adhar,@state," + biyr + ",@addFee,@reff," + eid + "," + oldSID + ",0,@department,@examFee,@courseDuration,@cDurType)";
                        else cmd.CommandText = "insert into dcstudents (sName,fname,mname,gender,dob,scont,pcont,email,scourse,doadd,dojoin,qualification,fee,feemode,isalreadystudent,svill,postoffice,tehsil,dist,category,pin,batchID,status,centre,enteryBy,howmuchfee,howmanyfee,remarks,adhar,state,regno,addfee,reff,eid,oldsid,leaves,department,examFee,courseDuration,durationType)values (@sname,@fname,@mname,'" + gender + "','" + dob + "',@cont1,@cont2,@email,@scourse,'" + doadd + "','" + dojoin + "',@quali,@fee,'" + feemode + "','" + alreadyStu.ToString() + "',@vill,@postOffice,@teh,@dist,'" + cate + "',@pin," + batchTimingIDarray[comboBatch.SelectedIndex] + ",'ACTIVE',@centre,@enteryBy,0,0,@remarks,@adhar,@state," + biyr + ",@addFee,@reff," + eid + "," + oldSID + ",0,@department,@examFee,@courseDuration,@cDurType)";
                    }

                    // The command was built without a connection; it must be attached here, before
                    // ExecuteNonQuery.
                    cmd.Connection = garvozaConnection.garvozaConnecRemote;

                    cmd.ExecuteNonQuery();
                    // Success is reported once the student row is inserted, before the follow-up
                    // steps, so a later failure still leaves the student saved.
                    MessageBox.Show("Saved Successfully");

                    //update enqTable

                    if (eid != -1)
                    {
                        try
                        {
                            // Only pages opened from an enquiry mark that enquiry CONVERTED. A
                            // failure here is only warned about.
                            SqlCommand cmdx = new SqlCommand("update enqTable set eStatus='CONVERTED' where eid=" + eid, garvozaConnection.garvozaConnecRemote);
                            cmdx.ExecuteNonQuery();
                        }
                        catch (Exception x)
                        {
                            myMsgBoxWarning.ShowD("Enqry status update failed");
                        }
                    }



                    if (chkSendMessage.IsChecked == true)
                    {
                        // The admission SMS goes to the primary contact number taken from the
                        // cont1 parameter.
                        string finalMess = "Dear " + txtName.Text + ", Thanks to join " + comboCourse.SelectedValue.ToString() + " course in our institute";
                        garvozaConnection.sendSMSsingle(cont1.Value.ToString(), finalMess, "New Admission");
                    }

                    //saving in eDatafee

                    try
                    {
                        // The deposit is recorded only when there is a tag to find the new row by
                        // and a non-zero amount.
                        if (oldSID != 0 && txtPaymentNowDeposit.Text != "0")
                        {
                            SqlParameter stuname = new SqlParameter("stuName", txtName.Text);
                            SqlParameter stuRecie = new SqlParameter("stuRecieptNumber", txtRecieptNumber.Text);
                            SqlCommand cmdf = new SqlCommand("", garvozaConnection.garvozaConnecRemote);
                            // Looks up the new student's sid by the random tag, the name and the
                            // centre; Read takes the first match.
                            cmdf.CommandText = "select sid from dcstudents where oldsid=" + oldSID + " and sname=@stuName and centre=@location";
                            cmdf.Parameters.Add(stuname);
                            // The receipt number and entry-by parameters are added here so that
                            // the insert statements reusing cmdf can refer to them.
                            cmdf.Parameters.Add(stuRecie);
                            cmdf.Parameters.AddWithValue("@location", "" + MainWindow.userLocation);
                            cmdf.Parameters.AddWithValue("@entryBy", "" + MainWindow.userName);
                            SqlDataReader drf = cmdf.ExecuteReader();
                            drf.Read();
                            long sid = Convert.ToInt64(drf.GetValue(0).ToString());
                            drf.Close();
                            // The deposit date comes from ServerDateTime, unpadded ("2024-8-5").
                            // The time comes from the local clock, with hours and minutes
                            // zero-padded and seconds fixed at "00". At 9:07 the parameter text
                            // becomes "2024-8-5T09:07:00".
                            string dot = MainWindow.ServerDateTime.Year + "-" + MainWindow.ServerDateTime.Month + "-" + MainWindow.ServerDateTime.Day;
                            DateTime now = System.DateTime.Now;
                            string time = "";
                            if (now.Hour < 10) time = "0";
                            time += now.Hour + ":";
                            if (now.Minute < 10) time += "0";
                            time += now.Minute + ":" + "00";
                            cmdf.Parameters.Add("@datetime", System.Data.SqlDbType.DateTime);
                            cmdf.Parameters["@datetime"].Value = dot + "T" + time;
                            cmdf.Parameters.Add("@amount", System.Data.SqlDbType.Int);
                            cmdf.Parameters["@amount"].Value = Convert.ToInt32(txtPaymentNowDeposit.Text);

                            //this code is for 'manual' receipts
                            if (chkPrintReceipt.IsChecked == false)
                            {
                                // Manual receipt: the number is whatever the user typed into
                                // txtRecieptNumber.
                                cmdf.CommandText = "insert into edatafee (stuid,amount,depositdate,receiptno,entryby,receiptType) values (" + sid + ",@amount,@datetime,@stuRecieptNumber,@entryBy,'MANUAL')";

                                cmdf.ExecuteNonQuery();
                            }

                            //this code for 'digital' receipts
                            if(chkPrintReceipt.IsChecked == true)
                            {
                                // Digital receipt: the next counter value is written to both the
                                // parameter and the text box. The counter is then incremented, and
                                // the receipt print dialog is shown modally.
                                stuRecie.Value = txtRecieptNumber.Text = validationMasterClass.getReceiptCounter().ToString();
                                cmdf.CommandText = "insert into edatafee (stuid,amount,depositdate,receiptno,entryby,receiptType) values (" + sid + ",@amount,@datetime,@stuRecieptNumber,@entryBy,'DIGITAL')";
                                cmdf.ExecuteNonQuery();
                                //update receipt counter
                                cmdf.CommandText = "update centres set receiptCounter=receiptCounter+1 where cNameShort=@location";
                                cmdf.ExecuteNonQuery();

                                windowFeeReceiptPrint win3 = new windowFeeReceiptPrint(txtName.Text, txtFname.Text, comboVillCity.Text, scourse, txtPaymentNowDeposit.Text, MainWindow.userName, ""+dot, txtRecieptNumber.Text, DateTime.Now.ToShortTimeString());

                                win3.ShowDialog();
                            }


                            ////////////////sending SMS
                            if (chkSendMessage.IsChecked == true)
                            {
                                // The deposit SMS uses the text box contact, the amount and the
                                // course name in upper case.
                                string finalMess = "Dear " + txtName.Text + ", Thanks to deposit Rs. " + txtPaymentNowDeposit.Text + " towwards '" + scourse.ToUpper() + "' course in our institute";

                                garvozaConnection.sendSMSsingle(txtCont.Text, finalMess, "Submit Fee");
                            }

                        }
                    }
                    catch (Exception x)
                    {
                        // Any deposit, receipt or SMS error is shown as its message; the student
                        // row is already saved.
                        myMsgBoxWarning.ShowD(x.Message);
                    }



                    // The form is cleared only after a save; on validation failure the entered
                    // data stays.
                    reset();

                }
                else
                {
                    // validateData gives no reason, so this one message covers every failed check.
                    MessageBox.Show("Some Important Fields are missing");
                }
            }
            catch (Exception xe)
            {
                MessageBox.Show("problem is here in saving record");


            }
        }
        /// <summary>
        /// Static, so it is shared by all instances of this page. It is read after picForm and
        /// formWebCam close to decide whether a picture was accepted, and reset sets it back to
        /// false.
        /// </summary>
        public static bool isPicOk = false;
        public static byte[] ImageData;
        /// <summary>
        /// Clears the student fields for the next admission. Exam fee and deposit go back to "0"
        /// rather than empty because later checks parse them. Department and its course list are
        /// kept; both dates move to the server date, and any error setting them is ignored.
        /// </summary>
        void reset()
        {
            txtName.Text = "";
            txtFname.Text = "";
            txtMname.Text = "";
           
            txtCont.Text = "";
            txtCont2.Text = "";
            txtEmail.Text = "";
            comboCategory.SelectedIndex = -1;
            comboQuali.Text = "";
            comboCourse.SelectedIndex = -1;
            txtFee.Text = "";
            txtDuration.Text = "";
            txtExamFee.Text = "0";
            txtAdmisisonFee.Text = "";
            comboBatch.SelectedIndex = -1;
            comboVillCity.Text = "";
            comboPostOffice.Text = "";
            comboTehsil.Text = "";
            comboDistrict1.Text = "";
            comboState.Text = "";
            txtRemarks.Text = "";
            txtAdhar.Text = "";
            txtPIN.Text = "";
            txtRefference.Text = "";
            dateTimePickerDOB.Text = "";
            txtPaymentNowDeposit.Text = "0";
            txtRecieptNumber.Text = "";

            comboClassRoom.SelectedIndex = -1;

            isPicOk = false;
            // Restores the placeholder image from the application's relative images path.
            picBox.Source = new BitmapImage(new Uri("\\images\\studentPicBG.jpg", UriKind.Relative));
            try
            {
                dateTimePickerAddDate.Text = MainWindow.ServerDateTime.ToShortDateString();
                dateTimePickerJoinDate.Text = MainWindow.ServerDateTime.ToShortDateString();
                
            }
            catch (Exception x)
            {

            }
           
        }

        /// <summary>
        /// Copies the selected course's defaults into the fee, duration and mode fields. When the
        /// course list is cleared, SelectedIndex is -1 and indexing courseIDArray throws, which the
        /// empty catch silently ignores.
        /// </summary>
        private void comboCourse_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                SqlCommand cmd = new SqlCommand("select * from Courses where cid="+courseIDArray[comboCourse.SelectedIndex]+" and cLocation=@location", garvozaConnection.garvozaConnecRemote);
                cmd.Parameters.AddWithValue("@location", "" + MainWindow.userLocation);
                SqlDataReader dr = cmd.ExecuteReader();
                dr.Read();
                // Column 3 sets the fee mode first, but column 8 is applied below and overrides
                // it, so column 8 decides the final radio.
                if(dr.GetValue(3).ToString() == "Monthly") radioMonthly.IsChecked = true; else radioFull.IsChecked = true;
                txtDuration.Text = dr.GetValue(4).ToString();
                if (dr.GetValue(5).ToString() == "Months") radioMonths.IsChecked = true; else radioDays.IsChecked = true;
                txtAdmisisonFee.Text = dr.GetValue(6).ToString();
                txtFee.Text = dr.GetValue(7).ToString();
                if (dr.GetValue(8).ToString() == "Monthly") radioMonthly.IsChecked = true; else radioFull.IsChecked = true;
                txtExamFee.Text = dr.GetValue(11).ToString();
                dr.Close();
            }
            catch (Exception x)
            {

            }
        }

        /// <summary>
        /// Clears the form without saving.
        /// </summary>
        private void btnReset_Click(object sender, RoutedEventArgs e)
        {
            reset();
        }

        private void radioFemale_Checked(object sender, RoutedEventArgs e)
        {

        }

        private void txtName_LostFocus(object sender, RoutedEventArgs e)
        {
            txtName.Text = makeTextProper(txtName.Text);
        }
        /// <summary>
        /// Trims and upper-cases text; for example, "  ram kumar " becomes "RAM KUMAR".
        /// </summary>
        string makeTextProper(string t)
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
        /// Requires a number of at least 10 digits. A value below 1000000000 calls Convert on a
        /// non-numeric string purely to throw and reach the catch. "98765" is rejected, and so is
        /// "0123456789", because it parses to 123456789. The bad value is cleared and focus
        /// returns.
        /// </summary>
        private void txtCont_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtCont.Text != "")
                    if (Convert.ToInt64(txtCont.Text) < 1000000000) Convert.ToInt64("34fdg");
            }
            catch
            {
                MessageBox.Show("Please Enter a proper and minimum 10 digit number");
                txtCont.Text = "";
                txtCont.Focus();
            }
        }

        /// <summary>
        /// Same rule as the primary contact, but focus is not returned, so the secondary number can
        /// be left empty.
        /// </summary>
        private void txtCont2_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtCont2.Text != "")
                    if (Convert.ToInt64(txtCont2.Text) < 1000000000) Convert.ToInt64("34fdg");
            }
            catch
            {
                MessageBox.Show("Please Enter a proper and minimum 10 digit number");
                txtCont2.Text = "";
            }
        }

        /// <summary>
        /// An empty fee is allowed here; any integer of 0 or more passes. A failure clears the box,
        /// which validateData then rejects as empty.
        /// </summary>
        private void txtFee_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtFee.Text != "")
                    if (Convert.ToInt64(txtFee.Text) < 0) Convert.ToInt64("34fdg");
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

        /// <summary>
        /// Only checks for a non-negative integer; digit count is not checked.
        /// </summary>
        private void txtPIN_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtPIN.Text != "")
                    if (Convert.ToInt64(txtPIN.Text) < 0) Convert.ToInt64("34fdg");
            }
            catch
            {
                MessageBox.Show("Please Enter a valid PIN Code");
                txtPIN.Text = "";
            }
        }

        /// <summary>
        /// Same rule as PIN: any non-negative integer passes, with no length check.
        /// </summary>
        private void txtAdhar_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                if (txtAdhar.Text != "")
                    if (Convert.ToInt64(txtAdhar.Text) < 0) Convert.ToInt64("34fdg");
            }
            catch
            {
                MessageBox.Show("Please Enter a valid Adhar Number");
                txtAdhar.Text = "";
            }
        }

        private void dateTimePickerDOB_LostFocus(object sender, RoutedEventArgs e) { 
        }
        /// <summary>
        /// Returns whether Convert.ToDateTime accepts the text under the current culture.
        /// </summary>
        bool isValidDAte(String d) {
            try
            {
                Convert.ToDateTime(d);
                return true;
            }
            catch (Exception x) { return false; }
        }

        /// <summary>
        /// An admission date earlier than the latest admission at this centre is replaced by the
        /// server date. On this path the join date is then set equal to the admission date. With no
        /// students yet, max returns NULL, the empty text fails to convert, and nothing changes.
        /// </summary>
        private void dateTimePickerAddDate_LostFocus(object sender, RoutedEventArgs e)
        {
            // checking whether date is less than last admission date or not
            SqlDataReader dr1 = null;
            try
            {
                DateTime selected = Convert.ToDateTime(dateTimePickerAddDate.Text);
                DateTime selected2 = Convert.ToDateTime(dateTimePickerJoinDate.Text);
           
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                SqlCommand cmd1 = new SqlCommand("select max(doadd) from dcstudents where centre=@location",garvozaConnection.garvozaConnecRemote);
                cmd1.Parameters.AddWithValue("@location", "" + MainWindow.userLocation);
                dr1 = cmd1.ExecuteReader();
                dr1.Read();
                DateTime prev = Convert.ToDateTime(dr1.GetValue(0).ToString());
                dr1.Close();
                if (selected.Date < prev.Date)
                {
                    MessageBox.Show("Can not select previous than "+prev.ToShortDateString());
                    dateTimePickerAddDate.Text = MainWindow.ServerDateTime.ToShortDateString();
                }
                dateTimePickerJoinDate.Text = dateTimePickerAddDate.Text;
            }
            catch(Exception x)
            {
                try
                {
                    dr1.Close();
                }
                catch (Exception z) { }
            }
        }

        private void dateTimePickerAddDate_CalendarClosed(object sender, RoutedEventArgs e)
        {
         
        }

        /// <summary>
        /// The join date must not be before the admission date's day. A later date throws on
        /// purpose to reach the catch, and so does any unparsable date; the catch shows the message
        /// and copies the admission date into the join date.
        /// </summary>
        private void dateTimePickerJoinDate_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                DateTime dateAdd = Convert.ToDateTime(dateTimePickerAddDate.Text);
                DateTime dateJoin = Convert.ToDateTime(dateTimePickerJoinDate.Text);
                if (dateAdd.Date > dateJoin) Convert.ToInt32("asdf");
            }
            catch (Exception x) {
                MessageBox.Show("Join date can not be less then Admission Date");
                dateTimePickerJoinDate.Text = dateTimePickerAddDate.Text;
            }

        }

        /// <summary>
        /// Loads a chosen image file into memory, previews it, then opens picForm for the file. If
        /// the dialog is cancelled, FileName is empty and opening the stream throws; the catch
        /// clears isPicOk and restores the placeholder.
        /// </summary>
        private void picBox_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog1 = new OpenFileDialog();
                openFileDialog1.Filter = "JPEG Files|*.jpg|PNG Files|*.png|BMP Files|*.bmp|All Fiels|*.*";

                openFileDialog1.ShowDialog();
            
                    MemoryStream _stream = new MemoryStream();
                    FileStream _tempFileStream = new FileStream(openFileDialog1.FileName,
                    System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    _stream.SetLength(_tempFileStream.Length);
                    // The whole file is read into the memory stream's buffer and the file is
                    // closed. The bitmap decodes from memory starting at position 0, because
                    // SetLength does not move the position.
                    _tempFileStream.Read(_stream.GetBuffer(), 0, (int)_tempFileStream.Length);
                    _stream.Flush();
                    _tempFileStream.Close();
                    


                    Image image = new Image();
                    BitmapImage imaSource = new BitmapImage();

                    imaSource.BeginInit();
                    imaSource.StreamSource = _stream;
                    imaSource.EndInit();



                    picBox.Source = imaSource;
                        picForm pf = new picForm(openFileDialog1.FileName);
                        pf.ShowDialog();
                        // When picForm leaves isPicOk false, the preview is replaced by the
                        // placeholder so that nothing unsaved is shown.
                        if (PageNewAdd.isPicOk == false)
                        {
                            picBox.Source = new BitmapImage(new Uri("\\images\\studentPicBG.jpg", UriKind.Relative));
                        }
               
            }
            catch (Exception x)
            {
                isPicOk = false;
                if (PageNewAdd.isPicOk == false)
                {
                    picBox.Source = new BitmapImage(new Uri("\\images\\studentPicBG.jpg", UriKind.Relative));
                }
            }
        }

        /// <summary>
        /// A negative or non-numeric admission fee becomes "0"; an empty one is left empty for
        /// validateData to reject.
        /// </summary>
        private void txtAdmisisonFee_LostFocus(object sender, RoutedEventArgs e)
        {
            if(txtAdmisisonFee.Text != "")
            {
                try
                {
                    if (Convert.ToInt32(txtAdmisisonFee.Text) < 0)
                        Convert.ToInt32("asdf");
                }
                catch(Exception x) 
                {
                    myMsgBoxWarning.ShowD("Please enter a number");
                    txtAdmisisonFee.Text = "0";
                }

            }
        }

        /// <summary>
        /// An empty deposit becomes "0". Save treats "0" as no deposit, which zeroes oldSID and
        /// skips the fee record.
        /// </summary>
        private void txtPaymentNowDeposit_LostFocus(object sender, RoutedEventArgs e)
        {
            if (txtPaymentNowDeposit.Text != "")
            {
                try
                {
                    if (Convert.ToInt32(txtPaymentNowDeposit.Text) < 0)
                        Convert.ToInt32("asdf");
                }
                catch (Exception x)
                {
                    myMsgBoxWarning.ShowD("Please enter a valid amout");
                    txtPaymentNowDeposit.Text = "0";

                }

            }
            else txtPaymentNowDeposit.Text = "0";
        }

        /// <summary>
        /// Digital mode shows the next counter value and locks the box; save reads the counter
        /// again when it inserts the fee row.
        /// </summary>
        private void chkPrintReceipt_Checked(object sender, RoutedEventArgs e)
        {
            txtRecieptNumber.IsEnabled = false;
            txtRecieptNumber.Text = validationMasterClass.getReceiptCounter().ToString();
        }

        /// <summary>
        /// Manual mode unlocks the box and clears it for the user's own receipt number.
        /// </summary>
        private void chkPrintReceipt_Unchecked(object sender, RoutedEventArgs e)
        {
            txtRecieptNumber.IsEnabled = true;
            txtRecieptNumber.Text = "";
        }

        /// <summary>
        /// Reloads the course list for the chosen department. Rows fill comboCourse and
        /// courseIDArray at the same index c, and the id comes from departIdArray at the
        /// department's index.
        /// </summary>
        private void ComboDepartment_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                comboCourse.Items.Clear();
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                SqlCommand cmd = new SqlCommand("select cid,cname from courses where departid=" + departIdArray[comboDepartment.SelectedIndex] + " and cLocation=@location and status='ENABLED'", garvozaConnection.garvozaConnecRemote);
                cmd.Parameters.AddWithValue("@location", "" + MainWindow.userLocation);
                SqlDataReader dr = cmd.ExecuteReader();

                int c = 0;
                while (dr.Read())
                {
                    courseIDArray[c] = Convert.ToInt32(dr.GetValue(0).ToString());
                    comboCourse.Items.Add(dr.GetValue(1).ToString());
                    c++;
                }
                dr.Close();
            }
            catch (Exception x)
            {
                myMsgBoxWarning.ShowD("Course access error");
            }
        }

        private void RadioFull_Checked(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Batches are loaded only for a real selection; -1 would index classRoomIdArray out of
        /// range.
        /// </summary>
        private void ComboClassRoom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboClassRoom.SelectedIndex != -1)
                getBatchesNow();
        }
        /// <summary>
        /// Lists the enabled batches of the selected room. Each entry shows "timing  [active
        /// count]", for example "9-11 AM  [24]", and stores the batch id and count at the item's
        /// index. The counts feed the batch-full check.
        /// </summary>
        void getBatchesNow()
        {
            comboBatch.Items.Clear();
            SqlDataReader dr4 = null;
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                SqlCommand cmd4 = new SqlCommand("select batches.bid,batches.timing from batches where batches.status='ENABLED' and batches.bLocation=@location and batches.rid=" + classRoomIdArray[comboClassRoom.SelectedIndex], garvozaConnection.garvozaConnecRemote);
                cmd4.Parameters.AddWithValue("@location", "" + MainWindow.userLocation);
                dr4 = cmd4.ExecuteReader();
                int ii = 0;
                while (dr4.Read())
                {
                    batchTimingIDarray[ii] = Convert.ToInt32(dr4.GetValue(0).ToString());

                    //get current batch students strength            
                    if (garvozaConnection.garvozaConnecRemoteCopy.State == ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemoteCopy.Open();
                    // Counts the active students already in each batch. The count runs on
                    // garvozaConnecRemoteCopy, not on the main connection, because dr4 is still
                    // open on the main connection while this loop runs.
                    SqlCommand cmd = new SqlCommand("select count(sid) from dcstudents where batchid=" + dr4.GetValue(0).ToString() + " and status='ACTIVE' and centre=@location", garvozaConnection.garvozaConnecRemoteCopy);
                    cmd.Parameters.AddWithValue("@location", "" + MainWindow.userLocation);
                    SqlDataReader dr = cmd.ExecuteReader();
                    dr.Read();
                    comboBatch.Items.Add(dr4.GetValue(1).ToString() + "  [" + dr.GetValue(0).ToString()+ "]");
                    existingBatchStudentsArray[ii] = Convert.ToInt32(dr.GetValue(0).ToString());
                    dr.Close();

                    ii++;
                }
                // The outer reader closes after all batches are read; on error it is closed in the
                // catch so that the shared connection can serve the next command.
                dr4.Close();
                if (ii == 0) myMsgBoxWarning.ShowD("No Batch exists. Create Batches from 'Manage'");
            }
            catch (Exception x)
            {
                if (dr4 != null)
                    dr4.Close();
                myMsgBoxWarning.ShowD("error in getting batches");
            }
        }

        /// <summary>
        /// Warns when the chosen batch's active count has reached the room's capacity. For capacity
        /// 30 and 30 active students, the user must confirm; answering No clears the selection, and
        /// validateData then fails.
        /// </summary>
        private void ComboBatch_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (comboBatch.SelectedIndex != -1 && comboClassRoom.SelectedIndex != -1)
            if (existingBatchStudentsArray[comboBatch.SelectedIndex] >= classRoomCapacityArray[comboClassRoom.SelectedIndex])
            {
                MessageBoxResult msm = MessageBox.Show("This batch is already full. Are you sure to provide this batch to student?", "Batch Full!!", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                if (msm == MessageBoxResult.Yes)
                {

                }
                else {
                    comboBatch.SelectedIndex = -1;
                }
            }
                           

        }

        /// <summary>
        /// Only a negative or non-numeric value is reset to "0" here. A duration of 0 passes this
        /// check but still fails validateData.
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
                catch (Exception x)
                {
                    myMsgBoxWarning.ShowD("Please enter a number");
                    txtDuration.Text = "0";
                }

            }
        }

        /// <summary>
        /// A negative or non-numeric exam fee becomes "0"; an empty one is left for validateData,
        /// which resets it when it fails to parse.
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
                catch (Exception x)
                {
                    myMsgBoxWarning.ShowD("Please enter a number");
                    txtExamFee.Text = "0";
                }

            }
        }

        /// <summary>
        /// After the webcam dialog closes, an accepted capture stored in ImageData is decoded from
        /// a memory stream into the preview; otherwise the current picture stays.
        /// </summary>
        private void BtnFromWebCam_Click_1(object sender, RoutedEventArgs e)
        {
            formWebCam f = new formWebCam();
            f.ShowDialog();
            if (PageNewAdd.isPicOk)
            {
                BitmapImage image = new BitmapImage();
                MemoryStream ms = new MemoryStream(ImageData);
                image.BeginInit();
                image.StreamSource = ms;
                image.EndInit();

                ImageSource imageSource = image;
                picBox.Source = imageSource;

            }
        }
    }
}
