/*
 * Manages class-room batches for the current user's location on a WPF page. It lists enabled
 * rooms, creates a batch for a chosen room, shows each room's batches in ENABLED and DISABLED
 * lists, and moves batches between those two states. Every query goes through the shared remote
 * connection, which is opened only when it is closed and reused when it is already open. Row ids
 * are kept in fixed-size arrays filled in the same order as the matching list controls, so a
 * control's SelectedIndex is used directly as the array index to find the database id. Selecting a
 * room in listBoxSelectRoom reloads its two batch lists, and each enable or disable reloads them
 * again.
 */
using AForge.Video.DirectShow;
using System;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using System.Data.SqlClient;
using System.Web.Configuration;

namespace smartSMS
{
    public partial class pageManageBatches : Page
    {
        /// <summary>
        /// Room ids in the order rooms were added to comboClassRoom and listBoxSelectRoom, so index
        /// i in either control maps to classRoomIDarray[i]. For example, a room fetched as the
        /// third row sits at index 2 in all three. The array holds at most 100 rooms; a 101st row
        /// throws inside getClassRooms and ends in its catch.
        /// </summary>
        int[] classRoomIDarray = new int[100];
        int[] batchIDarray = new int[500];
        string[] batchNameArray = new string[500];

        string[] batchTrainerArray = new string[500];
        /// <summary>
        /// Batch ids parallel to the items of listBoxViewBatchENABLED, rewritten from index 0 by
        /// loadBatches; entries past the current row count keep older values.
        /// </summary>
        int[] idsOfENABLEDbatches = new int[500];
        /// <summary>
        /// Same mapping for listBoxViewBatchDISABLED, with room for 1000 rows.
        /// </summary>
        int[] idsofDisabledbatches = new int[1000];
        
        public pageManageBatches()
        {
            InitializeComponent();


            }


        private void Page_Loaded(object sender, RoutedEventArgs e)
        {

            // The accent colour is applied to both section headers on every Loaded event.
            lblCreateBatchHead.Background = Theme.AccentColor;
            lblViewBatchHead.Background = Theme.AccentColor;

                

            

            
            // getClassRooms clears the controls first, so repeated Loaded events do not duplicate
            // rooms.
            getClassRooms();
            

        }

        private void getClassRooms()
        {
            // Both controls are cleared together so their indexes stay aligned with
            // classRoomIDarray, which is overwritten from index 0.
            comboClassRoom.Items.Clear();
            listBoxSelectRoom.Items.Clear();
            int i = 0;

            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();

                SqlCommand cmd = new SqlCommand("select rid,roomName,stuCapacity from rooms where status='ENABLED' and rlocation=@location", garvozaConnection.garvozaConnecRemote);
                // A null location is sent as DBNull so the parameter is still supplied.
                cmd.Parameters.AddWithValue("@location", (object)MainWindow.userLocation ?? DBNull.Value);



                SqlDataReader dr = cmd.ExecuteReader();

                while (dr.Read())
                {
                    classRoomIDarray[i] = Convert.ToInt32(dr.GetValue(0).ToString());
                    // The combo shows the name plus capacity and the list box shows only the name,
                    // but both are added in the same iteration, so the indexes match.
                    comboClassRoom.Items.Add(dr.GetValue(1).ToString() + " [Capacity:" + dr.GetValue(2).ToString() + "]");

                    listBoxSelectRoom.Items.Add(dr.GetValue(1).ToString());

                    i++;
                }
                dr.Close();
                garvozaConnection.garvozaConnecRemote.Close();


            }
            catch (Exception dt)
            {

                // Any open or read failure is shown as a message; rows added before the failure
                // stay in the controls.
                MessageBox.Show(dt.Message);


            }



        }


        private void btnCreateCourse_Click(object sender, RoutedEventArgs e)
        {
            // Only a Yes answer runs the delete; the batch id is looked up in batchIDarray by the
            // combo's selected index.
            MessageBoxResult mm = MessageBox.Show("Are you sure want to Delete this batch", "Delete Batch?", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
            if (mm == MessageBoxResult.Yes)
            {

                try
                {
                    if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();

                    SqlCommand cmd = new SqlCommand("delete from  dcbatches where bid=" + batchIDarray[comboClassRoom.SelectedIndex], garvozaConnection.garvozaConnecRemote);
                    cmd.ExecuteNonQuery();
                    MessageBox.Show("Successfully Deleted");
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        private bool validate()
        {
            // The trimmed text is written back, so whitespace-only input counts as empty and the
            // trimmed value is what gets inserted.
            txtBatchTiming.Text = txtBatchTiming.Text.Trim();
            // A room and a timing are both required; a missing one makes validate return false.
            if (comboClassRoom.SelectedIndex == -1) 
                return false;
            else if (txtBatchTiming.Text == "")
            {
                return false;
            }
            else

                return true;


        }

        

       
        private void BtnCreateBatch_Click_1(object sender, RoutedEventArgs e)
        {
            // The else after the catch belongs to this if, so the warning appears only when
            // validation fails.
            if(validate())
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();

                // The room id comes from classRoomIDarray at the combo's index, which validate has
                // confirmed is not -1; a new batch always starts ENABLED at the user's location.
                SqlCommand cmd = new SqlCommand("insert into batches (rid,timing,status,blocation) values ("+classRoomIDarray[comboClassRoom.SelectedIndex]+",@timing,'ENABLED',@location)",garvozaConnection.garvozaConnecRemote);
                
                // The timing is typed explicitly as varchar rather than inferred.
                cmd.Parameters.Add("@timing", SqlDbType.VarChar);
                cmd.Parameters["@timing"].Value = txtBatchTiming.Text;
                cmd.Parameters.AddWithValue("@location", (object)MainWindow.userLocation ?? DBNull.Value);
                
                cmd.ExecuteNonQuery();

                MessageBox.Show("Successfully Added new Batch");

                txtBatchTiming.Text = "";
                
                comboClassRoom.SelectedIndex = -1;

                garvozaConnection.garvozaConnecRemote.Close();
                // The batch lists are emptied rather than reloaded; loadBatches fills them again
                // on the next room selection change.
                listBoxViewBatchENABLED.Items.Clear();
                listBoxViewBatchDISABLED.Items.Clear();
            }
            catch (Exception dt)
            {

                MessageBox.Show(dt.Message);


            }
            else
                myMsgBoxWarning.ShowD("Enter required fields");
        }

        private void loadBatches()
        {
            // Both lists are cleared before the queries, while the id arrays are simply
            // overwritten from index 0.
            listBoxViewBatchENABLED.Items.Clear();
            listBoxViewBatchDISABLED.Items.Clear();

            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();

                // The room id is taken from listBoxSelectRoom's index, which maps into
                // classRoomIDarray just as the combo's index does.
                SqlCommand cmd = new SqlCommand("select bid,timing from batches where status='ENABLED' and blocation=@location and rid=" + classRoomIDarray[listBoxSelectRoom.SelectedIndex], garvozaConnection.garvozaConnecRemote);
                cmd.Parameters.AddWithValue("@location", (object)MainWindow.userLocation ?? DBNull.Value);
                SqlDataReader dr = cmd.ExecuteReader();

                int i = 0;

                while (dr.Read())
                {
                    listBoxViewBatchENABLED.Items.Add(dr.GetValue(1).ToString());
                    idsOfENABLEDbatches[i] = Convert.ToInt32(dr.GetValue(0).ToString());
                    i++;
                }
                dr.Close();
                // The same command is reused with @location still attached, so only the status in
                // the text changes. The first reader must be closed before this runs, since a
                // connection allows only one open reader unless MARS is enabled.
                cmd.CommandText = "select bid,timing from batches where status='DISABLED' and blocation=@location and rid=" + classRoomIDarray[listBoxSelectRoom.SelectedIndex];
                dr = cmd.ExecuteReader();
                i = 0;
                while (dr.Read())
                {
                    listBoxViewBatchDISABLED.Items.Add(dr.GetValue(1).ToString());
                    idsofDisabledbatches[i] = Convert.ToInt32(dr.GetValue(0).ToString());
                    i++;
                }

                dr.Close();

                garvozaConnection.garvozaConnecRemote.Close();


            }
            catch (Exception dt)
            {

                MessageBox.Show(dt.Message);


            }



        }


        private void ListBoxSelectRoom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Each room selection refreshes both batch lists.
            loadBatches();
        }

        private void BtnDisable_Click(object sender, RoutedEventArgs e)
        {
            // With nothing selected, only a warning is shown and no confirmation dialog appears.
            if (listBoxViewBatchENABLED.SelectedIndex != -1)
            {
                MessageBoxResult mm = MessageBox.Show("Are you sure want to disable this batch?", "Disable Batch?", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                if (mm == MessageBoxResult.Yes)
                {
                   
                    try
                    {
                        if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                            garvozaConnection.garvozaConnecRemote.Open();

                        // The visible row index is mapped back to a batch id through
                        // idsOfENABLEDbatches, and the location filter limits the update to the
                        // user's location.
                        SqlCommand cmd = new SqlCommand("update batches set status='DISABLED' where bID=" + idsOfENABLEDbatches[listBoxViewBatchENABLED.SelectedIndex] + " and blocation=@location", garvozaConnection.garvozaConnecRemote);
                        cmd.Parameters.AddWithValue("@location", (object)MainWindow.userLocation ?? DBNull.Value);
                        cmd.ExecuteNonQuery();
                        // loadBatches reuses the connection left open here, closes it at its end
                        // and redraws the lists, so the batch moves from the enabled list to the
                        // disabled list.
                        loadBatches();
                    }
                    catch (Exception dt)
                    {

                        MessageBox.Show(dt.Message);


                    }

                }



            }
            else
                myMsgBoxWarning.ShowD("No batch is selected");
        }

        /// <summary>
        /// The handler is empty; the combo's selection is read only when a batch is created.
        /// </summary>
        private void ComboClassRoom_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
          
            
        }

        private void BtnEnable_Click(object sender, RoutedEventArgs e)
        {
            if (listBoxViewBatchDISABLED.SelectedIndex != -1)
            {
                MessageBoxResult mm = MessageBox.Show("Are you sure want to Enable this batch?", "Enable Batch?", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                if (mm == MessageBoxResult.Yes)
                {

                    try
                    {
                        if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                            garvozaConnection.garvozaConnecRemote.Open();

                        // Mirrors the disable path: the id comes from idsofDisabledbatches by the
                        // disabled list's index, and the status is set back to ENABLED.
                        SqlCommand cmd = new SqlCommand("update batches set status='ENABLED' where bID=" + idsofDisabledbatches[listBoxViewBatchDISABLED.SelectedIndex] + " and blocation=@location", garvozaConnection.garvozaConnecRemote);
                        cmd.Parameters.AddWithValue("@location", (object)MainWindow.userLocation ?? DBNull.Value);

                        cmd.ExecuteNonQuery();
                        // The reload moves the batch back into the enabled list and closes the
                        // connection.
                        loadBatches();
                    }
                    catch (Exception dt)
                    {

                        MessageBox.Show(dt.Message);


                    }

                }



            }
            else
                myMsgBoxWarning.ShowD("No batch is selected");
        }
    }
}
