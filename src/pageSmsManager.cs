/*
 * Loads the SMS settings of the current user's centre from the `centres` table on the remote SQL
 * Server connection when the page loads, and writes them back after the fields are unlocked and
 * validated. Both the read and the update select the row by MainWindow.userLocation and use the
 * shared garvozaConnection.garvozaConnecRemote, which is opened on demand and left open. A
 * separate button reads contact values from the first column of an Excel workbook into
 * contactArray, counts them in contCounter, and passes the filled part to a modal sendSMSList
 * dialog.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
////
using System.Data;
using System.Data.SqlClient;
////
using System.Data.OleDb;
using System.Windows.Controls.Primitives;
using System.Drawing.Imaging;













namespace smartSMS
{
    /// <summary>
    /// Interaction logic for pageSmsManager.xaml
    /// </summary>
    public partial class pageSmsManager : Page
    {
        /// <summary>
        /// Fixed buffer filled by the Excel import; only the first contCounter entries belong to
        /// the current import.
        /// </summary>
        string[] contactArray = new string[1000];
        /// <summary>
        /// Static, so every instance of this page shares it; it is reset to zero at the start of
        /// each import and sizes the array handed to sendSMSList.
        /// </summary>
        static int contCounter = 0;
        public pageSmsManager()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Only unlocks the four settings boxes; nothing on this page locks them again.
        /// </summary>
        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            
            txtSenderID.IsEnabled = true;
            txtCentreName.IsEnabled = true;
            txtCont1.IsEnabled = true;
            txtCont2.IsEnabled = true;
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            if (validate())
            {
                try
                {
                    // Opens the shared connection only when it is closed and leaves it open for
                    // later calls.
                    if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();
                    SqlCommand cmd = new SqlCommand("", garvozaConnection.garvozaConnecRemote);
                    SqlParameter sa = new SqlParameter("senderID", txtSenderID.Text);
                    SqlParameter sb = new SqlParameter("cenName", txtCentreName.Text);
                    SqlParameter sc = new SqlParameter("cont1", txtCont1.Text);
                    SqlParameter sd = new SqlParameter("cont2", txtCont2.Text);
                    // Concatenating with "" turns a null userLocation into an empty string.
                    SqlParameter se = new SqlParameter("loc", "" + MainWindow.userLocation);
                    // Every row whose cNameShort matches the location is updated. The affected row
                    // count is not checked, so a location with no row still shows the success
                    // message.
                    cmd.CommandText = "update centres set senderID=@senderID,centreNameforSms=@cenName," +
                        "centreCont1=@cont1,centreCont2=@cont2 where cNameShort=@loc";
                    cmd.Parameters.Add(sa);
                    cmd.Parameters.Add(sb);
                    cmd.Parameters.Add(sc);
                    cmd.Parameters.Add(sd);
                    cmd.Parameters.Add(se);
                    cmd.ExecuteNonQuery();
                    MessageBox.Show("Updated Successfully");
                }
                catch (Exception ex)
                {
                    myMsgBoxWarning.ShowD(ex.Message);
                }
            }
            else
                myMsgBoxWarning.ShowD("Some Important information is pending");
        }
        /// <summary>
        /// Sender ID, centre name and first contact are required, but the second contact may be
        /// empty. Only an exactly empty string fails, so spaces pass.
        /// </summary>
        private Boolean validate()
        {
            if (txtSenderID.Text == "")
                return false;
            else if (txtCentreName.Text == "")
                return false;
            else if (txtCont1.Text == "")
                return false;
            return true;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            getInfo();
        }

        private void getInfo()
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                SqlCommand cmd = new SqlCommand("", garvozaConnection.garvozaConnecRemote);
                cmd.CommandText = "select senderID,centreNameforSms,centreCont1,centreCont2,smsbalance from centres where cNameShort=@loc";
                cmd.Parameters.Add(new SqlParameter("loc", "" + MainWindow.userLocation));
                SqlDataReader dr = cmd.ExecuteReader();
                // Only the first matching row is used. With no row, the boxes and the balance
                // label keep their current content.
                if (dr.Read())
                {
                    txtSenderID.Text = dr.GetValue(0).ToString();
                    txtCentreName.Text = dr.GetValue(1).ToString();
                    txtCont1.Text = dr.GetValue(2).ToString();
                    txtCont2.Text = dr.GetValue(3).ToString();
                    // For example, a stored balance of 250 shows "SMS Balance:250".
                    lblSmsBalance.Content = "SMS Balance:" + dr.GetValue(4).ToString();
                }
                // Closes the reader so the shared connection can run its next command.
                dr.Close();

            }
            catch (Exception ex)
            {
                myMsgBoxWarning.ShowD(ex.Message);
            };
        }

        /// <summary>
        /// An empty box is accepted. Otherwise the text must be exactly six ASCII letters: "AbCdEf"
        /// passes, while "ABC12D" fails on '1' (code 49). On failure the box is cleared and
        /// refocused.
        /// </summary>
        private void txtSenderID_LostFocus(object sender, RoutedEventArgs e)
        {
            if(txtSenderID.Text!="")
            {
               if(txtSenderID.Text.Length==6)
                {
                    char[] Processchars = txtSenderID.Text.ToCharArray();
                    bool isalpha = true;
                    for (int i = 0; i < Processchars.Length; i++)
                    {
                        // Flags any character outside A–Z (65–90) and a–z (97–122).
                        if ((Processchars[i] < 65 || Processchars[i] > 90) && (Processchars[i] < 97 || Processchars[i] > 122))
                        {
                            isalpha = false;
                        }
                    }
                    if (!isalpha)
                    {
                        MessageBox.Show("Please enter only 6 alphabats. example: ABCDEF");
                        txtSenderID.Text = "";
                        txtSenderID.Focus();
                    }
                }
                else
                {
                    MessageBox.Show("SMS Sender ID should be of exactly 6 alphabats");
                    txtSenderID.Text = "";
                    txtSenderID.Focus();
                }
            }  
        }

        private void dataGridView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            contCounter = 0;
            System.Windows.Forms.OpenFileDialog fd = new System.Windows.Forms.OpenFileDialog();

            fd.Filter = "Excel file|*.xls;*.xlsx";
            // The dialog result is not checked, so the code goes on to open whatever FileName
            // holds.
            fd.ShowDialog();
            try
            {

                Microsoft.Office.Interop.Excel.Application excel = new Microsoft.Office.Interop.Excel.Application();

                // The third argument opens the workbook read-only.
                Microsoft.Office.Interop.Excel.Workbook excelWorkbook = excel.Workbooks.Open(fd.FileName, 0, true, 5, "", "", true, Microsoft.Office.Interop.Excel.XlPlatform.xlWindows, "\t", false, false, 0, true, 1, 0);

                // Sheet indexes are 1-based, so this is the first sheet.
                Microsoft.Office.Interop.Excel._Worksheet excelSheet1 = excelWorkbook.Sheets[1];
                Microsoft.Office.Interop.Excel.Range excelRange = excelSheet1.UsedRange;
                // Process the Range.
                int contCount = 0;
                // Scans the first 200 rows of the used range's first column. Cells are relative to
                // UsedRange, so row 1 is the first used row. Blank cells are skipped and values
                // pack without gaps: values in rows 1 and 3 with row 2 empty give entries at
                // indexes 0 and 1.
                for (int i = 1; i <= 200; i++)

                {
                    {
                        // Runs once, with j = 1 only.
                        for (int j = 1; j <= 1; j++)
                        {
                            if (excelRange.Cells[i, j] != null && excelRange.Cells[i, j].Value2 != null)
                            {
                                contactArray[contCount] = excelRange.Cells[i, j].Value2.ToString();
                                contCount++;
                                contCounter++;
                            }
                        }
                    }


                }

                GC.Collect();
                GC.WaitForPendingFinalizers();

                // Copies just the filled entries, so the dialog receives exactly contCounter
                // values.
                string[] ff = new string[contCounter];
                for (int i = 0; i < contCounter; i++)
                    ff[i] = contactArray[i];

                string[] ff2 = new string[1];
                sendSMSList ss = new sendSMSList(ff, ff2, "", "Excel Sheet");
                // Modal, so the handler resumes only after the send dialog closes.
                ss.ShowDialog();

            }
            catch (Exception e2)
            {
                // A cancelled dialog leaves no file name and needs no message.
                if (fd.FileName != "")
                    MessageBox.Show(e2.Message);
            }

        }
    }
}
