/*
 * Manages classroom records in the rooms table for the current user's location: it lists room
 * names, creates new rooms, edits or disables existing ones and deletes them. Page_Loaded fills
 * the type combos and calls getRooms, which fills comboRoomNameUpdate and the parallel roomIDs
 * array so that a combo index maps to a database rid. Selecting a room loads its fields and
 * records currentRoomID; Edit stores oldRoomName and unlocks the fields; Save writes the changes
 * back by currentRoomID. Every query reuses the shared garvozaConnection.garvozaConnecRemote
 * connection, opening it when it is closed, and each successful write refreshes the list through
 * getRooms.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for pageManageRooms.xaml
    /// </summary>
    public partial class pageManageRooms : Page
    {

        /// <summary>
        /// Parallel to comboRoomNameUpdate.Items: slot k holds the rid of the room shown at combo
        /// index k, filled by getRooms in query order. Sized for 100 rooms.
        /// </summary>
        int[] roomIDs = new int[100];
        /// <summary>
        /// rid of the room last loaded from the update combo; -1 until a selection has loaded.
        /// BtnSave_Click uses it to pick the row to update.
        /// </summary>
        int currentRoomID = -1;
        /// <summary>
        /// Room name as it stood when Edit was pressed, so Save can keep the same name without the
        /// duplicate check refusing it.
        /// </summary>
        string oldRoomName = "";
        public pageManageRooms()
        {
            InitializeComponent();
        }

        private void BtnCreateBatch_Click(object sender, RoutedEventArgs e)
        {
        
        }

        /// <summary>
        /// Create-form check: a name, a capacity that is neither empty nor "0", and a chosen type.
        /// Non-numeric capacities are cleared beforehand by cpacityNewLostFocus, so the empty test
        /// also catches them.
        /// </summary>
        private bool validateNew()
        {
            if (txtRoomNameNew.Text == "")
                return false;
            else if (txtCapacityNew.Text == "" || txtCapacityNew.Text=="0")
                return false;
            else if (comboTypeNew.SelectedIndex == -1)
                return false;
            else
                return true;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            // Both type combos get LAB at index 0 and THEORY at index 1;
            // ComboRoomNameUpdate_SelectionChanged relies on this order when it maps a stored type
            // back to an index.
            comboTypeNew.Items.Add("LAB");
            comboTypeNew.Items.Add("THEORY");

            comboTypeUpdate.Items.Add("LAB");
            comboTypeUpdate.Items.Add("THEORY");
            getRooms();
        }

        private void getRooms() {
            // Clearing first keeps repeated calls after create, save or delete from duplicating
            // entries; only rooms for MainWindow.userLocation are loaded.
            comboRoomNameUpdate.Items.Clear();
            comboRoomNameUpdate.Text = "";
            System.Data.SqlClient.SqlDataReader readerROOMS = null;
            try
            {
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                System.Data.SqlClient.SqlCommand cmdROOMS = new System.Data.SqlClient.SqlCommand("select rid,roomname from rooms where rlocation=@rLocation", garvozaConnection.garvozaConnecRemote);
                cmdROOMS.Parameters.AddWithValue("@rLocation", "" + MainWindow.userLocation);
                readerROOMS = cmdROOMS.ExecuteReader();
                // k counts rows so that combo item k and roomIDs[k] stay paired; column 0 is rid
                // and column 1 is roomname, per the select list.
                int k = 0;
                while (readerROOMS.Read())
                {
                    comboRoomNameUpdate.Items.Add(readerROOMS.GetValue(1).ToString());
                    roomIDs[k] = Convert.ToInt32(readerROOMS.GetValue(0).ToString());
                    k++;
                }
                readerROOMS.Close();
            }
            catch (Exception ex)
            {
               // The reader is still null when the failure happened before ExecuteReader, for
               // example while opening the connection.
               if (readerROOMS != null)
                   readerROOMS.Close();
               myMsgBoxWarning.ShowD("Error in Getting Rooms Data");
            }
        }

        private void BtnCreateRoom_Click(object sender, RoutedEventArgs e)
        {
            // Runs the capacity rule first, so a non-numeric capacity or one below 1 is cleared
            // and then rejected by validateNew as empty.
            cpacityNewLostFocus();
            if (validateNew())
            {
                try
                {
                    
                    // Uniqueness is checked only within the user's location, since
                    // isRoomNameAlreadyExists filters on rlocation.
                    if (!isRoomNameAlreadyExists(txtRoomNameNew.Text))
                    {
                        if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                            garvozaConnection.garvozaConnecRemote.Open();
                        System.Data.SqlClient.SqlCommand qryInsertCenterCom = new System.Data.SqlClient.SqlCommand("", garvozaConnection.garvozaConnecRemote);
                        qryInsertCenterCom.Parameters.Add("@roomCapacity", System.Data.SqlDbType.Int);
                        // The text goes into an Int-typed parameter and is converted when the
                        // command runs; a conversion failure lands in the catch below, which shows
                        // the exception message.
                        qryInsertCenterCom.Parameters["@roomCapacity"].Value = txtCapacityNew.Text;

                        System.Data.SqlClient.SqlParameter roomName = new System.Data.SqlClient.SqlParameter("roomName2", txtRoomNameNew.Text);
                        System.Data.SqlClient.SqlParameter roomType = new System.Data.SqlClient.SqlParameter("roomType", comboTypeNew.SelectedValue);
                        // New rooms always start with status ENABLED and are tagged with the
                        // current location.
                        qryInsertCenterCom.CommandText = "insert into rooms (roomName,stucapacity,type,status,rLocation) values (@roomName2,@roomCapacity,@roomType,'ENABLED',@rLocation)";
                        qryInsertCenterCom.Parameters.Add(roomName);
                        qryInsertCenterCom.Parameters.Add(roomType);
                        qryInsertCenterCom.Parameters.AddWithValue("@rLocation", "" + MainWindow.userLocation);
                        qryInsertCenterCom.ExecuteNonQuery();

                        MessageBox.Show("Class Room created successfully");
                        txtCapacityNew.Text = "";
                        txtRoomNameNew.Text = "";
                        comboTypeNew.SelectedIndex = -1;
                        // Refreshing the list makes the new room selectable in the update section.
                        getRooms();
                    }
                    else {

                        // Only the name is cleared, so the capacity and type stay filled for
                        // another attempt.
                        myMsgBoxWarning.ShowD("This Room name already exists");
                        txtRoomNameNew.Text = "";
                    }

                }
                catch (Exception ex) {
                    myMsgBoxWarning.ShowD(ex.Message);
                }
            }
            else
                myMsgBoxWarning.ShowD("Some fields are missing");
                
        }

        private void ComboRoomNameUpdate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedIndex is -1 after Items.Clear in getRooms or resetUpdateData, so this guard
            // skips those events.
            if (comboRoomNameUpdate.SelectedIndex >= 0)
            {
                try
                {
                    if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();
                    System.Data.SqlClient.SqlCommand cmdRoomNameData = new System.Data.SqlClient.SqlCommand("select * from rooms where rid=" + roomIDs[comboRoomNameUpdate.SelectedIndex] + " and rlocation=@rLocation", garvozaConnection.garvozaConnecRemote);
                    cmdRoomNameData.Parameters.AddWithValue("@rLocation", "" + MainWindow.userLocation);
                    System.Data.SqlClient.SqlDataReader readerRoomNameData = cmdRoomNameData.ExecuteReader();
                    if (readerRoomNameData.Read())
                    {
                        // Columns are read by position from select *: 2 as capacity, 3 as type and
                        // 4 as status.
                        txtCapacityUpdate.Text = readerRoomNameData.GetValue(2).ToString();

                        string type = readerRoomNameData.GetValue(3).ToString();
                        // LAB maps to index 0 and THEORY to 1, mirroring Page_Loaded; any other
                        // value leaves the previous selection in place.
                        if (type == "LAB")
                            comboTypeUpdate.SelectedIndex = 0;
                        if (type == "THEORY")
                            comboTypeUpdate.SelectedIndex = 1;

                        string status = readerRoomNameData.GetValue(4).ToString();
                        if (status == "ENABLED")
                            radioActive.IsChecked=true;
                        if (status == "DISABLED")
                            radioDisabled.IsChecked=true;
                    }
                    readerRoomNameData.Close();
                    // Fields stay locked until Edit is pressed; Save stays off until then, while
                    // Delete is offered right away.
                    btnEdit.IsEnabled = true;
                    btnSave.IsEnabled = false;
                    btnDeleteRoom.IsEnabled = true;

                    currentRoomID = roomIDs[comboRoomNameUpdate.SelectedIndex];
                }
                catch (Exception ex)
                {

                }
            }
        }

        private void BtnEdit_Click(object sender, RoutedEventArgs e)
        {
            // Captured before editing starts, because the combo becomes editable and its Text can
            // change.
            oldRoomName = comboRoomNameUpdate.Text;
            enableEditing();
        }


        private void enableEditing() {
            btnEdit.IsEnabled = false;
            // An editable combo lets the user type a new name into its Text, which Save writes as
            // roomName.
            comboRoomNameUpdate.IsReadOnly = false;
            txtCapacityUpdate.IsEnabled = true;
            comboTypeUpdate.IsEnabled = true;
            radioActive.IsEnabled=true;
            radioDisabled.IsEnabled=true;
            btnDeleteRoom.IsEnabled = false;
            btnSave.IsEnabled = true;
        }

        private void TxtCapacityNew_LostFocus(object sender, RoutedEventArgs e)
        {
            cpacityNewLostFocus();
        }

        private void cpacityNewLostFocus(){
            try
            {
                // Leaves a whole number of at least 1 or nothing: a parse failure, or a value
                // below 1 turned into one by converting a non-numeric string, lands in the catch,
                // which clears the box. For example, "0" or "-3" become "" and "25" stays.
                int cap = Convert.ToInt32(txtCapacityNew.Text);
                if (cap<1)
                    cap = Convert.ToInt32("asdf");
            }
            catch (Exception ex)
            {
                txtCapacityNew.Text = "";
            }
        }

        private void TxtCapacityUpdate_LostFocus(object sender, RoutedEventArgs e)
        {
            capacityUpdateLostFocus();
        }

        private void capacityUpdateLostFocus() {
            try
            {
                // Same rule as cpacityNewLostFocus, applied to the update form's capacity.
                int cap = Convert.ToInt32(txtCapacityUpdate.Text);
                if (cap < 1)
                    cap = Convert.ToInt32("asdf");
            }
            catch (Exception ex)
            {
                txtCapacityUpdate.Text = "";
            }
        }


        private void resetUpdateData()
        {
            // Returns the update form to its empty, locked state; Save and Delete call getRooms
            // right after this to refill the combo.
            comboRoomNameUpdate.Text = "";
            comboRoomNameUpdate.Items.Clear();
            txtCapacityUpdate.Text = "";
            comboTypeUpdate.SelectedIndex = -1;
            radioActive.IsChecked = false;
            radioDisabled.IsChecked = false;
            comboRoomNameUpdate.IsReadOnly = true;
            txtCapacityUpdate.IsEnabled = false;
            comboTypeUpdate.IsEnabled = false;
            radioActive.IsEnabled =false;
            radioDisabled.IsEnabled = false;
            btnEdit.IsEnabled = false;
            btnSave.IsEnabled = false;
        }


        private bool isRoomNameAlreadyExists(string nm)
        {
            if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                garvozaConnection.garvozaConnecRemote.Open();
            System.Data.SqlClient.SqlCommand cmdRoomName = new System.Data.SqlClient.SqlCommand("", garvozaConnection.garvozaConnecRemote);
            cmdRoomName.Parameters.Add("@rName", System.Data.SqlDbType.VarChar);
            cmdRoomName.Parameters["@rName"].Value = nm;
            cmdRoomName.Parameters.AddWithValue("@rLocation", "" + MainWindow.userLocation);
            cmdRoomName.CommandText = "select roomName from rooms where roomname=@rName and rlocation=@rLocation";
            // The result is true when at least one room in the current location has exactly this
            // name; the reader is closed before returning so the shared connection can run the
            // next command.
            System.Data.SqlClient.SqlDataReader readerRoomName = cmdRoomName.ExecuteReader();
            bool exists = false;
            if (readerRoomName.Read())
            {
                exists = true;
            }
            readerRoomName.Close();
            if (exists)
                return true;
            else
                return false;
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // Clears an invalid capacity, so validateForSaveUpdate reports it as missing.
            capacityUpdateLostFocus();
            if (validateForSaveUpdate())
            {
                try
                {
                    // Keeping the original name skips the duplicate lookup. For example, saving
                    // Lab1 as Lab1 proceeds, but renaming it to an existing Lab2 is refused.
                    if (comboRoomNameUpdate.Text == oldRoomName || !isRoomNameAlreadyExists(comboRoomNameUpdate.Text))
                    {
                        if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                            garvozaConnection.garvozaConnecRemote.Open();
                        System.Data.SqlClient.SqlCommand qryInsertCenterCom = new System.Data.SqlClient.SqlCommand("", garvozaConnection.garvozaConnecRemote);
                        qryInsertCenterCom.Parameters.Add("@rName", System.Data.SqlDbType.VarChar);
                        qryInsertCenterCom.Parameters["@rName"].Value = comboRoomNameUpdate.Text;
                        qryInsertCenterCom.Parameters.Add("@roomCapacity", System.Data.SqlDbType.Int);
                        qryInsertCenterCom.Parameters["@roomCapacity"].Value = txtCapacityUpdate.Text;

                        System.Data.SqlClient.SqlParameter roomType = new System.Data.SqlClient.SqlParameter("roomType", comboTypeUpdate.Text);
                        string status = "";
                        // Any state other than Active checked, including neither radio being
                        // checked, is saved as DISABLED.
                        if (radioActive.IsChecked == true)
                            status = "ENABLED";
                        else
                            status = "DISABLED";
                        // The row is chosen by currentRoomID, set when a room was selected, and
                        // limited to the user's location.
                        qryInsertCenterCom.CommandText = "update rooms set roomName=@rName,stucapacity=@roomCapacity,type=@roomType,status='" + status + "' where rid=" + currentRoomID + " and rlocation=@rLocation ";
                        qryInsertCenterCom.Parameters.Add(roomType);
                        qryInsertCenterCom.Parameters.AddWithValue("@rLocation", "" + MainWindow.userLocation);
                        qryInsertCenterCom.ExecuteNonQuery();

                        MessageBox.Show("Class Room updated successfully");
                        resetUpdateData();

                        getRooms();
                    }
                    else
                        myMsgBoxWarning.ShowD("This room name already exists");

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }

            }
            else
                myMsgBoxWarning.ShowD("Some fields are missing");

        }

        /// <summary>
        /// Only the name and capacity are required here; type and status are not checked.
        /// </summary>
        private bool validateForSaveUpdate() {
            if (comboRoomNameUpdate.Text == "")
                return false;
            else if (txtCapacityUpdate.Text == "")
                return false;
            else
                return true;
        }

        private void BtnDeleteRoom_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (comboRoomNameUpdate.SelectedIndex != -1)
                {
                    MessageBoxResult dlg=MessageBoxResult.None;
                    // No is the default button, so pressing Enter does not delete.
                    dlg = MessageBox.Show("Are you sure want to delete  \"" + comboRoomNameUpdate.SelectedValue + "\" Room?", "Delete", MessageBoxButton.YesNo, MessageBoxImage.Question, MessageBoxResult.No);
                    if (dlg == MessageBoxResult.Yes)
                    {
                        if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                            garvozaConnection.garvozaConnecRemote.Open();
                        // The row must match both the rid from roomIDs and the displayed name.
                        System.Data.SqlClient.SqlCommand cmdDelRoom = new System.Data.SqlClient.SqlCommand("delete from rooms where rid=" + roomIDs[comboRoomNameUpdate.SelectedIndex] + " and roomName=@rName", garvozaConnection.garvozaConnecRemote);
                        cmdDelRoom.Parameters.AddWithValue("@rName", "" + comboRoomNameUpdate.SelectedValue);
                        cmdDelRoom.ExecuteNonQuery();
                        MessageBox.Show("Successfully Deleted");
                        resetUpdateData();
                        getRooms();
                    }
                    
                }
                else
                    myMsgBoxWarning.ShowD("No Classroom is selected");
            } catch (Exception ex) {
                // Any exception in this handler, whatever its cause, shows this fixed message
                // about linked batches.
                MessageBox.Show("This classroom is associated with some batches. It can not be deleted until those batches are deleted or updated. You can D'isable' it if you dont want to use it.");
            }
        }
    }
}
