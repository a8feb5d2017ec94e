/*
 * Lists, deletes and creates departments for the current user's location using the shared remote
 * SQL connection. On load, getDepartments fills the combo box and two parallel arrays, so a combo
 * index also gives that row's name and id. The delete handler takes the id at the selected index,
 * deletes that row and reloads. The create handler trims the typed name and checks it against the
 * names already stored for the location, and inserts it only when it finds no exact match, then
 * reloads.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

using System.Data.SqlClient;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for pageDepartments.xaml
    /// </summary>
    public partial class pageDepartments : Page
    {

        /// <summary>
        /// Names from the last load, stored at the same index as their combo item so SelectedIndex
        /// can look them up.
        /// </summary>
        string[] DepartmentsArray = new string[500];
        /// <summary>
        /// Ids from column 0 of each row, parallel to DepartmentsArray; the delete handler reads
        /// the selected department's id from here.
        /// </summary>
        int[] departmentIDArray = new int[500];

        public pageDepartments()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            this.getDepartments();

        }

        private void getDepartments()
        {
            // Clearing first makes a reload after create or delete replace the list rather than
            // append to it; array slots past the new row count keep older values, but no combo
            // index reaches them.
            comboDepartments.Text = "";
            comboDepartments.Items.Clear();
            int i = 0;

            try
            {
                // The shared connection is opened only if closed, so one already open is reused;
                // this method closes it again after reading.
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed) 
                    garvozaConnection.garvozaConnecRemote.Open();

                SqlCommand cmd = new SqlCommand("select * from departments where dlocation=@dlocation", garvozaConnection.garvozaConnecRemote);
                // A null user location is sent as an empty string, so the query still runs as a
                // plain equality filter.
                cmd.Parameters.AddWithValue("@dlocation", MainWindow.userLocation ?? "");
                SqlDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    // Column 1 is read as the name and column 0 as the id, so this depends on the
                    // column order that select * returns.
                    DepartmentsArray[i] = dr.GetValue(1).ToString();
                    departmentIDArray[i] = System.Convert.ToInt32(dr.GetValue(0).ToString());

                    comboDepartments.Items.Add(dr.GetValue(1).ToString());
                    i++;
                }

                dr.Close();

                garvozaConnection.garvozaConnecRemote.Close();

            }
            catch (Exception exp)
            {
                // The combo keeps any items added before the failure.
                MessageBox.Show(exp.Message);
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Open) 
                    garvozaConnection.garvozaConnecRemote.Close();
            }
        }

        private void ComboDepartments_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only enables the button; it is disabled again by the delete handler after a
            // successful delete.
            if (comboDepartments.SelectedIndex != -1) 
                btnDeleteDepartment.IsEnabled = true;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {

            if (comboDepartments.SelectedIndex != -1)
            {
                // No is the default button, so pressing Enter does not delete.
                MessageBoxResult m = MessageBox.Show("Are you sure want to Delete  '" +
                    DepartmentsArray[comboDepartments.SelectedIndex] + "' department?", "Delete Department?",
                    MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);

                if (m == MessageBoxResult.Yes)
                {
                    try
                    {
                        if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed) 
                            garvozaConnection.garvozaConnecRemote.Open();

                        SqlCommand cmd = new SqlCommand("delete from departments where did=@did", garvozaConnection.garvozaConnecRemote);
                        // Depends on getDepartments having filled the id array in the same order
                        // as the combo items.
                        cmd.Parameters.AddWithValue("@did", departmentIDArray[comboDepartments.SelectedIndex]);

                        cmd.ExecuteNonQuery();

                        MessageBox.Show("Department Successfully Deleted");

                        // Reloading also closes the shared connection opened above.
                        this.getDepartments();

                        this.btnDeleteDepartment.IsEnabled = false;
                    }
                    catch (Exception exp)
                    {
                        MessageBox.Show(exp.Message);

                        if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Open) 
                            garvozaConnection.garvozaConnecRemote.Close();
                    }
                }
            }
            else
                myMsgBoxWarning.ShowD("No department is selected");

        }

        private void BtnCreateDepartment_Click(object sender, RoutedEventArgs e)
        {

            // The trimmed text is written back so the check and the insert use it, and a name of
            // only spaces counts as empty.
            txtDepartmentName.Text = txtDepartmentName.Text.Trim();

            if (txtDepartmentName.Text != "")
            {
                bool check = false;
                SqlDataReader dr = null;
                try
                {
                    if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed) 
                        garvozaConnection.garvozaConnecRemote.Open();

                    // Duplicates are found on the client by exact, case-sensitive string
                    // comparison against every name at this location.
                    SqlCommand cmd = new SqlCommand("select dname from departments where dLocation=@dlocation", garvozaConnection.garvozaConnecRemote);
                    cmd.Parameters.AddWithValue("@dlocation", MainWindow.userLocation ?? "");

                    dr = cmd.ExecuteReader();

                    while (dr.Read())
                    {
                        if (txtDepartmentName.Text == dr.GetValue(0).ToString())
                        {
                            check = true;
                        }
                    }
                    // The reader must be closed before the same command and connection run the
                    // insert.
                    dr.Close();

                    if (check == false)
                    {
                        // The command is reused, so @dlocation from the select is still attached
                        // and only the name parameter is added.
                        SqlParameter param = new SqlParameter("dname", txtDepartmentName.Text);
                        cmd.CommandText = "insert into departments (dname,dlocation)values(@dname,@dlocation)";
                        cmd.Parameters.Add(param);
                        cmd.ExecuteNonQuery();

                        MessageBox.Show("Department Created Successfully");
                        txtDepartmentName.Text = "";
                        // Refreshes the combo with the new department and closes the shared
                        // connection.
                        getDepartments();
                    }
                    else
                    {
                        myMsgBoxWarning.ShowD("This department name already exists");
                    }

                }
                catch (Exception exp)
                {
                    // Closes the reader only if ExecuteReader returned one.
                    if (dr != null)
                        dr.Close();
                    myMsgBoxWarning.ShowD(exp.Message);
                }

            }
            else
                myMsgBoxWarning.ShowD("Please enter department name");

        }
    }
}
