/*
 * Shows an about window whose heading carries the running version number from
 * garvozaConnection.myVer and whose text box holds fixed release notes for versions 19 through 22.
 */
using System.Windows;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for aboutWindow.xaml
    /// </summary>
    public partial class aboutWindow : Window
    {
        public aboutWindow()
        {
            // InitializeComponent builds the controls from the XAML, so lblWhatsNew and
            // txtBoxWhatsNew exist only after it has run.
            InitializeComponent();
        }

        /// <summary>
        /// The label and the notes are filled on Loaded, so the version shown comes from
        /// garvozaConnection.myVer when the window opens.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            lblWhatsNew.Content = "What's New (Version " + garvozaConnection.myVer + ")";
            // The notes are a literal string, newest version first, with a blank line between
            // versions; they do not depend on myVer, so the heading and the notes can name
            // different latest versions.
            txtBoxWhatsNew.Text = "Version 22\n1. Error in Reprint Fee Receipt is rectified.\n2. Course fee,duration access error is rectified.\n\nVersion 21\n1. Error in update student option is rectified.\n2. Webcam is attached with New Admission option.\n\nVersion 20\n1. Direct fee is seperated from student fee for optimisation of data.\n2. Departments are introduced. NOw particular user can only see data of only his departments.\n3. Class room can be created to make batches. It helps to allocate batch to a studentf with proper seat utilisation\n4. Coureses are refined. Exam fee, duration and duration type is used.\n\nVersion 19\n1. About window is introduced. It will also give info about your subscription.\n2. Accurate time will be stored while submitting the fee.\n3. Re-print of fee receipt can be taken.\n4. If last 'digital receipt type fee' is deleted then 'digital fee counter' will be decremented by 1.\n4. In View Enquries Course filter bug is removed. Now while selecting 'BA' it will not display 'BASIC'";
        }
    }
}
