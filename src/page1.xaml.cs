using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;


namespace smartSMS
{
    /// <summary>
    /// Interaction logic for Page1.xaml
    /// </summary>
    public partial class Page1 : Page
    {
        /// <summary>
        /// Builds the ribbon and data grid declared in the XAML.
        /// </summary>
        public Page1()
        {
            InitializeComponent();
        }
    }
}
