/*
 * Lets the user view and replace one student's stored photo. On load it reads the simage bytes for
 * the student id and the user's centre from dcstudents over the shared remote connection and shows
 * them. Clicking the picture opens a file dialog and previews the chosen file. Saving only goes
 * ahead once a preview has decoded; it then reopens that file from disk, scales it to 180x220,
 * encodes it as JPEG and writes it back to the same row. The fields sid, isNewPicOk and filename
 * carry state from the picking step to the saving step, and errors while loading or picking are
 * swallowed without a message.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Data.SqlClient;
using System.IO;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for WindowPicUpdateStudent.xaml
    /// </summary>
    public partial class WindowPicUpdateStudent : Window
    {
        /// <summary>
        /// Student id from the constructor; the select and the update both pair it with the centre
        /// filter, so only a row of the user's own location is read or changed.
        /// </summary>
        int sid=-1;
        /// <summary>
        /// Becomes true only after a picked file has decoded into the preview; btnSave_Click
        /// refuses to save while it is false.
        /// </summary>
        bool isNewPicOk = false;
        /// <summary>
        /// Path of the picked file; saving reads the image again from this path rather than reusing
        /// the preview's bytes.
        /// </summary>
        string filename = "";
        public WindowPicUpdateStudent(int id)
        {
            InitializeComponent();
            sid = id;
        }

        private void Grid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void Image_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // The shared connection is opened only when it is Closed; in any other state it is
                // used as it is.
                if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                    garvozaConnection.garvozaConnecRemote.Open();
                SqlCommand selCmd = new SqlCommand("select simage from dcstudents where sid=" + sid+" and centre=@centre", garvozaConnection.garvozaConnecRemote);
                selCmd.Parameters.AddWithValue("@centre", "" + MainWindow.userLocation);
                // If no row matches the id and centre, Read returns false and the placeholder
                // picture stays.
                SqlDataReader myReader = selCmd.ExecuteReader();
                // A NULL simage, or no row, gives null and keeps the placeholder picture.
                byte[] imgByte = myReader.Read() ? myReader.GetValue(0) as byte[] : null;
                myReader.Close();
                if (imgByte != null)
                {
                    System.Windows.Media.Imaging.BitmapImage img = new System.Windows.Media.Imaging.BitmapImage();
                    using (MemoryStream ms = new MemoryStream(imgByte))
                    {
                        ms.Position = 0;
                        img.BeginInit();
                        img.CreateOptions = System.Windows.Media.Imaging.BitmapCreateOptions.PreservePixelFormat;
                        // OnLoad makes EndInit decode all pixels at once, so the image survives
                        // the stream being disposed at the end of the using block; Freeze then
                        // makes it read-only.
                        img.CacheOption = System.Windows.Media.Imaging.BitmapCacheOption.OnLoad;
                        img.UriSource = null;
                        img.StreamSource = ms;
                        img.EndInit();
                        img.Freeze();
                    }
                    picBoxStudent.Source = img;
                    
                }
            }
            catch (Exception)
            { }
        }

        private void picClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            this.Close();
        }

        private void picBoxStudent_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                System.Windows.Forms.OpenFileDialog openDia = new System.Windows.Forms.OpenFileDialog();
                openDia.Filter = "JPEG Files|*.jpg|PNG Files|*.png|BMP Files|*.bmp|All Fiels|*.*";
                // The dialog's result is not checked; after a cancel FileName is empty, the
                // FileStream constructor throws, and the catch leaves the current picture and
                // isNewPicOk as they were.
                openDia.ShowDialog();
                MemoryStream ms = new MemoryStream();
                FileStream fs = new FileStream(openDia.FileName, FileMode.Open, FileAccess.Read);
                // SetLength sizes the stream so GetBuffer exposes room for the whole file, and the
                // Read below copies the file into that buffer; Position stays 0, so decoding
                // starts at the first byte.
                ms.SetLength(fs.Length);
                fs.Read(ms.GetBuffer(), 0, (int)fs.Length);
                // The path is kept for btnSave_Click, which reloads the file itself.
                filename = openDia.FileName;
                ms.Flush();
                fs.Close();
                System.Windows.Controls.Image img = new System.Windows.Controls.Image();
                BitmapImage bimg = new BitmapImage();
                bimg.BeginInit();
                bimg.StreamSource = ms;
                bimg.EndInit();
                picBoxStudent.Source = bimg;
                // Set only after EndInit has decoded the stream, since EndInit throws on data that
                // is not an image.
                isNewPicOk = true;
            }
            catch (Exception)
            { }
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            // Without a decoded pick, the window warns and closes without touching the database.
            if(isNewPicOk)
            {
                try
                {
                    System.Windows.Forms.PictureBox pictureBox1 = new System.Windows.Forms.PictureBox();
                    // System.Drawing reloads the file, so the saved picture comes from disk, not
                    // from the WPF preview.
                    pictureBox1.Image = System.Drawing.Image.FromFile(filename);
                    System.Drawing.Image newImage;
                    // Disposing the source image here releases the file that Image.FromFile holds
                    // open.
                    using (System.Drawing.Image img = pictureBox1.Image)
                    {
                        // The target size is fixed and the aspect ratio is not kept: a 600x600
                        // source is drawn at 180 wide by 220 high, a scale of 0.3 across and about
                        // 0.367 down.
                        newImage = new System.Drawing.Bitmap(180, 220);
                        using (System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(newImage))
                        {
                            gr.DrawImage(img, new System.Drawing.Rectangle(0, 0, 180, 220));
                        }
                    }
                    pictureBox1.Image = newImage;
                    MemoryStream ms = new MemoryStream();
                    // The resized bitmap is encoded as JPEG in memory; ToArray returns only the
                    // bytes written.
                    pictureBox1.Image.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    byte[] byteImage = ms.ToArray();
                    SqlParameter imgPara = new SqlParameter("imgPara", byteImage);
                    if (garvozaConnection.garvozaConnecRemote.State == System.Data.ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();
                    SqlCommand upCmd = new SqlCommand("update dcstudents set simage=@imgPara where sid=" + sid+" and centre=@centre", garvozaConnection.garvozaConnecRemote);
                    upCmd.Parameters.Add(imgPara);
                    upCmd.Parameters.AddWithValue("@centre", "" + MainWindow.userLocation);
                    // The affected-row count is ignored, so the success message follows any update
                    // that does not throw.
                    upCmd.ExecuteNonQuery();
                    System.Windows.MessageBox.Show("Pic Updated Successfully");
                    this.Close();
                }
                catch (Exception)
                {
                    // Any failure while reloading, resizing or updating closes the window without
                    // saving.
                    myMsgBoxWarning.ShowD("Something Wrong");
                    this.Close();
                }
            }
            else
            {
                myMsgBoxWarning.ShowD("Unable to Save");
                this.Close();
            }
        }
    }
}
