/*
 * Drives the application's main window. At load it themes the controls and shows the login panel,
 * then checks the remote SQL Server connection, the program version and the local date against the
 * server before anyone signs in. A login looks up the upper-cased user name in smsusers and
 * compares a salted PBKDF2 hash, then copies the row into public static fields that hold the
 * session. After that the user's picture is loaded and the home grid is shown with a dashboard
 * page in frame1. Menu labels build a new page into frame1 or open a modal window, most after a
 * substring test on the rights string, and hideAllGrids, called before most navigations, keeps the
 * two user picture boxes in step. Signing out clears the static session fields and returns to the
 * login panel.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using AForge;
using System.IO;
using System.Windows.Media.Animation;
using System.Timers;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Input;
using System.Data.SqlClient;
using System.Data;
using System.Printing;
using System.Windows.Xps;

using System.Windows.Xps.Packaging;
using System.Windows.Xps.Serialization;
using System.Windows.Media.Effects;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>

    public partial class MainWindow : Window
    {
        BitmapImage userImage = new BitmapImage();
        /// <summary>
        /// Set only after an uploaded picture is stored in the database. hideAllGrids reads it to
        /// choose which picture box is copied into the other, so while it is false an unsaved
        /// preview in picBoxUserSmall is undone.
        /// </summary>
        bool isUserPicUpdated = false;
        SolidColorBrush MenuHoverColor = Theme.AccentColor;
        SolidColorBrush MenuOriginalColor = Theme.MenuOriginalColor;

        /// <summary>
        /// Session state for the signed-in user, public and static so it can be read as
        /// MainWindow.userLocation and so on. userValidate fills these fields from one smsusers row
        /// and openLogout resets them.
        /// </summary>
        public static string userLocation = "UnknownLocation";
        public static string userName = "UnknownUser";
        /// <summary>
        /// After login this holds the stored "salt:hash" string from column 2, not the typed
        /// password.
        /// </summary>
        public static string userPass = "";
        /// <summary>
        /// Rights are tested with string.Contains, so a rights string holding "superadmin" also
        /// passes every "admin" test, and a right name matches anywhere inside the string.
        /// </summary>
        public static string userRights = "";
        public static string userID = "";
        public static string[] userDepartArray;
        /// <summary>
        /// Raw department text from column 9. userValidate splits it on '$' into userDepartArray
        /// and stores the array length in userDepartHowMany.
        /// </summary>
        public static string userDepartments = "";
        public static int userDepartHowMany = 0;
        /// <summary>
        /// Server time from GETDATE() shifted by 5 h 30 min in startup. It stays at
        /// DateTime.MinValue if that query fails.
        /// </summary>
        public static DateTime ServerDateTime;
        /// <summary>
        /// Bytes written to the uimage column of the current user's row when lblUpdateUserPic is
        /// clicked.
        /// </summary>
        public static byte[] UserImageData;

        /// <summary>
        /// The stored form of a password: "salt:hash" in Base64, the hash being PBKDF2 (SHA-256,
        /// 10000 rounds, 32 bytes). Given a stored value, it reuses that value's salt, so that
        /// the two compare equal when the password is right; otherwise it takes a new salt.
        /// </summary>
        public static string hashPassword(string password, string stored = null)
        {
            byte[] salt = new byte[16];
            // Base64 never contains ':', so the part before the first colon is the whole encoded
            // salt. A null stored value, or one with no colon, gets 16 fresh random bytes instead,
            // and the result then cannot match it.
            if (stored != null && stored.Contains(":"))
                salt = Convert.FromBase64String(stored.Split(':')[0]);
            else
                using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider()) rng.GetBytes(salt);
            // With the salt taken from a stored "S:H", this returns S re-encoded, a colon and the
            // new 32-byte hash. The whole string therefore equals the stored one exactly when the
            // derived hash equals H, and userValidate relies on that plain string comparison.
            using (var kdf = new System.Security.Cryptography.Rfc2898DeriveBytes(password, salt, 10000, System.Security.Cryptography.HashAlgorithmName.SHA256))
                return Convert.ToBase64String(salt) + ":" + Convert.ToBase64String(kdf.GetBytes(32));
        }

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Slides the window up from just below the primary screen to the vertical centre over 300
        /// ms by animating Window.Top. With a 1080-pixel screen and a 600-pixel window, Top runs
        /// from 1080 to 540 - 300 = 240.
        /// </summary>
        void animateSelf()
        {
            try
            {
                DoubleAnimation da = new DoubleAnimation();
                da.To = SystemParameters.PrimaryScreenHeight / 2 - this.Height / 2;
                da.From = SystemParameters.PrimaryScreenHeight;
                da.AutoReverse = false;
                da.Duration = new Duration(TimeSpan.FromMilliseconds(300));

                Storyboard sb = new Storyboard();
                Storyboard.SetTarget(da, this);
                Storyboard.SetTargetProperty(da, new PropertyPath(Window.TopProperty));
                sb.Children.Add(da);
                sb.Begin(this);
            }
            catch (Exception er)
            {
                MessageBox.Show(er.Message);
            }
        }

        /// <summary>
        /// Runs once from Window_Loaded, before login. Any failure in its outer block, such as no
        /// connection or no dcVersion row, shows a message and closes the window.
        /// </summary>
        void startup() //all grid visibility false except login, set background
        {
            this.Background = Theme.mainWindowBG;

            // Hiding the grids first leaves only the login panel, shown below, visible.
            hideAllGrids();

            rectLoginBGSemiTrans.Fill = Theme.AccentColor;
            rectLoginButton.Fill = Theme.AccentColor;
            rectSettingOptions.Fill = Theme.AccentColor;
            rectSettingOptions_Arrow.Fill = Theme.AccentColor;
            rectUpperBar.Fill = Theme.AccentColor;
            lblSMART.Foreground = Theme.AccentColor;
            logoBGRect.Fill = Theme.menuBGColor;
            menuBG.Fill = Theme.menuBGColor;

            HomeGrid.Visibility = Visibility.Hidden;
            try
            {
                gridLogin.Visibility = Visibility.Visible;
                txtUserNameGridLogin.Focus();

                // The remote connection is shared and kept open across calls, so each user of it
                // opens it only when it is closed.
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();

                SqlCommand cmdVersion = new SqlCommand("select * from dcVersion where softName='smartsms'", garvozaConnection.garvozaConnecRemote);
                SqlDataReader dr = cmdVersion.ExecuteReader();
                // If no row matches, GetValue below throws and the outer catch closes the window.
                dr.Read();
                int verLatest = 1000;
                int verForcedUpdate = 900;

                // Columns 2 and 3 of the dcVersion row are taken as the latest and the
                // forced-update version numbers, replacing the defaults above.
                verLatest = Convert.ToInt32(dr.GetValue(2).ToString());
                verForcedUpdate = Convert.ToInt32(dr.GetValue(3).ToString());
                dr.Close();

                // When both numbers exceed this build's myVer, an update is required and the
                // window closes; when only the latest does, a notice is shown. With myVer 950,
                // latest 1000 and forced 900, only the notice appears; with forced 960, the window
                // closes.
                if (verLatest > garvozaConnection.myVer && verForcedUpdate > garvozaConnection.myVer)
                {
                    myMsgBoxWarning.ShowD("Download updated version from www.software-updates.example");
                    this.Close();
                }
                else if (verLatest > garvozaConnection.myVer && verForcedUpdate <= garvozaConnection.myVer)
                {
                    myMsgBoxWarning.ShowD("A new version is available on www.software-updates.example");
                }

                try
                {

                    // Server time is fetched through the same connection. A failure here is
                    // reported but does not end the outer block.
                    SqlCommand cmd = new SqlCommand("SELECT GETDATE() ", garvozaConnection.garvozaConnecRemote);
                    SqlDataReader dr1 = cmd.ExecuteReader();
                    dr1.Read();
                    DateTime dt = Convert.ToDateTime(dr1.GetValue(0).ToString());
                    dr1.Close();
                    // The server's GETDATE value is moved forward 5 hours 30 minutes before being
                    // kept, so a server time of 20:00 becomes 01:30 on the next day.
                    dt = dt.AddHours(5);
                    dt = dt.AddMinutes(30);

                    
                    ServerDateTime = dt;
                }
                catch (Exception er)
                {
                    MessageBox.Show(er.Message);
                }

                // Only year, month and day are compared, so any clock difference within the same
                // calendar day passes. If the time query failed, ServerDateTime is still
                // DateTime.MinValue, year 1, and this check closes the window.
                if (DateTime.Now.Date.Year != ServerDateTime.Date.Year || DateTime.Now.Date.Month != ServerDateTime.Date.Month || DateTime.Now.Date.Day != ServerDateTime.Date.Day )
                {
                    myMsgBoxWarning.ShowD("Your Computer's Date Time setting is incorrect. Correct it. Press OK to close the software!!!");
                    this.Close();
                }
            }

            catch (Exception)
            {
                // Reached for connection failures and for any exception from the version query.
                // The window closes instead of leaving a login panel with no server behind it.
                myMsgBoxWarning.ShowD("Something is Wrong. Closing!!!");
                this.Close();
            }
                        


        }



        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            loginFunction();
        }

        /// <summary>
        /// Checks the typed credentials against smsusers and, on success, fills the static session
        /// fields. It shows a message and returns false when the connection cannot be opened, the
        /// user is not found, the hash differs, or any query step throws.
        /// </summary>
        private bool userValidate()
        {
            SqlDataReader reader = null;
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                {
                    try
                    {
                        garvozaConnection.garvozaConnecRemote.Open();
                    }
                    catch (Exception)
                    {
                        myMsgBoxWarning.ShowD("Internet Connection Error");
                        return false;
                    }
                }
                // The name is upper-cased before the parameterised lookup and again in the
                // comparison below, so the stored uname value must be upper case to match.
                SqlParameter userNameParam = new SqlParameter("unameParam", txtUserNameGridLogin.Text.ToUpper());
                SqlCommand sqlCmd = new SqlCommand("select * from smsusers where uname=@unameParam", garvozaConnection.garvozaConnecRemote);
                sqlCmd.Parameters.Add(userNameParam);
                reader = sqlCmd.ExecuteReader();

                // The stored value from column 2 is passed as the second argument so hashPassword
                // reuses its salt, and the two strings are equal only when the typed password
                // derives the same hash. Columns are read by position: 0 id, 1 name, 2 hash, 3
                // location, 4 rights, 9 departments.
                if (reader.Read() && reader.GetValue(1).ToString() == txtUserNameGridLogin.Text.ToUpper() && reader.GetValue(2).ToString() == hashPassword(txtPassLoginGrid.Password, reader.GetValue(2).ToString()))
                {
                    // Values are copied into the static fields only after both the name and the
                    // hash match.
                    userID = reader.GetValue(0).ToString();
                    userName = reader.GetValue(1).ToString();
                    userLocation = reader.GetValue(3).ToString();
                    userRights = reader.GetValue(4).ToString();
                    userPass = reader.GetValue(2).ToString();
                    userDepartments = reader.GetValue(9).ToString();

                    // The first '$'-separated field is skipped and the rest are kept. "$A$B"
                    // splits into "", "A", "B" and gives userDepartArray {"A","B"} with a count of
                    // 2; an empty string gives an empty array.
                    string[] arr = userDepartments.Split('$');
                    userDepartArray = new string[arr.Length - 1];
                    for(int i=0;i< arr.Length - 1;i++)
                    {
                        userDepartArray[i] = arr[i+1];
                    }
                    userDepartHowMany = userDepartArray.Length;
                    // The login fields are cleared only on success. On failure only the password
                    // is cleared and focused, so the name can be retried.
                    txtUserNameGridLogin.Text = "";
                    txtPassLoginGrid.Password = "";

                    reader.Close();
                    return true;
                }
                else
                {
                    txtPassLoginGrid.Focus();
                    // The same message covers an unknown name and a wrong password.
                    myMsgBoxWarning.ShowD("Username or Password is incorrect");
                    txtPassLoginGrid.Password = "";
                    reader.Close();
                    return false;
                }

            }
            catch (Exception)
            {
                // reader stays null when the command failed before executing, so it is closed only
                // if it was opened.
                if (reader != null)
                    reader.Close();
                txtPassLoginGrid.Focus();
                myMsgBoxWarning.ShowD("Internet Error");
                return false;
            }

        }

        /// <summary>
        /// Hides the login and settings panels and reconciles the two user picture boxes. After a
        /// saved upload, the small preview is promoted to the main picture; otherwise the small box
        /// is reset to the main picture, discarding any unsaved preview.
        /// </summary>
        private void hideAllGrids()
        {
            gridLogin.Visibility = Visibility.Hidden;
            settingGrid.Visibility = Visibility.Hidden;
            if (isUserPicUpdated)
            {
                picBoxUser.Source = picBoxUserSmall.Source;
            }
            else
                picBoxUserSmall.Source = picBoxUser.Source;
        }

        private void rectLogin_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            loginFunction();
        }

        /// <summary>
        /// Shared by the login button, the login rectangle and a label. The home screen is shown
        /// only when userValidate returns true.
        /// </summary>
        private void loginFunction()
        {
            // An empty name or password never reaches the database.
            if (txtUserNameGridLogin.Text != "" && txtPassLoginGrid.Password != "")
            {
                if (userValidate())
                {
                    SqlDataReader reader = null;
                    try
                    {
                        if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                            garvozaConnection.garvozaConnecRemote.Open();

                        // userID was set by userValidate just above, so the picture is fetched for
                        // the user who has just signed in.
                        SqlParameter uidParam = new SqlParameter("uidParam", userID);
                        SqlCommand cmd = new SqlCommand("select uimage from smsusers where uid=@uidParam", garvozaConnection.garvozaConnecRemote);
                        cmd.Parameters.Add(uidParam);
                        reader = cmd.ExecuteReader();
                        reader.Read();

                        byte[] image;
                        // A NULL uimage comes back as DBNull, the cast throws, and the catch below
                        // shows the default picture instead.
                        image = (byte[])reader.GetValue(0);
                        reader.Close();
                        BitmapImage img = new BitmapImage();

                        using (MemoryStream mem = new MemoryStream(image))
                        {
                            mem.Position = 0;
                            img.BeginInit();
                            img.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                            // OnLoad makes EndInit read the whole stream, so the image stays
                            // usable after the using block disposes the MemoryStream. Freeze then
                            // makes the bitmap read-only and usable across threads.
                            img.CacheOption = BitmapCacheOption.OnLoad;
                            img.UriSource = null;
                            img.StreamSource = mem;
                            img.EndInit();
                            img.Freeze();
                        }
                        // The same frozen bitmap is shared by both picture boxes.
                        picBoxUser.Source = img;
                        picBoxUserSmall.Source = img;
                        picBoxUser.Visibility = Visibility.Visible;
                        picBoxUserSmall.Visibility = Visibility.Visible;
                    }
                    catch (Exception)
                    {
                        // reader is null if the command failed before executing, so it is closed
                        // only when it exists.
                        if (reader != null)
                            reader.Close();
                        picBoxUser.Visibility = Visibility.Visible;
                        picBoxUserSmall.Visibility = Visibility.Visible;
                        // Any failure while reading or decoding the picture falls back to this
                        // relative default image in both boxes.
                        picBoxUser.Source = new BitmapImage(new Uri(@"\images\studentPicBG.jpg", UriKind.Relative));
                        picBoxUserSmall.Source = new BitmapImage(new Uri(@"\images\studentPicBG.jpg", UriKind.Relative));

                    }

                    // Everything from here on runs after a successful login, whether or not the
                    // picture loaded.
                    hideAllGrids();
                    HomeGrid.Visibility = Visibility.Visible;
                    lblWelcomeGreeting.Content = userName;
                    lblLocation.Content = "(" + MainWindow.userLocation + ")";
                    WindowState = WindowState.Maximized;
                    pageDashboard pg = new pageDashboard();
                    frame1.Content = pg;
                    // Called last, after userValidate has filled the static session fields.
                    validationMasterClass.getCentreInfo();

                }
            }
            else
            {
                myMsgBoxWarning.ShowD("Something is missing");
            }
        }

        private void Label_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            loginFunction();
        }

        /// <summary>
        /// Reverses a login: the home grid and frame are cleared, the login panel returns, the
        /// static session fields are reset, and both picture boxes go back to the default image and
        /// are hidden.
        /// </summary>
        private void openLogout()
        {
            HomeGrid.Visibility = Visibility.Hidden;
            frame1.Content = null;
            gridLogin.Visibility = Visibility.Visible;
            txtUserNameGridLogin.Focus();
            userLocation = "";
            userName = "";
            userID = "-12";
            userRights = "";
            userPass = "";
            userDepartArray = new string[1];
            userDepartments = "";
            userDepartHowMany = 0;
            picBoxUser.Visibility = Visibility.Hidden;
            picBoxUserSmall.Visibility = Visibility.Hidden;
            WindowState = WindowState.Normal;
            picBoxUser.Source = new BitmapImage(new Uri(@"\images\studentPicBG.jpg", UriKind.Relative));
            picBoxUserSmall.Source = new BitmapImage(new Uri(@"\images\studentPicBG.jpg", UriKind.Relative));
            txtSearch.Text = "";
        }

        /// <summary>
        /// Toggles the settings panel. Closing goes through hideAllGrids so the pictures are
        /// reconciled. Opening hides the update label and resets the small preview to the current
        /// picture, so an earlier unsaved choice is not offered again.
        /// </summary>
        private void settingPngImage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (settingGrid.Visibility == Visibility.Visible)
            {
                hideAllGrids();
            }
            else
            {
                settingGrid.Visibility = Visibility.Visible;
                lblUpdateUserPic.Visibility = Visibility.Hidden;
                picBoxUserSmall.Source = picBoxUser.Source;
            }
        }

        private void lblSignOut_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            openLogout();
        }

        /// <summary>
        /// The sign-out and change-password labels swap the same two light colours on hover, in
        /// opposite directions.
        /// </summary>
        private void lblSignOut_MouseEnter(object sender, MouseEventArgs e)
        {
            lblSignOut.Foreground = Theme.fontLightWhiteColor;
        }

        private void lblSignOut_MouseLeave(object sender, MouseEventArgs e)
        {
            lblSignOut.Foreground = Theme.fontLightBlackColor;
        }

        private void lblChangePassword_MouseEnter(object sender, MouseEventArgs e)
        {
            lblChangePassword.Foreground = Theme.fontLightBlackColor;
        }

        private void lblChangePassword_MouseLeave(object sender, MouseEventArgs e)
        {
            lblChangePassword.Foreground = Theme.fontLightWhiteColor;
        }

        /// <summary>
        /// Opens the change-password page in frame1 without a rights check.
        /// </summary>
        private void lblChangePassword_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            hideAllGrids();
            pageChangePassword pg = new pageChangePassword();
            frame1.Content = pg;
        }

        private void picBoxChangeUserPic_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hover swaps between two relative image resources for the add-picture icon.
            picBoxChangeUserPic.Source = new BitmapImage(new Uri(@"\images\plusSmallHover.png", UriKind.Relative));
        }

        private void picBoxChangeUserPic_MouseLeave(object sender, MouseEventArgs e)
        {
            picBoxChangeUserPic.Source = new BitmapImage(new Uri(@"\images\plusSmall.png", UriKind.Relative));
        }

        /// <summary>
        /// Lets the user pick an image file and previews it in picBoxUserSmall, then opens
        /// changeUserPicForm modally with the chosen path and shows the label that saves
        /// UserImageData. If the dialog is cancelled, FileName is empty, the FileStream constructor
        /// throws, and the empty catch leaves everything unchanged.
        /// </summary>
        private void picBoxChangeUserPic_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {

            try
            {
                System.Windows.Forms.OpenFileDialog op = new System.Windows.Forms.OpenFileDialog();
                op.Filter = "JPEG Files|*.jpg|PNG Files|*.png|BMP Files|*.bmp|All Fiels|*.*";
                op.ShowDialog();

                MemoryStream ms = new MemoryStream();
                FileStream fs = new FileStream(op.FileName, FileMode.Open, FileAccess.Read);
                // SetLength sizes the stream's buffer to the file length, so one Read can fill
                // GetBuffer directly.
                ms.SetLength(fs.Length);
                fs.Read(ms.GetBuffer(), 0, (int)fs.Length);
                ms.Flush();
                fs.Close();

                System.Windows.Controls.Image imaga = new System.Windows.Controls.Image();
                BitmapImage img = new BitmapImage();
                img.BeginInit();
                // Filling the buffer directly leaves the stream's position at 0, so the bitmap
                // decodes from the first byte.
                img.StreamSource = ms;
                img.EndInit();
                picBoxUserSmall.Source = img;

                // The chosen path is handed to changeUserPicForm, which runs modally, so the
                // update label below appears only after it closes.
                changeUserPicForm f = new changeUserPicForm(op.FileName);
                f.ShowDialog();

                // The save label becomes visible only when no exception occurred.
                // settingPngImage_MouseLeftButtonUp hides it again when the settings panel is
                // reopened.
                lblUpdateUserPic.Visibility = Visibility.Visible;
                
            }
            catch (Exception)
            {
            }


        }

        /// <summary>
        /// Writes UserImageData into the current user's uimage column. On success isUserPicUpdated
        /// is set, so the final hideAllGrids call keeps the preview as the main picture; on failure
        /// the flag keeps its earlier value, and the same call acts on that.
        /// </summary>
        private void lblUpdateUserPic_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {

                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();

                // UserImageData is sent as it stands at the moment of the click.
                SqlParameter img = new SqlParameter("imgPara", UserImageData);
                SqlParameter uidParam = new SqlParameter("uidParam", userID);
                SqlCommand cmd = new SqlCommand("update smsusers set uimage=@imgPara where uid=@uidParam", garvozaConnection.garvozaConnecRemote);
                cmd.Parameters.Add(img);
                cmd.Parameters.Add(uidParam);
                cmd.ExecuteNonQuery();

                MessageBox.Show("Successfully Updated the user Pic");
                isUserPicUpdated = true;
            }
            catch (Exception er)
            {
                myMsgBoxWarning.ShowD(er.Message);
            }
            hideAllGrids();
        }

        /// <summary>
        /// Closes the settings panel directly instead of through hideAllGrids, so the picture boxes
        /// are not reconciled here.
        /// </summary>
        private void rectUpperBar_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (settingGrid.Visibility == Visibility.Visible)
                settingGrid.Visibility = Visibility.Hidden;
        }

        private void lblUpdateUserPic_MouseEnter(object sender, MouseEventArgs e)
        {
            lblUpdateUserPic.Foreground = Theme.fontLightBlackColor;
        }

        private void lblUpdateUserPic_MouseLeave(object sender, MouseEventArgs e)
        {
            lblUpdateUserPic.Foreground = Theme.fontLightWhiteColor;
        }

        /// <summary>
        /// The menu handlers below share one pattern: a substring test on userRights for
        /// "superadmin", "admin" or a named right, then hideAllGrids and a new page in frame1, or a
        /// warning when the test fails. Each click builds a fresh page object.
        /// </summary>
        private void lblBtnNewAdd_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (userRights.Contains("superadmin") || userRights.Contains("admin") || userRights.Contains("New Admission"))
            {
                hideAllGrids();
                PageNewAdd newAddPage = new PageNewAdd();
                frame1.Content = newAddPage;
            }
            else
            {
                myMsgBoxWarning.ShowD("You are not authorised to use this option");
            }

        }
        private void lblBtnViewStudents_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (userRights.Contains("superadmin") || userRights.Contains("admin") || userRights.Contains("View Students"))
            {
                hideAllGrids();
                pageViewStudents viewStudentsPage = new pageViewStudents();
                frame1.Content = viewStudentsPage;
            }
            else
            {
                myMsgBoxWarning.ShowD("You are not authorised to use this option");
            }
        }


        private void lblBtnViewFee_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (userRights.Contains("superadmin") || userRights.Contains("admin") || userRights.Contains("View Fee"))
            {
                hideAllGrids();
                pageViewFees viewFeePage = new pageViewFees();
                frame1.Content = viewFeePage;
            }
            else
            {
                myMsgBoxWarning.ShowD("You are not authorised to use this option");
            }
        }

        private void lblBtnPendingFee_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (userRights.Contains("superadmin") || userRights.Contains("admin") || userRights.Contains("View Pending Fee"))
            {
                hideAllGrids();
                pagePendingFee pendingFeePage = new pagePendingFee();
                frame1.Content = pendingFeePage;
            }
            else
            {
                myMsgBoxWarning.ShowD("You are not authorised to use this option");
            }
        }

        private void lblBtnDirectFee_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (userRights.Contains("superadmin") || userRights.Contains("admin") || userRights.Contains("Submit Direct Fee"))
            {
                hideAllGrids();
                pageDirectFee directFeePage = new pageDirectFee();
                frame1.Content = directFeePage;
            }
            else
            {
                myMsgBoxWarning.ShowD("You are not authorised to use this option");
            }
        }

        private void lblBtnCourses_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (userRights.Contains("superadmin") || userRights.Contains("admin") || userRights.Contains("Manage Courses"))
            {
                hideAllGrids();
                pageManageCourses pg = new pageManageCourses();
                frame1.Content = pg;
                // Only this handler also sets frame1 visible.
                frame1.Visibility = Visibility.Visible;
            }
            else
            {
                myMsgBoxWarning.ShowD("You are not authorised to use this option");
            }
        }

        private void lblBtnExpenses_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (userRights.Contains("superadmin") || userRights.Contains("admin") || userRights.Contains("Expenses"))
            {
                hideAllGrids();
                pageExpenses pg = new pageExpenses();
                frame1.Content = pg;
            }
            else
            {
                myMsgBoxWarning.ShowD("You are not authorised to use this option");
            }

        }

        private void lblBtnViewFollowups_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (userRights.Contains("superadmin") || userRights.Contains("admin") || userRights.Contains("View FollowUps"))
            {
                hideAllGrids();
                pageViewFollowUps pg = new pageViewFollowUps();
                frame1.Content = pg;
            }
            else
            {
                myMsgBoxWarning.ShowD("You are not authorised to use this option");
            }

        }

        /// <summary>
        /// The users page accepts only a rights string containing "admin", which includes
        /// "superadmin".
        /// </summary>
        private void lblBtnUsers_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (userRights.Contains("superadmin") || userRights.Contains("admin"))
            {
                hideAllGrids();
                pageManageUsers pg = new pageManageUsers();
                frame1.Content = pg;
            }
            else
            {
                myMsgBoxWarning.ShowD("You are not authorised to use this option");
            }
        }

        /// <summary>
        /// The certificate window needs admin rights and one of three exact location codes. It
        /// opens modally, so the main window waits until it closes.
        /// </summary>
        private void lblBtnCertificate_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // Location must match exactly, including case, since == compares strings ordinally.
            if ((userRights.Contains("admin") || userRights.Contains("superadmin"))  && (userLocation == "APS" || userLocation == "NPB" || userLocation == "DEMO"))
            {
                hideAllGrids();
                certificatePrint1Window printCert = new certificatePrint1Window();

                printCert.ShowDialog();
            }
            else
            {
                myMsgBoxWarning.ShowD("You don't have this right");
            }
        }

        /// <summary>
        /// Uses the same admin-and-location test as the certificate handler, but opens
        /// certificateManagementWindow.
        /// </summary>
        private void lblBtnAnalysis_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if ((userRights.Contains("admin") || userRights.Contains("superadmin"))  && ( userLocation == "APS" || userLocation =="NPB" || userLocation=="DEMO"))
            {
                hideAllGrids();
                certificateManagementWindow cmw = new certificateManagementWindow();
                cmw.ShowDialog();

            }
            else
            {
                myMsgBoxWarning.ShowD("You don't have this right");
            }
        }

        /// <summary>
        /// The dashboard opens with no rights check, as it does after login.
        /// </summary>
        private void lblBtnDashboard_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            hideAllGrids();
            pageDashboard pg = new pageDashboard();
            frame1.Content = pg;
        }

        /// <summary>
        /// The hover handlers below give each menu label the accent colour while the pointer is
        /// over it and restore the menu background colour when it leaves.
        /// </summary>
        private void lblBtnDashboard_MouseEnter(object sender, MouseEventArgs e)
        {
            lblBtnDashboard.Background = Theme.AccentColor;
        }
        private void lblBtnDashboard_MouseLeave(object sender, MouseEventArgs e)
        {
            lblBtnDashboard.Background = Theme.menuBGColor;
        }
        private void lblBtnViewEnqries_MouseEnter(object sender, MouseEventArgs e)
        {
            lblBtnViewEnqries.Background = Theme.AccentColor;
        }

        private void lblBtnViewEnqries_MouseLeave(object sender, MouseEventArgs e)
        {

            lblBtnViewEnqries.Background = Theme.menuBGColor;
        }

        private void lblBtnNewAdd_MouseEnter(object sender, MouseEventArgs e)
        {
            lblBtnNewAdd.Background = Theme.AccentColor;
        }

        private void lblBtnNewAdd_MouseLeave(object sender, MouseEventArgs e)
        {
            lblBtnNewAdd.Background = Theme.menuBGColor;
        }

        private void lblBtnViewStudents_MouseEnter(object sender, MouseEventArgs e)
        {
            lblBtnViewStudents.Background = Theme.AccentColor;
        }

        private void lblBtnViewStudents_MouseLeave(object sender, MouseEventArgs e)
        {
            lblBtnViewStudents.Background = Theme.menuBGColor;
        }

        private void lblBtnViewFee_MouseEnter(object sender, MouseEventArgs e)
        {
            lblBtnViewFee.Background = Theme.AccentColor;
        }

        private void lblBtnViewFee_MouseLeave(object sender, MouseEventArgs e)
        {
            lblBtnViewFee.Background = Theme.menuBGColor;
        }

        private void lblBtnNewEnq_MouseEnter(object sender, MouseEventArgs e)
        {
            lblBtnNewEnq.Background = Theme.AccentColor;
        }

        private void lblBtnNewEnq_MouseLeave(object sender, MouseEventArgs e)
        {
            lblBtnNewEnq.Background = Theme.menuBGColor;
        }

        private void lblBtnPendingFee_MouseEnter(object sender, MouseEventArgs e)
        {
            lblBtnPendingFee.Background = Theme.AccentColor;
        }

        private void lblBtnPendingFee_MouseLeave(object sender, MouseEventArgs e)
        {
            lblBtnPendingFee.Background = Theme.menuBGColor;
        }

        private void lblBtnDirectFee_MouseEnter(object sender, MouseEventArgs e)
        {
            lblBtnDirectFee.Background = Theme.AccentColor;
        }

        private void lblBtnDirectFee_MouseLeave(object sender, MouseEventArgs e)
        {
            lblBtnDirectFee.Background = Theme.menuBGColor;
        }

        private void lblBtnCertificate_MouseEnter(object sender, MouseEventArgs e)
        {
            lblBtnCertificate.Background = Theme.AccentColor;
        }

        private void lblBtnCertificate_MouseLeave(object sender, MouseEventArgs e)
        {
            lblBtnCertificate.Background = Theme.menuBGColor;
        }

        /// <summary>
        /// A second pair of hover handlers for the same label, setting the same brushes as the pair
        /// above.
        /// </summary>
        private void lblBtnNewEnq_MouseEnter_1(object sender, MouseEventArgs e)
        {
            lblBtnNewEnq.Background = Theme.AccentColor;
        }

        private void lblBtnNewEnq_MouseLeave_1(object sender, MouseEventArgs e)
        {

            lblBtnNewEnq.Background = Theme.menuBGColor;
        }
        private void lblBtnViewEnqries_MouseEnter_1(object sender, MouseEventArgs e)
        {
            lblBtnViewEnqries.Background = Theme.AccentColor;
        }

        private void lblBtnViewEnqries_MouseLeave_1(object sender, MouseEventArgs e)
        {

            lblBtnViewEnqries.Background = Theme.menuBGColor;
        }



        private void lblBtnNewEnq_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (userRights.Contains("superadmin") || userRights.Contains("admin") || userRights.Contains("New Enq"))
            {
                hideAllGrids();
                pageNewEnq pg = new pageNewEnq();
                frame1.Content = pg;
            }
            else
            {
                myMsgBoxWarning.ShowD("You are not authorised to use this optoin");
            }
        }

        private void lblBtnViewEnqries_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (userRights.Contains("superadmin") || userRights.Contains("admin") || userRights.Contains("View Enq"))
            {
                hideAllGrids();
                pageViewEnqries pg = new pageViewEnqries();
                frame1.Content = pg;
            }
            else
            {
                myMsgBoxWarning.ShowD("You are not authorised to use this optoin");
            }
        }

        private void lblBtnViewFollowups_MouseEnter(object sender, MouseEventArgs e)
        {
            lblBtnViewFollowups.Background = Theme.AccentColor;
        }

        private void lblBtnViewFollowups_MouseLeave(object sender, MouseEventArgs e)
        {

            lblBtnViewFollowups.Background = Theme.menuBGColor;
        }

        private void lblBtnExpenses_MouseEnter(object sender, MouseEventArgs e)
        {
            lblBtnExpenses.Background = Theme.AccentColor;
        }

        private void lblBtnExpenses_MouseLeave(object sender, MouseEventArgs e)
        {

            lblBtnExpenses.Background = Theme.menuBGColor;
        }

        /// <summary>
        /// Placeholder action that only shows a message.
        /// </summary>
        private void lblBtnPerformance_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MessageBox.Show("Coming Soon");
        }

        private void lblBtnPayroll_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            MessageBox.Show("Coming Soon");
        }

        /// <summary>
        /// The SMS manager is limited to rights strings containing "admin".
        /// </summary>
        private void lblBtnSMSManager_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (userRights.Contains("superadmin") || userRights.Contains("admin"))
            {
                hideAllGrids();
                pageSmsManager pg = new pageSmsManager();
                frame1.Content = pg;
            }
            else
            {
                myMsgBoxWarning.ShowD("You are not authorised to use this optoin");
            }
        }

        /// <summary>
        /// Clears the "Search" placeholder text on focus, leaving any real query in place.
        /// </summary>
        private void txtSearch_GotFocus(object sender, RoutedEventArgs e)
        {
            if (txtSearch.Text == "Search")
                txtSearch.Text = "";
        }

        /// <summary>
        /// Clicking the search box clears the placeholder. Otherwise a non-empty query goes through
        /// the keyword filter before searching.
        /// </summary>
        private void searchBox_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (txtSearch.Text == "Search")
            {
                txtSearch.Focus();
                txtSearch.Text = "";
            }
            else if (txtSearch.Text != "")
            {
                // The query is upper-cased and tested for six SQL keywords as substrings, so
                // ordinary words that contain one are rejected too. "Selena" passes, but
                // "Selection" contains SELECT and is cleared.
                if (txtSearch.Text.ToUpper().Contains("INSERT") || txtSearch.Text.ToUpper().Contains("SELECT") || txtSearch.Text.ToUpper().Contains("DELETE") || txtSearch.Text.ToUpper().Contains("ALTER") || txtSearch.Text.ToUpper().Contains("DROP") || txtSearch.Text.ToUpper().Contains("CREATE"))
                {
                    myMsgBoxWarning.ShowD("Wrong Keywords");
                    txtSearch.Text = "";
                    txtSearch.Focus();
                }
                else
                    searchNow();
            }
        }

        private void txtSearch_KeyUp(object sender, KeyEventArgs e)
        {

            // Acts only on the Return key with non-empty text, applying the same keyword test as
            // the click handler.
            if (e.Key.ToString() == "Return" && txtSearch.Text != "")
            {
                if (txtSearch.Text.ToUpper().Contains("INSERT") || txtSearch.Text.ToUpper().Contains("SELECT") || txtSearch.Text.ToUpper().Contains("DELETE") || txtSearch.Text.ToUpper().Contains("ALTER") || txtSearch.Text.ToUpper().Contains("DROP") || txtSearch.Text.ToUpper().Contains("CREATE"))
                {
                    myMsgBoxWarning.ShowD("Wrong Keywords");
                    txtSearch.Text = "";
                    txtSearch.Focus();
                }
                else
                    searchNow();
            }
        }

        /// <summary>
        /// Searching does not call hideAllGrids, so an open settings panel stays open.
        /// </summary>
        private void searchNow()
        {
            // pageViewStudents receives the query text through its constructor, while the plain
            // menu handler uses the constructor without arguments.
            pageViewStudents pg = new pageViewStudents(txtSearch.Text);
            frame1.Content = pg;
        }

        /// <summary>
        /// startup runs here, after the XAML controls exist, since it sets their brushes and focus.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            startup();
        }

        private void lblBtnSMSlog_MouseEnter(object sender, MouseEventArgs e)
        {
            lblBtnSMSlog.Background = Theme.AccentColor;
        }

        private void lblBtnSMSlog_MouseLeave(object sender, MouseEventArgs e)
        {

            lblBtnSMSlog.Background = Theme.menuBGColor;
        }

        /// <summary>
        /// The SMS log page opens without a rights check.
        /// </summary>
        private void lblBtnSMSlog_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            hideAllGrids();
            PageSmsLog pg = new PageSmsLog();
            frame1.Content = pg;
        }

        private void lblConfigure_MouseEnter(object sender, MouseEventArgs e)
        {
        }


        /// <summary>
        /// The configuration page requires a rights string containing "admin".
        /// </summary>
        private void lblBtnConfigure_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (userRights.Contains("superadmin") || userRights.Contains("admin"))
            {
                hideAllGrids();
                pageConfigure pg = new pageConfigure();
                frame1.Content = pg;
            }
            else
            {
                myMsgBoxWarning.ShowD("You are not authorised to use this optoin");
            }
        }

        /// <summary>
        /// Opens the about window modally.
        /// </summary>
        private void SettingPngImage_Copy_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            aboutWindow ab = new aboutWindow();
            ab.ShowDialog();
        }

        /// <summary>
        /// The manage page opens without a rights check.
        /// </summary>
        private void LblBtnManage_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            hideAllGrids();
            pageManageAll pg = new pageManageAll();
            frame1.Content = pg;
        }

        private void LblBtnManage_MouseEnter(object sender, MouseEventArgs e)
        {
            lblBtnManage.Background = Theme.AccentColor;
        }

        private void LblBtnManage_MouseLeave(object sender, MouseEventArgs e)
        {
            lblBtnManage.Background = Theme.menuBGColor;
        }

        private void LblBtnApproveCertificate_MouseEnter(object sender, MouseEventArgs e)
        {
            lblBtnApproveCertificate.Background = Theme.AccentColor;
        }

        private void LblBtnApproveCertificate_MouseLeave(object sender, MouseEventArgs e)
        {
            lblBtnApproveCertificate.Background = Theme.menuBGColor;
        }

        /// <summary>
        /// Unlike lblBtnAnalysis, approval needs only admin rights, with no location test.
        /// </summary>
        private void LblBtnApproveCertificate_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (userRights.Contains("superadmin") || userRights.Contains("admin"))
            {
                hideAllGrids();
                certificateManagementWindow cmw = new certificateManagementWindow();
                cmw.ShowDialog();

            }
            else
            {
                myMsgBoxWarning.ShowD("You are not authorised to use this optoin");
            }
        }

        private void LblBtnViewDirectFee_MouseEnter(object sender, MouseEventArgs e)
        {
            lblBtnViewDirectFee.Background = Theme.AccentColor;
        }

        private void LblBtnViewDirectFee_MouseLeave(object sender, MouseEventArgs e)
        {
            lblBtnViewDirectFee.Background = Theme.menuBGColor;
        }

        /// <summary>
        /// Shares the "View Fee" right with lblBtnViewFee.
        /// </summary>
        private void LblBtnViewDirectFee_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (userRights.Contains("superadmin") || userRights.Contains("admin") || userRights.Contains("View Fee"))
            {
                hideAllGrids();
                pageViewDirectFee pg = new pageViewDirectFee();
                frame1.Content = pg;
            }
            else
            {
                myMsgBoxWarning.ShowD("You are not authorised to use this option");
            }
        }
    }
}
