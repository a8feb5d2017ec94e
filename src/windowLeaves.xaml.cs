/*
 * Edits the leave count of one student by id. On load it reads the student's name and leaves. The
 * text box is checked when it loses focus and again before saving, and any value that is not an
 * integer, or that is negative, is replaced with "0". Saving writes the integer back to dcstudents
 * and closes the window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data.SqlClient;


namespace smartSMS
{
    /// <summary>
    /// Interaction logic for windowLeaves.xaml
    /// </summary>
    public partial class windowLeaves : Window
    {
        /// <summary>
        /// Student id from the constructor; the queries here filter on it alone, with no centre
        /// condition.
        /// </summary>
        int sid = -1;
        public windowLeaves(int id)
        {
            sid = id;
            InitializeComponent();
        }

        private void txtLeaves_LostFocus(object sender, RoutedEventArgs e)
        {
            // Empty text is not checked on losing focus; btnSave_Click validates it before saving.
            if(txtLeaves.Text!="")
            {
                validateLeaves();
            }
        }
        private void validateLeaves()
        {
            try
            {
                // A negative number is sent to the catch by a conversion that always throws: "-3"
                // and "abc" both become "0", while "12" stays as it is.
                if (Convert.ToInt32(txtLeaves.Text) < 0)
                    Convert.ToInt32("safd");
            }
            catch(Exception)
            {
                txtLeaves.Text = "0";
                // Focus returns to the box so the user can correct the value that was replaced.
                txtLeaves.Focus();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                txtLeaves.Focus();
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                SqlCommand cmd = new SqlCommand();
                cmd.CommandText = "select sname,leaves from dcstudents where sid=" + sid;
                cmd.Connection = garvozaConnection.garvozaConnecRemote;
                SqlDataReader myReader = cmd.ExecuteReader();
                // With no matching row, the label and box keep their initial contents.
                if(myReader.Read())
                {
                    lblStuName.Content = myReader.GetValue(0).ToString();
                    txtLeaves.Text = myReader.GetValue(1).ToString();
                }
                myReader.Close();
            }
            catch(Exception ex)
            {
                myMsgBoxWarning.ShowD(ex.Message);
            }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Empty text fails the conversion, so it becomes "0" here before the empty check
            // below.
            validateLeaves();
            if(txtLeaves.Text!="")
            {
                try
                {
                    if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();
                    SqlCommand cmd = new SqlCommand();
                    cmd.CommandText = "update dcstudents set leaves=@leaves where sid=" + (sid);
                    // The text has just been validated, so it converts to a non-negative integer
                    // here.
                    cmd.Parameters.AddWithValue("@leaves", Convert.ToInt32(txtLeaves.Text));
                    cmd.Connection = garvozaConnection.garvozaConnecRemote;
                    cmd.ExecuteNonQuery();
                    MessageBox.Show("Leaves Updated Successfully");
                    // The window closes only after a successful update; on an error it stays open.
                    this.Close();
                }
                catch (Exception ex)
                {
                    myMsgBoxWarning.ShowD(ex.Message);

                }
            }
            else
            {
                MessageBox.Show("Please enter leaves");
                txtLeaves.Focus();
            }
        }
    }
}
