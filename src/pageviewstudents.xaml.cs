/*
 * Lists student rows from the dcstudents table in a WPF data grid, always scoped to the user's
 * centre and a department clause, and lets the user filter, select and act on one student or the
 * whole list. viewStudentsData is the single loader: it fills stuDset, copies each row's sid into
 * allGridViewStuIds, drops that column from view and binds the grid. Selecting a row writes the
 * static stuID, stuName and stuCont, which the button handlers pass to dialog windows or to pages
 * shown in frame2. Status buttons only record LastStatusCommand; applyFiltersFunction turns all
 * filter controls into one parameterized query and reloads. Every query runs on the shared
 * garvozaConnection.garvozaConnecRemote connection, opened on demand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Data;
using System.Data.SqlClient;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for pageViewStudents.xaml
    /// </summary>
    public partial class pageViewStudents : Page
    {
        /// <summary>
        /// Maps a row's position in stuDset.Tables[0] to its sid, because the sid column is removed
        /// before binding; it has one more slot than there are rows, and that last slot stays 0.
        /// </summary>
        int[] allGridViewStuIds;

        /// <summary>
        /// Selected student id: -1 at page load, -4 after a selection that could not be read,
        /// otherwise the sid of the selected row; static, so it is shared by all instances of this
        /// page.
        /// </summary>
        public static int stuID = -1;
        public static string stuName = "";
        public static string stuCont = "";

        public static string findName = "";
        public static string findID = "";
        public static string findContact = "";
        bool isbySearch = false;
        /// <summary>
        /// Base select for every load; sid comes first so it can be removed after loading, which
        /// shifts the rest left: regno becomes column 0, Name 1 and Contact 5, the indices used in
        /// selection and bulk SMS.
        /// </summary>
        string preQuery = "select sid,regno,sname as Name,fname as 'Father Name',scourse as Course,svill as Address,scont as Contact,doadd,dojoin,status,department from dcstudents";
        string postQuery = "";
        System.Data.DataSet stuDset = new System.Data.DataSet();
        /// <summary>
        /// "ALL" adds no status condition; any other value is written into the query as
        /// status='value' by applyFiltersFunction.
        /// </summary>
        string LastStatusCommand = "ALL";

        /// <summary>
        /// Set only when the update form is opened, and read by saveUpdateBtn_Click.
        /// </summary>
        pageUpdateStudent pageUpdateOBj = null;

        /// <summary>
        /// Default view: an empty query makes viewStudentsData load only ACTIVE students.
        /// </summary>
        public pageViewStudents()
        {
            InitializeComponent();
            viewStudentsData("");
        }

        /// <summary>
        /// Name-search view: isbySearch makes Page_Loaded highlight ALL, since the search query has
        /// no status condition.
        /// </summary>
        public pageViewStudents(string nm)
        {

            isbySearch = true;
            InitializeComponent();
            BysearchBox(nm);

        }

        void BysearchBox(string nm)
        {
            postQuery = " centre=@centre" + departmentQueryClass.SetPostDepartmentQuery();

            string reportQuery = preQuery + " where sname like @name and" + postQuery;
            viewStudentsData(reportQuery, new SqlParameter("@name", "%" + nm + "%"));
        }

        /// <summary>
        /// Fills the address and course drop-downs with the distinct values from the same centre
        /// and department scope as the grid, sorted; errors are shown and leave the lists partly
        /// filled.
        /// </summary>
        private void getFilters()
        {
            try
            {

                comboFilterAddress.Items.Clear();
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();


                // For the exact right "admin" postQuery is not rebuilt here and keeps the value
                // set by the constructor's load, which runs before Page_Loaded calls this method.
                if (MainWindow.userRights != "admin")
                    postQuery = " centre=@centre" + departmentQueryClass.SetPostDepartmentQuery();


                // postQuery begins with a space, so "where" and the centre condition stay separate
                // words.
                SqlCommand sqlcom3 = new SqlCommand("select distinct svill from dcstudents where" + postQuery + " order by svill", garvozaConnection.garvozaConnecRemote);
                sqlcom3.Parameters.AddWithValue("@centre", MainWindow.userLocation ?? "");
                SqlDataReader readr3 = sqlcom3.ExecuteReader();

                while (readr3.Read())
                {
                    comboFilterAddress.Items.Add(readr3.GetValue(0).ToString());
                }
                // The reader must be closed before the second command runs on the same connection.
                readr3.Close();

                comboFilterCourse.Items.Clear();
                sqlcom3 = new SqlCommand("select distinct scourse from dcstudents where" + postQuery + " order by scourse", garvozaConnection.garvozaConnecRemote);
                sqlcom3.Parameters.AddWithValue("@centre", MainWindow.userLocation ?? "");
                readr3 = sqlcom3.ExecuteReader();

                while (readr3.Read())
                {
                    comboFilterCourse.Items.Add(readr3.GetValue(0).ToString());
                }
                readr3.Close();
            }
            catch (Exception ex)
            {
                myMsgBoxWarning.ShowD(ex.Message);
            }

        }

        private void viewStudentsData(string q, params SqlParameter[] parameters)
        {

            // Rebuilt on every load so the default query uses the current department clause.
            postQuery = " centre=@centre" + departmentQueryClass.SetPostDepartmentQuery();

            //based on user selection
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                System.Data.SqlClient.SqlDataAdapter da;

                if (q == "")
                {
                    da = new SqlDataAdapter(preQuery + " where  status='ACTIVE' and" + postQuery + " order by regno", garvozaConnection.garvozaConnecRemote);
                }
                else
                {
                    da = new SqlDataAdapter(q, garvozaConnection.garvozaConnecRemote);
                    da.SelectCommand.Parameters.AddRange(parameters);
                }
                da.SelectCommand.Parameters.AddWithValue("@centre", MainWindow.userLocation ?? "");
                // A fresh DataSet per load, so rows from an earlier query never stay in the table.
                stuDset = new System.Data.DataSet();
                da.Fill(stuDset, "dcstudents");


                // Ids must be copied before column 0 is removed; the array index matches the row's
                // index in the table.
                allGridViewStuIds = new int[stuDset.Tables[0].Rows.Count + 1];
                for (int i = 0; i < stuDset.Tables[0].Rows.Count; i++)
                {
                    allGridViewStuIds[i] = Convert.ToInt32(stuDset.Tables[0].Rows[i][0].ToString());
                }
                //remove column just to avoid viewing. this is most important because we shows id when clicked. it looks not good2
                stuDset.Tables[0].Columns.RemoveAt(0);



                // The grid shows a view over the table, so grid rows keep referring to the same
                // DataRow objects used for the id lookup.
                dataGridView.ItemsSource = stuDset.Tables[0].AsDataView();


                garvozaConnection.garvozaConnecRemote.Close();

            }

            catch (Exception ex)
            {
                // On failure the grid is emptied rather than left showing an earlier result.
                MessageBox.Show(ex.Message);
                dataGridView.ItemsSource = null;
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Open)
                    garvozaConnection.garvozaConnecRemote.Close();
            }
        }

        /// <summary>
        /// Runs after the constructor's load: it hides the embedded frame, fills the filter lists
        /// and highlights the status button that matches the query already loaded, without
        /// reloading. Selection statics are reset because they are shared with earlier instances.
        /// </summary>
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            frame2.Visibility = Visibility.Hidden;

            dataGridView.RowBackground = Theme.AccentColor;
            getFilters();

            if (isbySearch)
            {
                LastStatusCommand = "ALL";
                setStatusFilterColor("ALL");
            }
            else
            {
                LastStatusCommand = "ACTIVE";
                setStatusFilterColor("ACTIVE");
            }
            stuID = -1;
            stuName = "";
        }

        /// <summary>
        /// Reads the selected row into the statics; the id is found by the row's position in the
        /// table, not in the grid, so sorting the grid does not break the lookup.
        /// </summary>
        private void dataGridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                System.Data.DataRowView drr = (System.Data.DataRowView)dataGridView.SelectedItem;

                int index = dataGridView.CurrentCell.Column.DisplayIndex;


                // Index 1 is Name and index 5 is Contact once sid has been removed.
                stuName = drr.Row.ItemArray[1].ToString();
                stuID = allGridViewStuIds[stuDset.Tables[0].Rows.IndexOf(drr.Row)];

                stuCont = drr.Row.ItemArray[5].ToString();




            }
            catch (Exception)
            {
                // Reached when nothing is selected or the current cell is unset, for example after
                // a reload; stuID becomes -4 so stuID-gated buttons refuse to act.
                dataGridView.SelectedIndex = -1;
                stuID = -4;
                stuName = "";
            }

        }

        /// <summary>
        /// Allowed when the rights string contains "superadmin", "admin" or "Delete Student"; a
        /// substring test, so "superadmin" also satisfies the "admin" check.
        /// </summary>
        private void btnDelteStudent_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Delete Student"))
            {
                try
                {

                    // A grid selection is needed, but the row deleted is the one in stuID, which
                    // the last selection change set.
                    if (dataGridView.SelectedIndex != -1)
                    {

                        System.Windows.MessageBoxResult x = System.Windows.MessageBox.Show("Are you sure want to Delete record of " + stuName + "?", "Delete?", System.Windows.MessageBoxButton.YesNo, MessageBoxImage.Question, System.Windows.MessageBoxResult.No);

                        if (x == System.Windows.MessageBoxResult.Yes)
                        {
                            if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                                garvozaConnection.garvozaConnecRemote.Open();

                            String query = "delete from dcstudents where sid=" + stuID;
                            SqlCommand sqlcom4 = new SqlCommand(query, garvozaConnection.garvozaConnecRemote);
                            sqlcom4.ExecuteNonQuery();


                            MessageBox.Show("Successfully Deleted");

                            // Reloads with the current filters so the deleted row disappears from
                            // the grid.
                            applyFiltersFunction();


                        }
                    }
                    else
                    {
                        myMsgBoxWarning.ShowD("NO RECORD IS SELECTED");
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    stuID = -1;
                }

            }
            else myMsgBoxWarning.ShowD("You are not authorised to use this option");
        }

        /// <summary>
        /// Opens the fee dialog for the selected student's sid as text.
        /// </summary>
        private void btnSubmitFee_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Submit Fee"))
            {

                if (dataGridView.SelectedIndex != -1)
                {
                    feeSubmitWindow win=new feeSubmitWindow(stuID.ToString());
                    win.ShowDialog();
                }
                else
                {
                    myMsgBoxWarning.ShowD("NO RECORD IS SELECTED");
                }
            }
            else myMsgBoxWarning.ShowD("You are not authorised to use this option");
        }

        /// <summary>
        /// After the modal status dialog closes, the grid is reloaded with the current filters so
        /// the new status is reflected.
        /// </summary>
        private void btnChagneStatus_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Change Student Status"))
            {
                if (dataGridView.SelectedIndex != -1)
                {
                    statusChangeWindow win = new statusChangeWindow(stuID.ToString());
                    win.ShowDialog();
                    applyFiltersFunction();


                }
                else
                {
                    myMsgBoxWarning.ShowD("NO RECORD IS SELECTED");
                }
            }
            else myMsgBoxWarning.ShowD("You are not authorised to use this option");
        }

        /// <summary>
        /// Status buttons only record the choice and highlight it; the grid changes on the next
        /// apply.
        /// </summary>
        private void btnStatusAll_Click(object sender, RoutedEventArgs e)
        {
            LastStatusCommand = "ALL";
            setStatusFilterColor("ALL");
        }

        private void btnStatusActive_Click(object sender, RoutedEventArgs e)
        {
            LastStatusCommand = "ACTIVE";
            setStatusFilterColor("ACTIVE");
        }

        private void btnStatusCompleted_Click(object sender, RoutedEventArgs e)
        {
            LastStatusCommand = "COMPLETED";
            setStatusFilterColor("COMPLETED");
        }

        private void btnStatusLeft_Click(object sender, RoutedEventArgs e)
        {
            LastStatusCommand = "LEFT";
            setStatusFilterColor("LEFT");
        }

        /// <summary>
        /// Clears every filter control and reloads the default ACTIVE list; "RESET" matches no
        /// button, so no status button is highlighted even though ACTIVE is recorded.
        /// </summary>
        private void btnResetFilters_Click(object sender, RoutedEventArgs e)
        {
            comboFilterCourse.Text = "";
            comboFilterAddress.Text = "";
            dateTimePickerFrom.Text = "";
            dateTimePickerTo.Text = "";
            LastStatusCommand = "ACTIVE";
            setStatusFilterColor("RESET");

            txtSearchByID.Text = "";
            txtSearchByContacte.Text = "";
            txtSearchByName.Text = "";

            viewStudentsData("");
        }

        /// <summary>
        /// Opens the single-SMS dialog with the name and contact captured at selection.
        /// </summary>
        private void BtnsendSmsSingle_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridView.SelectedIndex != -1)
            {

                smsSingleWindow win = new smsSingleWindow(stuName, stuCont);
                win.ShowDialog();
            }
            else
            {
                myMsgBoxWarning.ShowD("NO RECORD IS SELECTED");
            }

        }

        /// <summary>
        /// Clears all four status buttons, then highlights the one whose value equals a; any other
        /// value leaves none highlighted.
        /// </summary>
        void setStatusFilterColor(string a)
        {
            btnStatusAll.Background = null;
            btnStatusActive.Background = null;
            btnStatusCompleted.Background = null;
            btnStatusLeft.Background = null;
            if (a == "ALL")
                btnStatusAll.Background = Theme.AccentColor;

            if (a == "ACTIVE")
                btnStatusActive.Background = Theme.AccentColor;

            if (a == "LEFT")
                btnStatusLeft.Background = Theme.AccentColor;

            if (a == "COMPLETED")
                btnStatusCompleted.Background = Theme.AccentColor;

        }

        /// <summary>
        /// Copies every cell of the grid with column headers to the clipboard for pasting into a
        /// spreadsheet; the grid stays in Extended selection mode afterwards, and any failure is
        /// ignored without a message.
        /// </summary>
        private void btnCopyAllData_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                dataGridView.SelectionMode = DataGridSelectionMode.Extended;
                dataGridView.SelectAllCells();
                dataGridView.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
                ApplicationCommands.Copy.Execute(null, dataGridView);
                string result = (string)Clipboard.GetData(DataFormats.CommaSeparatedValue);

                //just to remove selection

                dataGridView.SelectedIndex = -1;

                MessageBox.Show("Now you can paste in excel");
            }
            catch (Exception) { }
        }


        void applyFiltersFunction()
        {
            try
            {


                DateTime frmdt;
                DateTime todt;

                //set default values
                try { frmdt = Convert.ToDateTime(dateTimePickerFrom.Text); }
                catch (Exception) { frmdt = Convert.ToDateTime("11-11-2005"); }
                try { todt = Convert.ToDateTime(dateTimePickerTo.Text); }
                catch (Exception) { todt = Convert.ToDateTime("11-11-2050"); }



                // Written as month-day-year without zero padding, so a single-digit month or day
                // stays one digit in the literal.
                string frmdtstr = frmdt.Month + "-" + frmdt.Day + "-" + frmdt.Year;
                string todtstr = todt.Month + "-" + todt.Day + "-" + todt.Year;

                string query = "";
                List<SqlParameter> parameters = new List<SqlParameter>();

                //No Filter Applied
                if (comboFilterAddress.SelectedIndex == -1 && comboFilterCourse.SelectedIndex == -1)
                {
                    query = preQuery + "  where   doadd >='" + frmdtstr + "' and doadd<='" + todtstr + "' and ";

                }
                // one filter applied
                else if (comboFilterAddress.SelectedIndex != -1 && comboFilterCourse.SelectedIndex == -1)
                {
                    query = preQuery + "  where svill=@address and   doadd >='" + frmdtstr + "' and doadd<='" + todtstr + "' and ";
                    parameters.Add(new SqlParameter("@address", comboFilterAddress.SelectedValue.ToString()));

                }
                else if (comboFilterAddress.SelectedIndex == -1 && comboFilterCourse.SelectedIndex != -1)
                {
                    query = preQuery + "  where scourse=@course and   doadd >='" + frmdtstr + "' and doadd<='" + todtstr + "' and ";
                    parameters.Add(new SqlParameter("@course", comboFilterCourse.SelectedValue.ToString()));

                }
                //both filter applied
                else
                {
                    query = preQuery + "  where svill=@address and scourse=@course and  doadd >='" + frmdtstr + "' and doadd<='" + todtstr + "' and ";
                    parameters.Add(new SqlParameter("@address", comboFilterAddress.SelectedValue.ToString()));
                    parameters.Add(new SqlParameter("@course", comboFilterCourse.SelectedValue.ToString()));

                }

                //add status filter


                if (LastStatusCommand != "ALL")
                    query = query + " status='" + LastStatusCommand + "' and ";



                // A search box adds its condition only when it is non-empty and passes
                // sqlInjectCheckFunc; otherwise it is skipped without telling the user. Name and
                // contact match anywhere in the value, while regno must match exactly.
                if (txtSearchByName.Text != "" && sqlInjectCheckFunc(txtSearchByName.Text))
                {
                    query = query + " sname like @name and ";
                    parameters.Add(new SqlParameter("@name", "%" + txtSearchByName.Text + "%"));
                }
                if (txtSearchByID.Text != "" && sqlInjectCheckFunc(txtSearchByID.Text))
                {
                    query = query + " regno=@regno and ";
                    parameters.Add(new SqlParameter("@regno", txtSearchByID.Text));
                }
                if (txtSearchByContacte.Text != "" && sqlInjectCheckFunc(txtSearchByContacte.Text))
                {
                    query = query + " scont like @contact and ";
                    parameters.Add(new SqlParameter("@contact", "%" + txtSearchByContacte.Text + "%"));
                }

                // Rebuilt so the closing centre and department condition is current.
                postQuery = " centre=@centre" + departmentQueryClass.SetPostDepartmentQuery();

                query = query + postQuery+" order by regno";
                viewStudentsData(query, parameters.ToArray());

            }
            catch (Exception ex)
            {
                myMsgBoxWarning.ShowD(ex.Message);
            }


        }

        /// <summary>
        /// Returns false when the upper-cased text contains any listed keyword or a comma, anywhere
        /// inside a word too: "a,b" and "Reselected" are both rejected, while "Ravi" passes.
        /// </summary>
        bool sqlInjectCheckFunc(string txt)
        {
            String[] forbidenSqlWords = { "INSERT", "UPDATE", "SELECT", "DELETE", "DROP", "ALTER", "," };
            txt = txt.ToUpper();
            for (int i = 0; i < forbidenSqlWords.Length; i++)
            {
                if (txt.Contains(forbidenSqlWords[i]))
                    return false;
            }
            return true;

        }

        //function or apply default filter
        private void btnApplyFilters_Click(object sender, RoutedEventArgs e)
        {
            applyFiltersFunction();
        }



        /// <summary>
        /// Same as the apply button: reloads with whatever the filter controls hold.
        /// </summary>
        private void btnApplyDefault_Click(object sender, RoutedEventArgs e)
        {
            applyFiltersFunction();
        }

        /// <summary>
        /// Opens the update form for stuID in frame2 and hides the other tabs until discard or a
        /// successful save restores them.
        /// </summary>
        private void btnUpdateForm_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Update Student"))
            {
                // -1 means no row has been picked since the page loaded, and -4 that the
                // selection was cleared.
                if (stuID >= 0)
                {

                    pageUpdateOBj = new pageUpdateStudent(stuID);
                    frame2.Content = pageUpdateOBj;

                    frame2.Visibility = Visibility.Visible;



                    hideAllTabsButUpdate();

                    // The update group is disabled so a second update form cannot be opened over
                    // this one.
                    UpdateGroup.IsEnabled = false;
                    UpdateSaveGroup.Visibility = Visibility.Visible;




                }
                else
                    myMsgBoxWarning.ShowD("No record is selected");

            }
            else
                myMsgBoxWarning.ShowD("You are not authorised to use this option");


        }

        /// <summary>
        /// Undoes what btnUpdateForm_Click set up without saving; the grid is not reloaded.
        /// </summary>
        private void discardUpdateBtn_Click(object sender, RoutedEventArgs e)
        {

            frame2.Content = null;
            frame2.Visibility = Visibility.Hidden;


            UpdateSaveGroup.Visibility = Visibility.Hidden;
            
            showAllTabs();


            UpdateGroup.IsEnabled = true;
        }

        /// <summary>
        /// Restores the tabs hidden by hideAllTabsButUpdate.
        /// </summary>
        void showAllTabs()
        {
            OptionsTab.Visibility = Visibility.Visible;
            filterTab.Visibility = Visibility.Visible;
            updateTab.Visibility = Visibility.Visible;
            smsTab.Visibility = Visibility.Visible;
            certificateTab.Visibility = Visibility.Visible;

            filterTab.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// The update tab stays visible because it holds the save and discard controls.
        /// </summary>
        void hideAllTabsButUpdate()
        {
            OptionsTab.Visibility = Visibility.Hidden;
            filterTab.Visibility = Visibility.Hidden;
            smsTab.Visibility = Visibility.Hidden;
            certificateTab.Visibility = Visibility.Hidden;

            filterTab.Visibility = Visibility.Hidden;


        }

        /// <summary>
        /// Closes the update form only when save reports success; otherwise it stays open. The grid
        /// is not reloaded, so it still shows the values it had before the save. The save group is
        /// made visible in this page only by btnUpdateForm_Click, which also sets pageUpdateOBj.
        /// </summary>
        private void saveUpdateBtn_Click(object sender, RoutedEventArgs e)
        {
            if (pageUpdateOBj.save() == true)
            {
                frame2.Content = null;
                frame2.Visibility = Visibility.Hidden;

                UpdateSaveGroup.Visibility = Visibility.Hidden;

                showAllTabs();

                UpdateGroup.IsEnabled = true;
            }
        }

        /// <summary>
        /// Opens the picture dialog for stuID; refused while stuID is -1 or -4.
        /// </summary>
        private void btnUpdatePic_Click(object sender, RoutedEventArgs e)
        {
            if (stuID >= 0)
            {



                WindowPicUpdateStudent win = new WindowPicUpdateStudent(stuID);
                win.ShowDialog();




            }
            else
                myMsgBoxWarning.ShowD("No record is selected");
        }

        /// <summary>
        /// Reads the student's certificate status and asks for confirmation before setting it to
        /// Requested when it is empty or Denied. Requested, Approved and Printed each get their own
        /// message; any other value shows nothing.
        /// </summary>
        private void btnRequestCertificate_Click(object sender, RoutedEventArgs e)
        {

            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Certificate Request"))
            {

                if (stuID >= 0)
                {

                    SqlDataReader readr = null;
                    try
                    {
                        if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                            garvozaConnection.garvozaConnecRemote.Open();


                        //search if already present
                        SqlCommand sqlcom = new SqlCommand("select certiStatus from dcstudents where sid=" + stuID, garvozaConnection.garvozaConnecRemote);
                        readr = sqlcom.ExecuteReader();
                        // The return value of Read is not checked. If the sid has no row, GetValue
                        // throws and the outer catch closes the reader and shows the message.
                        readr.Read();
                        // A database NULL gives an empty string through ToString, so it counts as
                        // not yet requested.
                        string status = readr.GetValue(0).ToString();
                        // Closed before the update command runs on the same connection.
                        readr.Close();
                        if (status == "" || status=="Denied")
                        {
                            MessageBoxResult msgres = MessageBoxResult.None;
                            msgres = MessageBox.Show("Are you sure to want to request for certificate for " + stuName + "?", "Certificate Request", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                            if (msgres == MessageBoxResult.Yes)
                            {
                                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                                    garvozaConnection.garvozaConnecRemote.Open();

                                SqlCommand sqlcom4 = new SqlCommand("update dcstudents set certiStatus='Requested' where sid=" + stuID, garvozaConnection.garvozaConnecRemote);

                                sqlcom4.ExecuteNonQuery();


                                MessageBox.Show("Requested Successfully. Approval Pending");

                            }
                        }
                        else if (status == "Requested")
                        {
                            MessageBox.Show("Already Requested");
                        }
                        else if (status == "Approved")
                        {
                            MessageBox.Show("Already Approved, Print the certificate from Smart SMS");
                        }
                        else if (status == "Printed")
                        {
                            MessageBox.Show("Certificate of " + stuName + " is already printed");
                        }


                    }
                    catch (Exception ex)
                    {
                        if (readr != null)
                            readr.Close();
                        MessageBox.Show(ex.Message);
                    }



                }
                else
                    myMsgBoxWarning.ShowD("No record is selected");
            }
            else
                myMsgBoxWarning.ShowD("You are not authorised to use this option");
        }

        /// <summary>
        /// Opens the request list for users who may request certificates.
        /// </summary>
        private void btnViewAllRequests_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Certificate Request"))
            {
                windowViewAllRequests win = new windowViewAllRequests();
                win.ShowDialog();
            }
            else
                myMsgBoxWarning.ShowD("You are not authorised to use this option");
        }

        /// <summary>
        /// Opens the certificate status dialog for stuID, gated like the other rights-checked
        /// actions.
        /// </summary>
        private void btnUpdateCertiStatus_Click(object sender, RoutedEventArgs e)
        {

            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Update Certificate Status"))
            {



                if (stuID >= 0)
                {

                    windowUpdateCertiStatus win = new windowUpdateCertiStatus(stuID);
                    win.ShowDialog();


                }
                else
                    myMsgBoxWarning.ShowD("No record is selected");
            }
            else
                myMsgBoxWarning.ShowD("You are not authorised to use this option");
        }

        /// <summary>
        /// Shows the selected student's form in frame2 and locks the other actions until the back
        /// button is used.
        /// </summary>
        private void btnViewForm_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridView.SelectedIndex != -1)
            {
                pageViewStuForm form2 = new pageViewStuForm(stuID);
                frame2.Content = form2;
                frame2.Visibility = Visibility.Visible;
                disableForFormView();
            }
            else
            {
                myMsgBoxWarning.ShowD("NO RECORD IS SELECTED");
            }
        }

        /// <summary>
        /// Disables every action that could change or replace the frame content while the form is
        /// shown; enableForFormView undoes exactly this set.
        /// </summary>
        private void disableForFormView()
        {
            //OptionsTabViewsGroup
            btnBackViewForm.IsEnabled = true;
            btnViewForm.IsEnabled = false;
            btnDelteStudent.IsEnabled = false;

            //close all tabs
            filterTab.IsEnabled = false;
            smsTab.IsEnabled = false;
            updateTab.IsEnabled = false;
            certificateTab.IsEnabled = false;

            //group in options
            OptionsFeeGroup.IsEnabled = false;
            OptionsStatusGroup.IsEnabled = false;
            OptionsCopyGroup.IsEnabled = false;
        }

        /// <summary>
        /// Mirror of disableForFormView.
        /// </summary>
        private void enableForFormView()
        {
            //OptionsTabViewsGroup
            btnBackViewForm.IsEnabled = false;
            btnViewForm.IsEnabled = true;
            btnDelteStudent.IsEnabled = true;

            //open all tabs                
            filterTab.IsEnabled = true;
            smsTab.IsEnabled = true;
            updateTab.IsEnabled = true;
            certificateTab.IsEnabled = true;

            //group in options
            OptionsFeeGroup.IsEnabled = true;
            OptionsStatusGroup.IsEnabled = true;
            OptionsCopyGroup.IsEnabled = true;
        }

        /// <summary>
        /// Leaves the form view: clears the frame and re-enables the locked controls.
        /// </summary>
        private void btnBackViewForm_Click(object sender, RoutedEventArgs e)
        {
            frame2.Content = null;
            frame2.Visibility = Visibility.Hidden;

            enableForFormView();

        }

        /// <summary>
        /// Sends to every loaded row, not only selected ones, taking contact and name from columns
        /// 5 and 1 in table order; a sorted grid does not change that order.
        /// </summary>
        private void btnSendSMSAll_Click(object sender, RoutedEventArgs e)
        {

            if (dataGridView.Items.Count > 0)
            {
                string[] contact = new string[stuDset.Tables[0].Rows.Count];
                string[] names = new string[stuDset.Tables[0].Rows.Count];
                for (int i = 0; i < stuDset.Tables[0].Rows.Count; i++)
                {
                    contact[i] = stuDset.Tables[0].Rows[i][5].ToString();
                    names[i] = stuDset.Tables[0].Rows[i][1].ToString();
                }

                sendSMSList win = new sendSMSList(contact, names, "", "View Students");

                win.ShowDialog();}
            else
                MessageBox.Show("No record is present to send sms");

        }

        private void btnLeaves_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridView.SelectedIndex != -1)
            {
                windowLeaves win = new windowLeaves(stuID);
                win.ShowDialog();
            }
            else
            {
                myMsgBoxWarning.ShowD("NO RECORD IS SELECTED");
            }
        }

        /// <summary>
        /// Loads the selected student's form into the frame, prints the frame in reverse landscape
        /// and hides it again; the form page stays as the frame's content afterwards.
        /// </summary>
        private void BtnPrintForm_Click(object sender, RoutedEventArgs e)
        {
            if (dataGridView.SelectedIndex != -1)
            {
                frame2.Visibility = Visibility.Visible;
                pageViewStuForm form2 = new pageViewStuForm(stuID);
                frame2.Content = form2;

                PrintDialog printDialog = new PrintDialog();

                printDialog.PrintTicket.PageOrientation = System.Printing.PageOrientation.ReverseLandscape;
                printDialog.PrintVisual(frame2, "Grid Printing.");
                frame2.Visibility = Visibility.Hidden;
            }
            else
            { myMsgBoxWarning.ShowD("NO RECORD IS SELECTED"); }

        }
    }
}
