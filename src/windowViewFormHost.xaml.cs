/*
 * Hosts a pageViewStuForm for one student id inside the window's frame; the page is built on
 * Loaded, after the constructor has stored the id.
 */
using System.Windows;
using System.Windows.Controls;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for windowViewFormHost.xaml
    /// </summary>
    public partial class windowViewFormHost : Window
    {
        int sid = -1;
        public windowViewFormHost(int id)
        {
            InitializeComponent();
            sid = id;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            pageViewStuForm pageForm = new pageViewStuForm(sid);
            frameViewForm.Content = pageForm;
        }
    }
}
