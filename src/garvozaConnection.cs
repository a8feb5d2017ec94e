/*
 * Holds the shared database connections and sends SMS through HTTP gateways for the user's centre,
 * charging each send against that centre's SMS balance. refreshSmsBalance loads the balance, the
 * permission flag, the sender id and the contact details from the centres table into static
 * fields, and validateForSms and getFooter both refresh them before they use them. The send
 * methods count message parts, check them with validateForSms, and hand off to sendMsgDudu.
 * sendMsgDudu calls the gateway, lowers the stored balance and writes a log row through
 * writeSMSlog. sendMessageList calls a second gateway directly, without checking, charging or
 * logging.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data;
using System.Net;
using System.Windows;




namespace smartSMS
{
    /// <summary>
    /// Every member is static, so the connections and the centre data are shared across the whole
    /// program.
    /// </summary>
    class garvozaConnection
    {
        /// <summary>
        /// The one connection string of the four connections, from App.config.
        /// </summary>
        private static readonly string connectionString = System.Configuration.ConfigurationManager.ConnectionStrings["smartSMS"].ConnectionString;
        /// <summary>
        /// The SMS gateway's address up to and including its key, from App.config.
        /// </summary>
        private static readonly string smsGateway = System.Configuration.ConfigurationManager.AppSettings["smsGateway"];
        /// <summary>
        /// The list gateway's address with its account, up to "sendto=", from App.config.
        /// </summary>
        private static readonly string smsListGateway = System.Configuration.ConfigurationManager.AppSettings["smsListGateway"];

        /// <summary>
        /// All four connections use the same connection string and are opened when needed. Copy
        /// reads the centre row, while Copy2 carries the balance update and the log insert.
        /// </summary>
        public static SqlConnection garvozaConnecRemote = new SqlConnection(connectionString);
        public static SqlConnection garvozaConnecRemoteCopy = new SqlConnection(connectionString);
        public static SqlConnection garvozaConnecRemoteCopy2 = new SqlConnection(connectionString);
        public static SqlConnection garvozaConnecRemoteReceipt = new SqlConnection(connectionString);
      
        


        public static int myVer = 22;
       
        
        /// <summary>
        /// Kept as a field so the catch block can close a reader left open by a failed read.
        /// </summary>
        private static SqlDataReader msgReader;
        /// <summary>
        /// Filled by refreshSmsBalance. When the centre row is missing or the read fails, the
        /// values from the last successful read stay.
        /// </summary>
        public static int smsBal = 0;
        public static string isSMSAllowed="No";
        
        private static string senderid = "";
        private static string centreNameforSms = "";
        private static string centreCont1 = "";
        private static string centreCont2 = "";

        /// <summary>
        /// Reads the centres row whose cnameshort matches MainWindow.userLocation, and closes the
        /// reader on both the success and the failure path.
        /// </summary>
        private static void refreshSmsBalance()
        {
            try
            {

                if (garvozaConnecRemoteCopy.State == ConnectionState.Closed)
                    garvozaConnecRemoteCopy.Open();
                SqlCommand cmdmsg = new SqlCommand("select smsbalance,isSMSAllowed,senderid,centreNameforSms,centreCont1,centrecont2 from centres where cnameshort=@location", garvozaConnecRemoteCopy);
                cmdmsg.Parameters.AddWithValue("@location", "" + MainWindow.userLocation);


                msgReader = cmdmsg.ExecuteReader();

                if (msgReader.Read())
                {


                    // Convert.ToInt32 throws on an empty or non-numeric balance, so control goes
                    // to the catch before any of the later fields are updated.
                    smsBal = Convert.ToInt32((msgReader.GetValue(0).ToString()));
                    isSMSAllowed = msgReader.GetValue(1).ToString();
                    senderid = msgReader.GetValue(2).ToString();
                    centreNameforSms = msgReader.GetValue(3).ToString();
                    centreCont1 = msgReader.GetValue(4).ToString();
                    centreCont2 = msgReader.GetValue(5).ToString();

                }

                msgReader.Close();
            }
            catch (Exception)
            {
                if (msgReader != null)
                    msgReader.Close();
                MessageBox.Show("here is problem");
            }





        }
        /// <summary>
        /// Returns true only when sending is allowed, the balance covers howManyMsg parts, and the
        /// sender id, centre name and first contact are all non-empty. Any isSMSAllowed value other
        /// than exactly "No" counts as allowed.
        /// </summary>
        public static bool validateForSms(int howManyMsg)
        {
            refreshSmsBalance();

            if (isSMSAllowed == "No")
                return false;
           
            else if (smsBal < howManyMsg)
                return false;
            else if (senderid == "")
                return false;
            else if (centreNameforSms == "")
                return false;
            else if (centreCont1 == "")
                return false;
            else
                return true;




        }


        /// <summary>
        /// Builds the text added to the end of a message, for example " Regards:ABC. Cont. 111,
        /// 222". The second contact and its comma appear only when that contact is non-empty.
        /// </summary>
        public static string getFooter()
        {
            refreshSmsBalance();
            string footer = " Regards:" + centreNameforSms + ". Cont. " + centreCont1;
            
            if (centreCont2 != "")
                footer = footer + ", " + centreCont2;
                

            return footer;

        }



        

        public static void sendSMSsingle(string numberC, string msgtext,string origin)
        
        {
           try
             {
                // The footer is added before the parts are counted, so it is charged for too.
                // getFooter and validateForSms each refresh the centre data, which means two reads
                // per send.
                msgtext = msgtext + getFooter();
               

                // Counts 160-character parts, rounded up: 160 characters make 1 part and 161 make
                // 2. An empty text still counts as 1, because -1/160 truncates to 0.
                int howmanyMsg = (((msgtext.Length - 1) / 160) + 1);
                if (validateForSms(howmanyMsg))
                {
                    sendMsgDudu(msgtext, numberC, senderid,origin,1);
                  


                }
                else
                    myMsgBoxWarning.ShowD("Unable to send SMS");




            }
            catch (Exception)
            {
                MessageBox.Show("Message not Sent, Contact veltaNo Team if this error is occuring frequently", "Error");
            }



        }

        public static void sendSMSsingleWithoutFooter(string number, string msgtext,string origin)

        {
            try
            {
                int howmanyMsg = (((msgtext.Length - 1) / 160) + 1);
                if (validateForSms(howmanyMsg))
                {



                    sendMsgDudu(msgtext, number,senderid,origin,1);
                    
                  
                 }
                else
                    myMsgBoxWarning.ShowD("Unable to send SMS");




            }
            catch (Exception)
            {
                MessageBox.Show("Message not Sent, Contact veltaNo Team if this error is occuring frequently", "Error");
            }



        }

        
        /// <summary>
        /// The part count is charged once per receiver, so 3 numbers and a 200-character text need
        /// 3 * 2 = 6. The numbers are joined with commas and sent in one gateway call.
        /// </summary>
        public static void sendSmsListWithoutFooter(string[] contArray,  string msgtext,string origin)
        {
            int howmanyMsg = contArray.Length * (((msgtext.Length - 1) / 160) + 1);
            if (validateForSms(howmanyMsg))
            {
                try
                {

                    string conts = "";
                    for (int i = 0; i < contArray.Length; i++)
                    {
                        conts = conts + contArray[i];
                        if (i != (contArray.Length - 1))
                            conts = conts + ",";

                    }
                    sendMsgDudu(msgtext, conts,senderid,origin,contArray.Length);
                    
                }
                catch (Exception)
                {
                    MessageBox.Show("Message not Sent, Contact veltaNo Team if this error is occuring frequently", "Error");
                }
           

            }
            else
                myMsgBoxWarning.ShowD("Unable to send SMS"); 


        }


        /// <summary>
        /// A failure here only shows a message box, so the send and the balance update already made
        /// are not undone.
        /// </summary>
        private static void writeSMSlog(string num, string msgtext,int toHowMany,string sndrID,int msgLen,string origin)
        {

            try
            {

                if (garvozaConnecRemoteCopy2.State == ConnectionState.Closed)
                    garvozaConnecRemoteCopy2.Open();

                DateTime dt = MainWindow.ServerDateTime;

                // The date text is month/day/year with no zero padding, so month 3 and day 7 give
                // "3/7/" followed by the year.
                string odt = dt.Month + "/" + dt.Day + "/" + dt.Year;

                SqlParameter sqlp = new SqlParameter("msgParam", msgtext);
                SqlParameter sqlpc = new SqlParameter("contParam", num);
              
              
                
                

                SqlCommand quer = new SqlCommand("insert into sentSMSlog (smsText,contact,suser,sLocation,smsDate,howmanyreceivers,sndrid,msgConsumed,origin)" +
                    "values(@msgParam,@contParam,@suser,@sLocation,@smsDate,@howmanyreceivers,@sndrid,@msgConsumed,@origin)", garvozaConnecRemoteCopy2);

                quer.Parameters.Add(sqlp);
                quer.Parameters.Add(sqlpc);
                quer.Parameters.AddWithValue("@suser", "" + MainWindow.userName);
                quer.Parameters.AddWithValue("@sLocation", "" + MainWindow.userLocation);
                quer.Parameters.AddWithValue("@smsDate", odt);
                quer.Parameters.AddWithValue("@howmanyreceivers", toHowMany);
                quer.Parameters.AddWithValue("@sndrid", "" + sndrID);
                quer.Parameters.AddWithValue("@msgConsumed", msgLen);
                quer.Parameters.AddWithValue("@origin", "" + origin);
                quer.ExecuteNonQuery();



            }
            catch (Exception)
            {
                MessageBox.Show("error in log writing");
            }

        }

        /// <summary>
        /// cont is a single number or a comma-separated list. If the gateway request throws,
        /// nothing is charged or logged.
        /// </summary>
        private static void sendMsgDudu(string msg,string cont,string sndrID,string origin,int toHowMany)
        {


            string moibleno = cont;
            string sender_id = sndrID;

            string msg2 = System.Web.HttpUtility.UrlEncode(msg);

            // The charge uses the URL-encoded length with length/160 + 1 parts per receiver, so 2
            // receivers and an encoded length of 170 cost 2 * 2 = 4.
            int howmanyMsg = toHowMany * ((msg2.Length / 160) + 1);

            

            try
            {

           
           
            System.Net.WebClient wc = new System.Net.WebClient();
            System.IO.Stream stream = wc.OpenRead(smsGateway + "&mobiles=" + moibleno + "&message=" + msg2 + "&sender=" + sender_id + "&route=4&country=0");
                stream.Close();
                if (garvozaConnecRemoteCopy2.State == ConnectionState.Closed)
                    garvozaConnecRemoteCopy2.Open();

                SqlCommand cmdu = new SqlCommand("", garvozaConnecRemoteCopy2);
                cmdu.CommandText = "update centres set smsBalance=@balance where cNameShort=@location";
                // Writes back the balance from the last refresh minus this charge, rather than
                // subtracting from the stored value.
                cmdu.Parameters.AddWithValue("@balance", smsBal - howmanyMsg);
                cmdu.Parameters.AddWithValue("@location", "" + MainWindow.userLocation);
                cmdu.ExecuteNonQuery();
                // A comma-joined list is longer than 10 characters, so lists are logged as
                // "Multiple", while a number of up to 10 characters is logged as it is.
                if(cont.Length>10)
                    cont = "Multiple";
                writeSMSlog(cont, msg, toHowMany, sndrID, howmanyMsg,origin);
                
            }
            catch (SystemException ee)
            {
                MessageBox.Show(ee.Message);
            }
        }




        //for sending messages to list of numbers.

        public static void sendMessageList(string[] ContNumberArray, string msgtext)
        {
            try
            {
                // Sends 2 to 100 numbers in one request and splits 101 to 200 into the first 100
                // and the rest. A single number, or more than 200, only shows an error.
                if (ContNumberArray.Length > 1 && ContNumberArray.Length <= 100)
                {
                    WebClient wc = new WebClient();
                    string s4pURL = smsListGateway;

                    // The configured address ends at "sendto=", so the numbers follow it directly,
                    // separated by commas.
                    s4pURL = s4pURL + ContNumberArray[0];
                    for (int i = 1; i < ContNumberArray.Length; i++)
                    {
                        s4pURL = s4pURL + ",";
                        s4pURL = s4pURL + ContNumberArray[i];
                    }
                    s4pURL = s4pURL + "&message=" + System.Web.HttpUtility.UrlEncode(msgtext);

                    wc.OpenRead(s4pURL);



                    
                }

                else if (ContNumberArray.Length > 100 && ContNumberArray.Length <= 200)
                {
                    WebClient wc = new WebClient();
                    string s4pURL = smsListGateway;

                    s4pURL = s4pURL + ContNumberArray[0];

                    for (int i = 1; i < 100; i++)
                    {
                        s4pURL = s4pURL + ",";
                        s4pURL = s4pURL + ContNumberArray[i];
                    }
                    s4pURL = s4pURL + "&message=" + System.Web.HttpUtility.UrlEncode(msgtext);
                    wc.OpenRead(s4pURL);

                    string s4pURL2;
                    s4pURL2 = smsListGateway;

                    s4pURL2 = s4pURL2 + ContNumberArray[100];
                    for (int i = 101; i < ContNumberArray.Length; i++)
                    {
                        s4pURL2 = s4pURL2 + ",";
                        s4pURL2 = s4pURL2 + ContNumberArray[i];
                    }
                    s4pURL2 = s4pURL2 + "&message=" + System.Web.HttpUtility.UrlEncode(msgtext);
                    wc.OpenRead(s4pURL2);

                    
                }

                else
                {

                    MessageBox.Show("Min or Max Limit Reach, Contact Er. Jalteno Singh", "Error");
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Message not Sent, Contact Er. Jalteno Singh", "Error");
            }
        }



    }
}
