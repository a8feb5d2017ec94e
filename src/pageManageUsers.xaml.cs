/*
 * Manages the user accounts of the current location: it creates them, edits their rights and
 * departments, deletes them, and lets a superadmin switch their own location. On load the page
 * fills fixed lists of general and sensitive rights and the location's departments. It also fills
 * comboSelectUser from smsusers, together with parallel arrays whose slot k matches combo item k.
 * To create an account, items are moved between All and Selected lists. To edit one, items are
 * copied into the Assigned lists. Both paths store rights and departments as one string with a "$"
 * before each entry. All database work shares garvozaConnection.garvozaConnecRemote, which is
 * opened only when it is closed.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for pageManageUsers.xaml
    /// </summary>
    public partial class pageManageUsers : Page
    {
        private string[] userPassArray=new string[500];
        /// <summary>
        /// Parallel caches filled by getuserdata, where slot k holds the row that became item k of
        /// comboSelectUser, so comboSelectUser.SelectedIndex picks the matching rights, departments
        /// and id. A reload rewrites the slots from 0, and slots past the new row count are never
        /// reached because the combo holds only the rows just read.
        /// </summary>
        private string[] userAuthorityArray = new string[500];
        /// <summary>
        /// Departments string as stored: either the "$"-prefixed list of a limited account or "ALL"
        /// for an admin.
        /// </summary>
        private string[] userDepartmentsArray = new string[500];
        /// <summary>
        /// uid of each listed user, used as the row key when deleting and when saving an edit.
        /// </summary>
        private int[] userIDArray = new int[500];
        public pageManageUsers()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets up the page: themes the heads and buttons, shows location switching only to a
        /// superadmin, then loads the rights, departments and users.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // The location controls start hidden and are shown below only when
            // MainWindow.userRights is "superadmin".
            btnSuperAdminLocationUpdate.Visibility = Visibility.Hidden;
            comboSuperAdminLocation.Visibility= Visibility.Hidden;
            lblCreateCourseHead.Background = Theme.AccentColor;
            lblViewCourseHead.Background = Theme.AccentColor;
            btnCreateUser.Background = Theme.AccentColor;
            btnDeleteUser.Background = Theme.AccentColor;
            btnAddRight.Background = Theme.AccentColor;
            btnAddRightSensitive.Background = Theme.AccentColor;
            btnRemoveRight.Background = Theme.AccentColor;
            btnRemoveRightSensitive.Background = Theme.AccentColor;

            if (MainWindow.userRights == "superadmin")
            {
                btnSuperAdminLocationUpdate.IsEnabled = true;
                btnSuperAdminLocationUpdate.Visibility = Visibility.Visible;
                comboSuperAdminLocation.IsEnabled = true;
                comboSuperAdminLocation.Visibility = Visibility.Visible;
                comboSuperAdminLocation.Text = MainWindow.userLocation;
                
                try
                {
                    // The loading methods open the shared connection only if it is closed, close
                    // it after reading, and close it in the catch if it was left open.
                    if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();
                    // Each centre's cNameShort becomes a location choice. The chosen text is what
                    // btnSuperAdminLocationUpdate_Click writes to uLocation.
                    SqlCommand myCommand = new SqlCommand("select cNameShort from centres ", garvozaConnection.garvozaConnecRemote);
                    SqlDataReader myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                        comboSuperAdminLocation.Items.Add(myReader.GetValue(0).ToString());
                    }
                    myReader.Close();
                    garvozaConnection.garvozaConnecRemote.Close();

                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message);
                    // Closing the connection also ends any reader still open on it, so the next
                    // command on the shared connection can execute.
                    if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Open)
                        garvozaConnection.garvozaConnecRemote.Close();
                }
            }
            txtUsername.Focus();
            getRolesDepartments();
            // Filling comboSelectUser also fills the parallel arrays that the selection handler
            // indexes.
            getuserdata();
        }

        /// <summary>
        /// Rebuilds the pick lists. Both rights pairs are cleared and refilled with the fixed
        /// names, and listBoxAllDepartments is refilled from MainWindow.userLocation's departments.
        /// listBoxSelectedDepartments is not touched here, so reset clears it separately. Callers
        /// use this method to undo moves made with the Add/Remove buttons.
        /// </summary>
        private void getRolesDepartments()
        {
            listBoxAllRights.Items.Clear();
            listBoxSelectedRights.Items.Clear();
            listBoxAllRightsSensitive.Items.Clear();
            listBoxSelectedRightsSensitive.Items.Clear();
            // These exact texts are joined into uRights when an account is created or edited. A
            // stored right matches an entry here only while the text stays identical.
            listBoxAllRights.Items.Add("New Enq");
            listBoxAllRights.Items.Add("View Enq");
            listBoxAllRights.Items.Add("Enq FollowUp");
            listBoxAllRights.Items.Add("Back Date FollowUP");
            listBoxAllRights.Items.Add("Update Enq");
            listBoxAllRights.Items.Add("Change Enq Status");
            listBoxAllRights.Items.Add("View FollowUps");
            listBoxAllRights.Items.Add("Delete FollowUP");
            listBoxAllRights.Items.Add("New Admission");
            listBoxAllRights.Items.Add("View Students");
            listBoxAllRights.Items.Add("Update Student");
            listBoxAllRights.Items.Add("Submit Fee");
            listBoxAllRights.Items.Add("Sumbit Direct Fee");
            listBoxAllRights.Items.Add("View Fee");
            listBoxAllRights.Items.Add("View Pending Fee");
            listBoxAllRights.Items.Add("Expenses");
            listBoxAllRights.Items.Add("Manage Batches");
            listBoxAllRights.Items.Add("Certificate Request");
            listBoxAllRights.Items.Add("Submit Direct Fee");

            // Sensitive rights have their own list pair, but on save they go into the same uRights
            // string as the general rights.
            listBoxAllRightsSensitive.Items.Add("Manage Departments");
            listBoxAllRightsSensitive.Items.Add("Manage Class Rooms");
            listBoxAllRightsSensitive.Items.Add("Manage Courses");
            listBoxAllRightsSensitive.Items.Add("Manage Printing");
            listBoxAllRightsSensitive.Items.Add("Manage SMS");
            listBoxAllRightsSensitive.Items.Add("Edit Fee Struct New");
            listBoxAllRightsSensitive.Items.Add("Edit Fee Struct Update");
            listBoxAllRightsSensitive.Items.Add("Delete Enq");
            listBoxAllRightsSensitive.Items.Add("Delete Student");
            listBoxAllRightsSensitive.Items.Add("Update Student Dates");
            listBoxAllRightsSensitive.Items.Add("Change Student Status");
            listBoxAllRightsSensitive.Items.Add("Delete Fee");
            listBoxAllRightsSensitive.Items.Add("Back Date Fee");
            listBoxAllRightsSensitive.Items.Add("Delete Expenses");
            listBoxAllRightsSensitive.Items.Add("Back Date Expenses");
            listBoxAllRightsSensitive.Items.Add("Update Certificate Status");
            
                try
                {
                    if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();
                    // Only the current location's departments are offered. A null location is sent
                    // as an empty string so the parameter always carries a value.
                    SqlCommand myCommand = new SqlCommand("select dname from departments where dlocation=@dlocation", garvozaConnection.garvozaConnecRemote);
                    myCommand.Parameters.AddWithValue("@dlocation", MainWindow.userLocation ?? "");
                    SqlDataReader myReader = myCommand.ExecuteReader();
                // The list is cleared only after the query has started, so if opening or executing
                // fails, the previous departments stay shown.
                listBoxAllDepartments.Items.Clear();
                while (myReader.Read())
                    {
                        listBoxAllDepartments.Items.Add(myReader.GetValue(0).ToString());
                    }
                    myReader.Close();
                garvozaConnection.garvozaConnecRemote.Close();

            }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message);
                    if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Open)
                        garvozaConnection.garvozaConnecRemote.Close();
                }
            
        }
        /// <summary>
        /// Reloads comboSelectUser with the users at the current location, skipping superadmin
        /// accounts, and rewrites the parallel arrays in read order. If a user was selected,
        /// clearing the combo raises SelectionChanged with no selection. That handler resets the
        /// lists and create controls, then throws on the null SelectedValue, and its empty catch
        /// ends it.
        /// </summary>
        private void getuserdata()
        {
            // Row counter that also serves as the array slot for the current row.
            int k=0;
            comboSelectUser.Items.Clear();
            comboSelectUser.Text = "";
            comboSelectUser.Items.Clear();
                try
                {
                    if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();
                    // Columns are read by position from select *: 0 is the id, 1 the name, 4 the
                    // rights string and 9 the departments string. The column order of smsusers
                    // must therefore stay as it is.
                    SqlCommand myCommand = new SqlCommand("select * from smsusers where  ulocation=@ulocation and urights<>'superadmin'", garvozaConnection.garvozaConnecRemote);
                    myCommand.Parameters.AddWithValue("@ulocation", MainWindow.userLocation ?? "");
                    SqlDataReader myReader = myCommand.ExecuteReader();
                    while (myReader.Read())
                    {
                    comboSelectUser.Items.Add(myReader.GetValue(1).ToString());
                    // The id goes through ToString and Convert.ToInt32. A non-numeric id throws
                    // and stops loading at that row, after the earlier rows have already been
                    // added.
                    userIDArray[k] = Convert.ToInt32(myReader.GetValue(0).ToString());
                    userAuthorityArray[k]=myReader.GetValue(4).ToString();
                    userDepartmentsArray[k] = myReader.GetValue(9).ToString();
                    k++;
                    }
                    myReader.Close();
                    garvozaConnection.garvozaConnecRemote.Close();

                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message);
                    if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Open)
                        garvozaConnection.garvozaConnecRemote.Close();
                }
            
        }

        /// <summary>
        /// Validates the form, refuses a username already present in smsusers, then inserts the
        /// account either as admin with fixed values or as a limited account with the selected
        /// rights and departments. After a successful insert the form is reset and the user list
        /// reloaded.
        /// </summary>
        private void btnCreateUser_Click(object sender, RoutedEventArgs e)
        {
            // The fields are normalized in place, so the user sees what will be stored; for
            // example " clerk1 " becomes "CLERK1".
            txtUsername.Text = txtUsername.Text.ToUpper().Trim();
            txtPass.Text = txtPass.Text.Trim();


            try
            {
                // A limited account needs at least one right from either Selected list. An admin
                // needs none.
                if (txtUsername.Text != "" && txtPass.Text != "" && (radioAdmin.IsChecked == true||listBoxSelectedRights.Items.Count>0||listBoxSelectedRightsSensitive.Items.Count>0))
                {
                    // An admin is stored with departments 'ALL', so only a limited account needs one.
                    if (radioAdmin.IsChecked == true || listBoxSelectedDepartments.Items.Count != 0)
                    {


                        if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                            garvozaConnection.garvozaConnecRemote.Open();
                        // The name check has no location filter, so a name taken at any location
                        // is refused.
                        SqlParameter param = new SqlParameter("uname", txtUsername.Text.ToUpper().Trim());
                        SqlCommand myCommand = new SqlCommand("select * from smsusers where uname=@uname", garvozaConnection.garvozaConnecRemote);
                        myCommand.Parameters.Add(param);
                        SqlDataReader myReader = myCommand.ExecuteReader();
                        bool userExists = false;
                        if (myReader.Read())
                            userExists = true;
                        myReader.Close();
                        if (userExists == true)
                        {
                            MessageBox.Show("This username is already occupied");
                            // The clashing name is cleared and focus returned so another name can
                            // be typed.
                            txtUsername.Text = "";
                            txtUsername.Focus();
                        }
                        else
                        {
                            // The command text is chosen below, and the location parameter is
                            // shared by both inserts.
                            SqlCommand mycom = new SqlCommand("", garvozaConnection.garvozaConnecRemote);
                            mycom.Parameters.AddWithValue("@uLocation", MainWindow.userLocation ?? "");
                            if (radioAdmin.IsChecked == true)
                            {
                                // An admin row gets the literal rights "admin" and departments
                                // "ALL". The selection handler checks for "admin" to turn off
                                // editing and to keep the role entry whole.
                                mycom.CommandText = "insert into smsUsers(uname,upass,uLocation,uRights,departments)values (@uname,@uPass,@uLocation,'admin','ALL')";

                            }
                            else
                            {
                                // Each right gets a "$" in front, so ["New Enq","View Fee"]
                                // becomes "$New Enq$View Fee". Readers split on "$" and drop the
                                // empty first piece. General rights come first, then sensitive
                                // ones, in one string.
                                string s = "";
                                foreach (string x in listBoxSelectedRights.Items)
                                {
                                    s = s + "$" + x;
                                }
                                foreach (string x in listBoxSelectedRightsSensitive.Items)
                                {
                                    s = s + "$" + x;
                                }
                                string s2 = "";
                                // Departments use the same format; for example ["D1","D2"] becomes
                                // "$D1$D2".
                                foreach (string y in listBoxSelectedDepartments.Items)
                                {
                                    s2 = s2 + "$" + y;
                                }
                                mycom.CommandText = "insert into smsUsers(uname,upass,uLocation,urights,departments)values (@uname,@uPass,@uLocation,@uRights,@departments)";
                                mycom.Parameters.AddWithValue("@uRights", s);
                                mycom.Parameters.AddWithValue("@departments", s2);
                            }
                            SqlParameter myp2 = new SqlParameter("uname", SqlDbType.VarChar);
                            myp2.Value = txtUsername.Text.ToUpper().Trim();
                            SqlParameter myp3 = new SqlParameter("uPass", SqlDbType.VarChar);
                            // Only the output of MainWindow.hashPassword on the trimmed password
                            // is written.
                            myp3.Value = MainWindow.hashPassword(txtPass.Text.Trim());
                            mycom.Parameters.Add(myp2);
                            mycom.Parameters.Add(myp3);
                            mycom.ExecuteNonQuery();
                            MessageBox.Show("Successfully created a new User");
                            // reset clears the form and refills the pick lists, then getuserdata
                            // makes the new user selectable.
                            reset();
                            getuserdata();
                        }
                    }
                    else
                        myMsgBoxWarning.ShowD("No department is selected");
                }
                else
                    MessageBox.Show("Username/password is missing or No role is selected in limited account");
                
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
            }
        }
        /// <summary>
        /// Returns the create area to empty. It clears name, password and every pick list,
        /// including listBoxSelectedDepartments, which getRolesDepartments leaves alone, and then
        /// refills the source lists.
        /// </summary>
        private void reset()
        {
            txtPass.Text = "";
            txtUsername.Text = "";
            listBoxSelectedRights.Items.Clear();
            listBoxAllRights.Items.Clear();
            listBoxAllRightsSensitive.Items.Clear();
            listBoxSelectedRightsSensitive.Items.Clear();
            listBoxSelectedDepartments.Items.Clear();
            listBoxAllDepartments.Items.Clear();
            getRolesDepartments();
        }

        /// <summary>
        /// Moves the selected general right from the source list into the new account's Selected
        /// list.
        /// </summary>
        private void btnAddRight_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                if (listBoxAllRights.SelectedIndex >= 0)
                {
                    listBoxSelectedRights.Items.Add(listBoxAllRights.SelectedItem);
                    listBoxAllRights.Items.RemoveAt(listBoxAllRights.SelectedIndex);
                    // Selecting the first remaining item lets repeated clicks keep moving rights.
                    // When the list has just become empty, Items[0] throws and the empty catch
                    // absorbs it after the move is done.
                    listBoxAllRights.SelectedItem = listBoxAllRights.Items[0];
                }
            }
            catch (Exception exc)
            {

            }
        }

        private void btnRemoveRight_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                if (listBoxSelectedRights.SelectedIndex >= 0)
                {
                    // A returned right is appended to the end of the source list, not put back at
                    // its old position.
                    listBoxAllRights.Items.Add(listBoxSelectedRights.SelectedItem);
                    listBoxSelectedRights.Items.RemoveAt(listBoxSelectedRights.SelectedIndex);
                }
            }
            catch (Exception exc)
            {

            }
        }

        /// <summary>
        /// Shows the picked user's stored rights and departments in the Assigned lists and sets
        /// which actions apply. It also leaves edit mode: the pick lists are refilled, the create
        /// controls re-enabled, and Save, Cancel and Remove Role turned off.
        /// </summary>
        private void comboSelectUser_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                getRolesDepartments();
                enableLeftThings();
                btnSaveEdit.IsEnabled = false;
                btnCancelEdit.IsEnabled = false;
                btnRemoveRole.IsEnabled=false;
                // The logged-in user can neither delete nor edit their own account here. With no
                // selection, SelectedValue is null and ToString throws, so the empty catch ends
                // the handler after the resets above.
                if (comboSelectUser.SelectedValue.ToString() == MainWindow.userName)
                {
                    
                    btnDeleteUser.IsEnabled = false;
                    btnEditUser.IsEnabled = false;
                }
                else if (userAuthorityArray[comboSelectUser.SelectedIndex] == "admin")
                {
                    btnDeleteUser.IsEnabled = true;
                    btnEditUser.IsEnabled = false;
                }
                else if (comboSelectUser.SelectedIndex != -1)
                {
                    btnDeleteUser.IsEnabled = true;
                    btnEditUser.IsEnabled = true;
                }
                listBoxAssignedRoles.Items.Clear();
                // For example, "$New Enq$View Fee" splits into ["", "New Enq", "View Fee"], and
                // the empty first piece is removed further down.
                string[] ar1 = userAuthorityArray[comboSelectUser.SelectedIndex].Split('$');
                for (int kk = 0; kk < ar1.Length; kk++)
                    listBoxAssignedRoles.Items.Add(ar1[kk]);

                listBoxAssignedDepartments.Items.Clear();
                string[] ar2 = userDepartmentsArray[comboSelectUser.SelectedIndex].Split('$');
                for (int kk = 0; kk < ar2.Length; kk++)
                    listBoxAssignedDepartments.Items.Add(ar2[kk]);
                // Departments always lose their first piece. For "$D1$D2" that piece is the empty
                // string; for an admin's "ALL" it is the only entry, which leaves the list empty.
                listBoxAssignedDepartments.Items.RemoveAt(0);

                
                // An admin's "admin" splits into ["admin"] with no empty piece, so only non-admin
                // rows drop the first entry.
                if(userAuthorityArray[comboSelectUser.SelectedIndex] != "admin")
                listBoxAssignedRoles.Items.RemoveAt(0);

            }
            catch (Exception exc)
            {
            }
        }

        /// <summary>
        /// Deletes the selected user after a confirmation, identifying the row by the cached uid.
        /// </summary>
        private void btnDeleteUser_Click(object sender, RoutedEventArgs e)
        {
            if (comboSelectUser.SelectedIndex != -1)
            {
                // The dialog's default result is No, so simply confirming the dialog does not
                // delete.
                MessageBoxResult mbr= MessageBox.Show("Are you sure want to Delete user '"+comboSelectUser.SelectedValue+"'?", "Delete User?", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                if (mbr == MessageBoxResult.Yes)
                {
                    try
                    {
                            if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                                garvozaConnection.garvozaConnecRemote.Open();
                            // The uid comes from the cache at the combo's current index, so the
                            // arrays must still match the combo when this runs.
                            SqlCommand myCommand = new SqlCommand("delete from smsusers where uid="+userIDArray[comboSelectUser.SelectedIndex], garvozaConnection.garvozaConnecRemote);
                            myCommand.ExecuteNonQuery();
                            MessageBox.Show("Successfully Deleted");


                            // Reloading removes the deleted user from the combo and rewrites the
                            // arrays.
                            getuserdata();
                        listBoxAssignedRoles.Items.Clear();

                    }
                        
                            catch (Exception exc)
                        {
                                MessageBox.Show(exc.Message);
                                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Open)
                                garvozaConnection.garvozaConnecRemote.Close();
                        }
                    
                }
            }
        }

        /// <summary>
        /// Moves the selected sensitive right into the new account's sensitive Selected list.
        /// </summary>
        private void btnAddRightSensitive_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (listBoxAllRightsSensitive.SelectedIndex >= 0)
                {
                    listBoxSelectedRightsSensitive.Items.Add(listBoxAllRightsSensitive.SelectedItem);
                    listBoxAllRightsSensitive.Items.RemoveAt(listBoxAllRightsSensitive.SelectedIndex);
                    // As with general rights, emptying the source list makes Items[0] throw after
                    // the move, and the empty catch absorbs it.
                    listBoxAllRightsSensitive.SelectedItem = listBoxAllRightsSensitive.Items[0];
                }
            }
            catch (Exception exc)
            {

            }
        }

        private void btnRemoveRightSensitive_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (listBoxSelectedRightsSensitive.SelectedIndex >= 0)
                {
                    // A returned right is appended at the end of the sensitive source list.
                    listBoxAllRightsSensitive.Items.Add(listBoxSelectedRightsSensitive.SelectedItem);
                    listBoxSelectedRightsSensitive.Items.RemoveAt(listBoxSelectedRightsSensitive.SelectedIndex);
                }
            }
            catch (Exception exc)
            {

            }
        }

        /// <summary>
        /// Enables every picker and move button needed to build a limited account. It also runs
        /// when enableLeftThings sets radioLimited checked while it was unchecked, which is how the
        /// selection, cancel and save paths get these controls back.
        /// </summary>
        private void radioLimited_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (radioLimited.IsChecked == true)
                {
                    listBoxAllRights.IsEnabled = true;
                    listBoxAllRightsSensitive.IsEnabled = true;
                    listBoxSelectedRights.IsEnabled = true;
                    listBoxSelectedRightsSensitive.IsEnabled = true;
                    listBoxAllDepartments.IsEnabled = true;
                    listBoxSelectedDepartments.IsEnabled = true;
                    btnAddRight.IsEnabled = true;
                    btnRemoveRight.IsEnabled = true;
                    btnAddRightSensitive.IsEnabled = true;
                    btnRemoveRightSensitive.IsEnabled = true;
                    btnAddRightDepartment.IsEnabled = true;
                    btnRemoveRightDepartment.IsEnabled = true;
                }
            }
            catch (Exception exc)
            {

            }
        }

        /// <summary>
        /// Disables the rights and department pickers, since an admin is saved with fixed values.
        /// Items already moved to the Selected lists stay there and are ignored by create while
        /// admin is checked.
        /// </summary>
        private void radioAdmin_Checked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (radioAdmin.IsChecked == true)
                {
                    listBoxAllRights.IsEnabled = false;
                    listBoxAllRightsSensitive.IsEnabled = false;
                    listBoxSelectedRights.IsEnabled = false;
                    listBoxSelectedRightsSensitive.IsEnabled = false;
                    listBoxAllDepartments.IsEnabled = false;
                    listBoxSelectedDepartments.IsEnabled = false;
                    btnAddRight.IsEnabled = false;
                    btnRemoveRight.IsEnabled = false;
                    btnAddRightSensitive.IsEnabled = false;
                    btnRemoveRightSensitive.IsEnabled = false;
                    btnAddRightDepartment.IsEnabled = false;
                    btnRemoveRightDepartment.IsEnabled = false;
                }
            }
            catch (Exception exc)
            {

            }
        }

        /// <summary>
        /// Moves the logged-in superadmin's own smsusers row to the chosen centre and updates
        /// MainWindow.userLocation, which this page's department and user queries filter by. This
        /// handler does not reload the lists already on screen.
        /// </summary>
        private void btnSuperAdminLocationUpdate_Click(object sender, RoutedEventArgs e)
        {
            if (comboSuperAdminLocation.Text != "")
            {
                try
                {
                    if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();
                    // The row is the superadmin's own, found by MainWindow.userID, while the
                    // location text is sent as a parameter.
                    SqlCommand myCommand = new SqlCommand("update smsusers set uLocation=@uLocation where uId=" + MainWindow.userID, garvozaConnection.garvozaConnecRemote);
                    myCommand.Parameters.AddWithValue("@uLocation", comboSuperAdminLocation.Text);
                    myCommand.ExecuteNonQuery();
                    MessageBox.Show("Successfully Updated The Location");
                    // The in-memory location changes only after the update succeeds. On an error
                    // it keeps its old value.
                    MainWindow.userLocation = comboSuperAdminLocation.Text;
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message);
                }
                }
            else
                MessageBox.Show("enter a location");
        }

        /// <summary>
        /// Enters edit mode for the selected user. Changes go only to the Assigned lists through
        /// the update-add and remove buttons, and nothing is written until Save.
        /// </summary>
        private void btnEditUser_Click(object sender, RoutedEventArgs e)
        {
            if (comboSelectUser.SelectedIndex!=-1)
            {
                btnSaveEdit.IsEnabled = true;
                btnCancelEdit.IsEnabled = true;
                btnDeleteUser.IsEnabled = false;
                btnEditUser.IsEnabled = false;
                btnRemoveRole.IsEnabled = true;
                btnRemoveDepartment.IsEnabled = true;
                // The pick lists are refilled so that moves made for a new account are undone
                // before the lists serve as sources.
                getRolesDepartments();
                disableLeftThings();
            }
        }
        /// <summary>
        /// Puts the left-hand create area into edit mode. The three All lists stay enabled as
        /// sources for the update-add buttons, while the move buttons, the Selected lists, name,
        /// password, role radios and Create button are disabled.
        /// </summary>
        private void disableLeftThings()
        {
            listBoxAllRights.IsEnabled = true;
            listBoxAllRightsSensitive.IsEnabled=true;
            listBoxAllDepartments.IsEnabled=true;
            btnAddRightUpdateG.IsEnabled = true;
            btnAddRightUpdateS.IsEnabled=true;
            btnAddRightDepartmentUpdate.IsEnabled = true;
            btnAddRight.IsEnabled = false;
            btnRemoveRight.IsEnabled = false;
            btnAddRightSensitive.IsEnabled = false;
            btnRemoveRightSensitive.IsEnabled = false;
            btnAddRightDepartment.IsEnabled =false;
            btnRemoveRightDepartment.IsEnabled = false;

            listBoxSelectedRights.IsEnabled=false;
            listBoxSelectedRightsSensitive.IsEnabled=false;
            listBoxSelectedDepartments.IsEnabled=false;
            txtUsername.IsEnabled = false;
            txtPass.IsEnabled=false;
            radioAdmin.IsEnabled =false;
            radioLimited.IsEnabled =false;
            btnCreateUser.IsEnabled = false;

        }
        /// <summary>
        /// Returns the left-hand area to create mode and turns the update-add buttons off. Setting
        /// radioLimited enables the All lists through its Checked handler only if it was unchecked
        /// before; otherwise they keep whatever state edit mode left, which is enabled.
        /// </summary>
        private void enableLeftThings()
        {
            radioLimited.IsChecked =true;
            btnAddRight.IsEnabled = true;
            btnRemoveRight.IsEnabled = true;
            btnAddRightSensitive.IsEnabled = true;
            btnRemoveRightSensitive.IsEnabled = true;
            btnAddRightDepartment.IsEnabled = true;
            btnRemoveRightDepartment.IsEnabled = true;
            listBoxSelectedRights.IsEnabled = true;
            listBoxSelectedRightsSensitive.IsEnabled = true;
            listBoxSelectedDepartments.IsEnabled = true;
            txtUsername.IsEnabled = true;
            txtPass.IsEnabled = true;
            radioAdmin.IsEnabled = true;
            radioLimited.IsEnabled = true;
            btnCreateUser.IsEnabled = true;
            btnAddRightUpdateG.IsEnabled = false;
            btnAddRightUpdateS.IsEnabled = false;
            btnAddRightDepartmentUpdate.IsEnabled = false;

        }

        /// <summary>
        /// Leaves edit mode and discards unsaved changes by rebuilding the Assigned lists from the
        /// selected user's cached strings.
        /// </summary>
        private void btnCancelEdit_Click(object sender, RoutedEventArgs e)
        {
            btnEditUser.IsEnabled = true;
            btnSaveEdit.IsEnabled = false;
            btnCancelEdit.IsEnabled = false;
            btnRemoveRole.IsEnabled = false;
            btnDeleteUser.IsEnabled = true;
            btnRemoveDepartment.IsEnabled = false;
            getRolesDepartments();
            enableLeftThings();
            listBoxAssignedRoles.Items.Clear();
            // Roles drop their first piece here without the admin check used in the selection
            // handler; that handler turns Edit off for admin rows.
            string[] ar1 = userAuthorityArray[comboSelectUser.SelectedIndex].Split('$');
            for (int kk = 0; kk < ar1.Length; kk++)
                listBoxAssignedRoles.Items.Add(ar1[kk]);
            listBoxAssignedRoles.Items.RemoveAt(0);
            listBoxAssignedDepartments.Items.Clear();
            string[] ar2 = userDepartmentsArray[comboSelectUser.SelectedIndex].Split('$');
            for (int kk = 0; kk < ar2.Length; kk++)
                listBoxAssignedDepartments.Items.Add(ar2[kk]);
            listBoxAssignedDepartments.Items.RemoveAt(0);
        }

        /// <summary>
        /// Writes the Assigned lists back in the same "$"-prefixed format that create uses, then
        /// returns the page to a state with no user selected.
        /// </summary>
        private void btnSaveEdit_Click(object sender, RoutedEventArgs e)
        {
            // An account saved here must keep at least one role and one department.
            if (listBoxAssignedDepartments.Items.Count==0 || listBoxAssignedRoles.Items.Count==0)
            {
                myMsgBoxWarning.ShowD("Atleast 1 role and 1 department should be selected");
            }
            else
            {
                try
                {
                    if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();
                    SqlCommand mycom = new SqlCommand("", garvozaConnection.garvozaConnecRemote);
                    
                        string s = "";
                        foreach (string x in listBoxAssignedRoles.Items)
                        {
                            s = s + "$" + x;
                        }
                        string s2 = "";
                        foreach (string y in listBoxAssignedDepartments.Items)
                        {
                            s2 = s2 + "$" + y;
                        }
                        // The row is chosen by the cached uid at the combo's current index.
                        mycom.CommandText = "update smsUsers set uRights=@uRights,departments=@departments where uid=" + userIDArray[comboSelectUser.SelectedIndex];
                        mycom.Parameters.AddWithValue("@uRights", s);
                        mycom.Parameters.AddWithValue("@departments", s2);
                    mycom.ExecuteNonQuery();
                    MessageBox.Show("User Roles and Departments are updated successfully");
                    btnSaveEdit.IsEnabled = false;
                    btnCancelEdit.IsEnabled = false;
                    btnEditUser.IsEnabled = true;
                    btnRemoveRole.IsEnabled = false;
                    btnRemoveDepartment.IsEnabled = false;
                    btnDeleteUser.IsEnabled = true;
                    
                    // getuserdata clears the combo, so no user is selected afterwards. For that
                    // reason Edit and Delete are turned off again after the reload, even though
                    // they were enabled just above.
                    getRolesDepartments();
                    enableLeftThings();
                    getuserdata();
                    btnEditUser.IsEnabled = false;
                    btnDeleteUser.IsEnabled = false;
                    listBoxAssignedRoles.Items.Clear();
                }
                catch (Exception exc)
                {
                    myMsgBoxWarning.ShowD(exc.Message);
                }

            }
           
        }

        /// <summary>
        /// Removes a role from the Assigned list only; stored data changes when Save runs.
        /// </summary>
        private void btnRemoveRole_Click(object sender, RoutedEventArgs e)
        {
            if (listBoxAssignedRoles.SelectedIndex != -1)
            {
                listBoxAssignedRoles.Items.RemoveAt(listBoxAssignedRoles.SelectedIndex);
            }

        }

        /// <summary>
        /// Copies a general right into the Assigned roles instead of moving it, so it stays
        /// available after a removal. Contains compares strings by value, so a right already
        /// assigned under the same text is refused.
        /// </summary>
        private void btnAddRightUpdateG_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                if (listBoxAllRights.SelectedIndex >= 0)
                {
                    if (listBoxAssignedRoles.Items.Contains(listBoxAllRights.SelectedItem))
                    {
                        MessageBox.Show("This role is already assigned");
                    }
                    else
                    {
                        listBoxAssignedRoles.Items.Add(listBoxAllRights.SelectedItem);
                        // The source list is never shortened here, so Items[0] exists whenever the
                        // list has items.
                        listBoxAllRights.SelectedItem = listBoxAllRights.Items[0];
                    }
                }
            }
            catch (Exception exc)
            {

            }

        }

        /// <summary>
        /// Same as the general copy, for sensitive rights. Both kinds go into the one
        /// listBoxAssignedRoles, so the duplicate check covers both.
        /// </summary>
        private void btnAddRightUpdateS_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (listBoxAllRightsSensitive.SelectedIndex >= 0)
                {
                    if (listBoxAssignedRoles.Items.Contains(listBoxAllRightsSensitive.SelectedItem))
                    {
                        MessageBox.Show("This role is already assigned");
                    }
                    else
                    {
                        listBoxAssignedRoles.Items.Add(listBoxAllRightsSensitive.SelectedItem);
                        listBoxAllRightsSensitive.SelectedItem = listBoxAllRightsSensitive.Items[0];
                    }
                }
            }
            catch (Exception exc)
            {

            }
        }

        /// <summary>
        /// Moves the selected department into the new account's Selected list, as the rights move
        /// buttons do.
        /// </summary>
        private void BtnAddRightDepartment_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                if (listBoxAllDepartments.SelectedIndex >= 0)
                {
                        listBoxSelectedDepartments.Items.Add(listBoxAllDepartments.SelectedItem);
                        listBoxAllDepartments.Items.RemoveAt(listBoxAllDepartments.SelectedIndex);
                        // When the last department has been moved, Items[0] throws after the move,
                        // and the empty catch absorbs it.
                        listBoxAllDepartments.SelectedItem = listBoxAllDepartments.Items[0];
                }
            }
            catch (Exception exc)
            {

            }
        }

        /// <summary>
        /// A returned department is appended at the end of listBoxAllDepartments.
        /// </summary>
        private void BtnRemoveRightDepartment_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                if (listBoxSelectedDepartments.SelectedIndex >= 0)
                {
                    listBoxAllDepartments.Items.Add(listBoxSelectedDepartments.SelectedItem);
                    listBoxSelectedDepartments.Items.RemoveAt(listBoxSelectedDepartments.SelectedIndex);
                }
            }
            catch (Exception exc)
            {

            }
        }

        /// <summary>
        /// Removes a department from the Assigned list only. Save then refuses an empty list.
        /// </summary>
        private void BtnRemoveDepartment_Click(object sender, RoutedEventArgs e)
        {
            if (listBoxAssignedDepartments.SelectedIndex != -1)
            {

               listBoxAssignedDepartments.Items.RemoveAt(listBoxAssignedDepartments.SelectedIndex);
            }
        }

        /// <summary>
        /// Copies a department into the Assigned list during an edit. A department already present
        /// by the same text is refused, and the source list keeps its item.
        /// </summary>
        private void BtnAddRightDepartmentUpdate_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                if (listBoxAllDepartments.SelectedIndex >= 0)
                {
                    if (listBoxAssignedDepartments.Items.Contains(listBoxAllDepartments.SelectedItem))
                    {
                        MessageBox.Show("This department is already assigned");
                    }
                    else
                    {
                        listBoxAssignedDepartments.Items.Add(listBoxAllDepartments.SelectedItem);
                        listBoxAllDepartments.SelectedItem = listBoxAllDepartments.Items[0];
                    }
                }
            }
            catch (Exception exc)
            {

            }
        }
    }
}
