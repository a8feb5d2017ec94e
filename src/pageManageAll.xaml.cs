/*
 * Each button on this page opens one management screen inside frame1, but only after checking the
 * current user's rights held in MainWindow.userRights. Most handlers follow the same pattern: a
 * user with "superadmin" or "admin" is always let through; anyone else needs the right string
 * named for that option. The users and power tools options accept only those two roles. A refused
 * user gets a warning box, and frame1 keeps whatever it was showing. The handlers share no state
 * except frame1 and the rights list.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for pageManageAll.xaml
    /// </summary>
    public partial class pageManageAll : Page
    {
        /// <summary>
        /// The buttons and frame1 are declared in the XAML, so InitializeComponent must run before
        /// any click handler can use them.
        /// </summary>
        public pageManageAll()
        {
            InitializeComponent();
        }
        private void BtnClassRooms_Click(object sender, RoutedEventArgs e)
        {

            // The two broad roles are tested first, so either one opens every option here. A user
            // holding only "Manage Class Rooms" passes this check but is refused by the other
            // buttons.
            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Manage Class Rooms"))
            {
                pageManageRooms nextPage = new pageManageRooms();
                // A new page is built on every click, so coming back to an option shows a fresh
                // instance, not the one displayed before.
                frame1.Content = nextPage;
            }
            else
                myMsgBoxWarning.ShowD("You are not authorised to use this option");
        }

        private void BtnBatches_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Manage Batches"))
            {
                pageManageBatches nextPage = new pageManageBatches();
                frame1.Content = nextPage;
            }
            else
                myMsgBoxWarning.ShowD("You are not authorised to use this option");
        }

        private void BtnCourses_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Manage Courses"))
            {
                pageManageCoursesNew nextPage = new pageManageCoursesNew();
                frame1.Content = nextPage;
            }
            else
                myMsgBoxWarning.ShowD("You are not authorised to use this option");
        }

        private void BtnPrinting_Click(object sender, RoutedEventArgs e)
        {
            // The "Manage Printing" right opens pageConfigure, so changing that page's purpose
            // also changes what this right grants.
            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Manage Printing"))
            {
                pageConfigure nextPage = new pageConfigure();
                frame1.Content = nextPage;
            }
            else
                myMsgBoxWarning.ShowD("You are not authorised to use this option");
        }

        private void BtnSMS_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Manage SMS"))
            {
                pageSmsManager nextPage = new pageSmsManager();
                frame1.Content = nextPage;
            }
            else
                myMsgBoxWarning.ShowD("You are not authorised to use this option");
        }

        private void BtnDepartments_Click(object sender, RoutedEventArgs e)
        {
            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin") || MainWindow.userRights.Contains("Manage Departments"))
            {
                pageDepartments nextPage = new pageDepartments();
                frame1.Content = nextPage;
            }
            else
                myMsgBoxWarning.ShowD("You are not authorised to use this option");
        }

        private void BtnUsers_Click(object sender, RoutedEventArgs e)
        {
            // No named right opens the users screen, so only superadmin or admin can reach it.
            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin"))
            {
                pageManageUsers nextPage = new pageManageUsers();
                frame1.Content = nextPage;
            }
            else
                myMsgBoxWarning.ShowD("You are not authorised to use this option");
        }

        private void BtnPowerTools_Click(object sender, RoutedEventArgs e)
        {
            // Like the users option, power tools has no named right and is limited to the two
            // broad roles.
            if (MainWindow.userRights.Contains("superadmin") || MainWindow.userRights.Contains("admin"))
            {
                pagePowerTools nextPage = new pagePowerTools();
                frame1.Content = nextPage;
            }
            else
                myMsgBoxWarning.ShowD("You are not authorised to use this option");
        }
    }
}
