/*
 * Caches the current centre's details in static fields and serves them through getters, and
 * queries a few centre settings fresh on each call. getCentreInfo must run first: until it
 * succeeds, the getters return the field defaults. Every query selects the centres row whose short
 * name equals MainWindow.userLocation, over the shared receipt connection, which is opened when
 * closed and left open afterwards.
 */
using System;
using System.Linq;
using System.Windows;
using System.Data.SqlClient;
using System.Net.Mail;
using System.Windows.Controls;


namespace smartSMS
{
    class validationMasterClass
    {


        public static string centreName = "Not Defined";
        public static string centreAddress = "Not Defined";
        public static string cont1 = "xyz";
        public static string cont2 = "xyz2";
        public static string website = "nothing";
        public static string email = "nothing";
        public static string feePrintStyle = "";
        /// <summary>
        /// -1 marks a counter that was never loaded or could not be read as an integer.
        /// </summary>
        public static int ReceiptCounter=-1;
        /// <summary>
        /// Copies one centres row into the static fields by column position; receiptPrint is
        /// selected but not read here. With no row, every field keeps its previous value. On an
        /// error the warning box appears and any fields already copied stay.
        /// </summary>
        public static void getCentreInfo()
        {
            try
            {
                if (garvozaConnection.garvozaConnecRemoteReceipt.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemoteReceipt.Open();
                SqlCommand command1 = new SqlCommand("select receiptPrint,cNameFull,cAddress,centreCont1,centreCont2,receiptCounter,website,email,feePrintStyle from centres where cNameshort=@location", garvozaConnection.garvozaConnecRemoteReceipt);
                // A null location is sent as an empty string so the parameter always has a value.
                command1.Parameters.AddWithValue("@location", MainWindow.userLocation ?? "");
                SqlDataReader dr1 = command1.ExecuteReader();
                if (dr1.Read())
                {
                    centreName = dr1.GetValue(1).ToString();
                    centreAddress = dr1.GetValue(2).ToString();
                    cont1 = dr1.GetValue(3).ToString();
                    cont2 = dr1.GetValue(4).ToString();
                    try
                    {
                        // A NULL column gives an empty string, which Convert.ToInt32 rejects, so
                        // the counter falls back to -1, as it does for any non-numeric text.
                        ReceiptCounter = Convert.ToInt32(dr1.GetValue(5).ToString());
                    }
                    catch (Exception ex)
                    {
                        ReceiptCounter = -1;
                    }
                    website = dr1.GetValue(6).ToString();
                    email = dr1.GetValue(7).ToString();
                    feePrintStyle = dr1.GetValue(8).ToString();
                }
                dr1.Close();
            }
            catch (Exception ex) { myMsgBoxWarning.ShowD( "Error in getting Centre Info"); }
        }

        /// <summary>
        /// True only when receiptPrint is exactly "Digital", case included; a missing row, a query
        /// error or any other value gives false.
        /// </summary>
        public static bool isDigitalReceiptOn()
        {
            string receiptPrint="";
            try
            {
                if (garvozaConnection.garvozaConnecRemoteReceipt.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemoteReceipt.Open();
                SqlCommand command1 = new SqlCommand("select receiptPrint from centres where cNameshort=@location", garvozaConnection.garvozaConnecRemoteReceipt);
                command1.Parameters.AddWithValue("@location", MainWindow.userLocation ?? "");
                SqlDataReader dr1 = command1.ExecuteReader();
                if (dr1.Read())
                {
                    receiptPrint = dr1.GetValue(0).ToString();
                }
                dr1.Close();
            }
            catch (Exception ex) { myMsgBoxWarning.ShowD( "Error in getting Centre Info"); }
            if (receiptPrint == "Digital")
                return true;
            else
                return false;
 
        
        }

        public static string getFeePrintStyle()
        {
            return feePrintStyle;
        }
        public static string getCentreFullName()
        {
            return centreName;
        }
        public static string getCentreAddress()
        {
            return centreAddress;
        }
        public static string getCentreCont1()
        {
            return cont1;
        }
        public static string getCentreCont2()
        {
            return cont2;
        }
        /// <summary>
        /// Reads the counter from the database on every call instead of using the cached field. It
        /// returns -1 when no row matches, and -1 with a warning box when the value is NULL or
        /// non-numeric or the query fails.
        /// </summary>
        public static int getReceiptCounter()
        {
            SqlDataReader dr1 = null;
            try
            {
                if (garvozaConnection.garvozaConnecRemoteReceipt.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemoteReceipt.Open();
                SqlCommand command1 = new SqlCommand("select receiptCounter from centres where cNameshort=@location", garvozaConnection.garvozaConnecRemoteReceipt);
                command1.Parameters.AddWithValue("@location", MainWindow.userLocation ?? "");
                dr1 = command1.ExecuteReader();
                int c = -1;
                if (dr1.Read())
                {
                    c=Convert.ToInt32(dr1.GetValue(0).ToString());
                }
                dr1.Close();
                return c;
            }
            catch (Exception ex) { if (dr1 != null) dr1.Close(); myMsgBoxWarning.ShowD( "Error in getting Receipt counter");return -1; }
            
        }
        public static string getCentreWebsite()
        {
            return website;
        }

        public static string getCentreEmail()
        {
            return email;
        }
    }
}
