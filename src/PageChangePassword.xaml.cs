/*
 * Lets the signed-in user change their password. Loading the page styles the button from Theme and
 * clears the three boxes. Update checks the old password against the cached hash in
 * MainWindow.userPass, then checks that the new password and its confirmation are filled in and
 * match. It then stores the hash of the new password in smsusers for MainWindow.userID and
 * refreshes the cached hash. Leaving the new-password box trims it and rejects entries under six
 * characters.
 */
using System;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;

namespace smartSMS
{
    public partial class pageChangePassword : Page
    {
        public pageChangePassword()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            btnUpdate.Background = (System.Windows.Media.Brush)Theme.AccentColor;
            btnUpdate.Foreground = (System.Windows.Media.Brush)Theme.fontLightWhiteColor;

            passOld.Password = "";
            passNew.Password = "";
            passConfirm.Password = "";

            passOld.Focus();
        }

        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            // The typed old password is hashed with the stored hash as the second argument, and
            // the result must equal that stored hash. On a mismatch none of the other checks run.
            if (MainWindow.hashPassword(passOld.Password, MainWindow.userPass) == MainWindow.userPass)
            {
                if (passNew.Password == "" || passConfirm.Password == "")
                {
                    MessageBox.Show("Enter new Password and confirm it");
                }
                else
                {
                    // Only the confirmation is trimmed here, because passNew_LostFocus has already
                    // trimmed the new password.
                    if (passNew.Password == passConfirm.Password.Trim())
                    {
                        try
                        {
                            // The shared remote connection is opened only when it is closed, and
                            // it is left open afterwards.
                            if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                            {
                                garvozaConnection.garvozaConnecRemote.Open();
                            }

                            string newPass = MainWindow.hashPassword(passNew.Password);
                            SqlParameter p1 = new SqlParameter("newPass", newPass);
                            SqlParameter p2 = new SqlParameter("uid", (object)MainWindow.userID);

                            SqlCommand cmdUpdate = new SqlCommand("update smsusers set uPass=@newPass where uid=@uid", garvozaConnection.garvozaConnecRemote);
                            cmdUpdate.Parameters.Add(p1);
                            cmdUpdate.Parameters.Add(p2);
                            cmdUpdate.ExecuteNonQuery();
                            // The cached hash is replaced only after ExecuteNonQuery returns. If
                            // the update throws, the catch shows the error and the old hash stays
                            // in place for the next check.
                            MainWindow.userPass = newPass;

                            MessageBox.Show("password successfully changed");

                            passOld.Password = "";
                            passNew.Password = "";
                            passConfirm.Password = "";

                            passOld.Focus();
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }
                    else
                    {
                        MessageBox.Show("New Password Confirmation Failed");
                    }
                }
            }
            else
                MessageBox.Show("Incorrect Old Password");
        }

        private void passNew_LostFocus(object sender, RoutedEventArgs e)
        {
            if (passNew.Password != "")
            {
                passNew.Password = passNew.Password.Trim();
                // For example, "  abc1 " trims to "abc1", which has length 4. It is cleared and
                // focus goes back to the box.
                if (passNew.Password.Length < 6)
                {
                    myMsgBoxWarning.ShowD("Minimum 6 characters are required");
                    passNew.Password = "";
                    passNew.Focus();
                }
            }
        }
    }
}
