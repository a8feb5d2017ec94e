/*
 * Lets the user crop a student photo, place it on a certificate template and print the result. The
 * crop sliders drive cropStuImage, which cuts the photo, copies it through JPEG into studentPic2
 * and calls writeCertiDataToTemplate. That method draws the template with studentPic2 on top, at
 * the move and size slider values, into the field image. btnPrint_Click prints that image and then
 * marks the student's certificate as printed in the database.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Drawing.Printing;
using System.Data.SqlClient;
using System.Data;
using System.IO;

namespace smartSMS
{
    /// <summary>
    /// Interaction logic for certificateImageEditingWindow.xaml
    /// </summary>
    public partial class certificateImageEditingWindow : Window
    {
        /// <summary>
        /// The reference is read once, when the window is constructed, so assigning a new Stuimage
        /// later does not reach this window.
        /// </summary>
        private BitmapImage studentPic = certificatePrint1Window.Stuimage;
        /// <summary>
        /// Holds the cropped photo as a frozen BitmapImage, and each successful cropStuImage run
        /// replaces it before it is drawn.
        /// </summary>
        private BitmapImage studentPic2 = new BitmapImage();
        /// <summary>
        /// Printing uses whatever this field last held.
        /// </summary>
        private DrawingImage image = new DrawingImage();
        public certificateImageEditingWindow()
        {
            InitializeComponent();
            
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Left sliders range over pixel positions and right sliders up to the full width
                // and height, so a 300-wide photo gives left 1..299 and right up to 300. If the
                // photo is missing, the sliders are left as they were.
                sliderCropLeftX.Maximum = studentPic.Width - 1;
                sliderCropLeftX.Value = 1;
                sliderCropRightX.Value = studentPic.Width - 1;
                sliderCropRightX.Maximum = studentPic.Width;
                sliderCropLeftY.Maximum = studentPic.Height - 1;
                sliderCropLeftY.Value = 1;
                sliderCropRightY.Maximum = studentPic.Height;
                sliderCropRightY.Value = studentPic.Height - 1;
            }
            catch (Exception) { }
            // Builds the first preview even if the ranges could not be set.
            cropStuImage();




        }

        private void cropStuImage()
        {

            CroppedBitmap crop = new CroppedBitmap();
            crop.BeginInit();
            crop.Source = studentPic;
            // These defaults are used when a slider cannot be read, and each read is guarded on
            // its own so one failure keeps the other values.
            int leftx = 2;
            try
            {
                leftx = (int)sliderCropLeftX.Value;
            }
            catch (Exception) { }
            int rightx = 100;
            try
            {
                rightx = (int)sliderCropRightX.Value;
            }
            catch (Exception) { }
            int lefty = 100;
            try
            {
                lefty = (int)sliderCropLeftY.Value;
            }
            catch (Exception) { }
            int righty = 100;
            try
            {
                righty = (int)sliderCropRightY.Value;
            }
            catch (Exception) { }

            try
            {
                // The left sliders give the rectangle's origin and the right sliders give its
                // width and height. An out-of-range rectangle throws and ends the method before
                // anything is encoded.
                crop.SourceRect = new System.Windows.Int32Rect(leftx, lefty, rightx, righty);
                crop.EndInit();
                imageBoxCrop.Source = crop;
            }
            // An invalid crop or a missing picture leaves nothing to encode.
            catch (Exception) { return; }
            
          
            
            byte[] bit;

            
                BitmapSource source = imageBoxCrop.Source as BitmapSource;

                // Encoding the crop to JPEG bytes and decoding them again gives a BitmapImage that
                // stands apart from the CroppedBitmap.
                JpegBitmapEncoder encoder = new JpegBitmapEncoder();

                encoder.Frames.Add(BitmapFrame.Create(source));

             
                    using (MemoryStream ms = new MemoryStream())
                    {
                        encoder.Save(ms);
                        bit = (ms.ToArray());
                    
                }

           
            BitmapImage stuu = new BitmapImage();

            using (MemoryStream stream = new MemoryStream(bit))
            {
                stream.Position = 0;
                stuu.BeginInit();
                stuu.CreateOptions = BitmapCreateOptions.PreservePixelFormat;
                // OnLoad reads every pixel during EndInit, so the stream can be disposed when the
                // using block ends.
                stuu.CacheOption = BitmapCacheOption.OnLoad;
                stuu.UriSource = null;
                stuu.StreamSource = stream;
                stuu.EndInit();
                stuu.Freeze();
            }

            studentPic2 = stuu;
            writeCertiDataToTemplate();
            
        }

        /// <summary>
        /// Draws the template at its own size from the origin, then the cropped photo, and shows
        /// the result in imageBox.
        /// </summary>
        private void writeCertiDataToTemplate()
        {
            
            image = new DrawingImage();
            
            var drawingVisual = new DrawingVisual();
            using (DrawingContext dc = drawingVisual.RenderOpen())
            {
                int Move_X = 1, Move_Y = 1;
                try
                {
                    Move_X = (int)sliderMoveX.Value;
                }
                catch (Exception) { }
                try
                {
                    Move_Y = (int)sliderMoveY.Value;
                }
                catch (Exception) { }
                int Size_X = 1, Size_Y = 1;
                try
                {
                    Size_X = (int)sliderSizeX.Value;
                }
                catch (Exception) { }
                try
                {
                    Size_Y = (int)sliderSizeY.Value;
                }
                catch (Exception) { }
               
                                        

                //display image ...............
              
                dc.DrawImage(certificatePrint1Window.certiimage, new Rect(0, 0, certificatePrint1Window.certiimage.Width, certificatePrint1Window.certiimage.Height));

                // Drawn second so the photo lies on top; with move 40,60 and size 120,150, the
                // crop is stretched into the box from (40,60) to (160,210).
                dc.DrawImage(studentPic2, new Rect(Move_X, Move_Y, Size_X, Size_Y));

               
            }
            image = new DrawingImage(drawingVisual.Drawing);
            imageBox.Source = image;
        }

        private void sliderCropLeftX_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                 // Keeps left plus right equal to the photo width so the crop ends at the right
                 // edge; for example, width 300 and left 50 set the right value and maximum to
                 // 250.
                 sliderCropRightX.Value = studentPic.Width - sliderCropLeftX.Value;
                 sliderCropRightX.Maximum = studentPic.Width - sliderCropLeftX.Value;
                
                
            }
            catch (Exception) { }
            
            cropStuImage();
        }

        private void sliderCropRightX_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            cropStuImage();
        }

        private void sliderCropLeftY_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                // Keeps top plus height equal to the photo height in the same way.
                sliderCropRightY.Value = studentPic.Height - sliderCropLeftY.Value;
                
                sliderCropRightY.Maximum = studentPic.Height - sliderCropLeftY.Value;
            }
            catch (Exception) { }
            
            cropStuImage();
        }

        private void sliderCropRightY_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            cropStuImage();
        }

        private void sliderMoveX_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                // The label shows whichever position slider moved last.
                lblposition.Content = sliderMoveX.Value;
            }
            catch (Exception) { }
            writeCertiDataToTemplate();
        }

        private void sliderMoveY_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            try
            {
                lblposition.Content = sliderMoveY.Value;
            }
            catch (Exception) { }
            writeCertiDataToTemplate();
        }

        private void slideSizeX_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            writeCertiDataToTemplate();
        }

        private void sliderSizeY_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            writeCertiDataToTemplate();
        }

        /// <summary>
        /// If the dialog is cancelled, nothing is printed or updated.
        /// </summary>
        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {

            var drawingVisual = new DrawingVisual();
            using (DrawingContext dc = drawingVisual.RenderOpen())
            {
                // PrintVisual needs a Visual, so the DrawingImage is wrapped in one at its own
                // size.
                dc.DrawImage(image, new System.Windows.Rect() { Width = image.Width, Height = image.Height });
            }
            PrintDialog printDialog = new PrintDialog();
            printDialog.PrintTicket.PageOrientation = System.Printing.PageOrientation.Landscape;
            System.Printing.PageMediaSize pagemediasize = new System.Printing.PageMediaSize(System.Printing.PageMediaSizeName.ISOA4);
            printDialog.PrintTicket.PageMediaSize = pagemediasize;

            if (printDialog.ShowDialog() == true)
            {
                //if user clicks ok
                printDialog.PrintVisual(drawingVisual, "My Image");
                
                try
                {
                    // The shared connection is opened when needed and left open.
                    if (garvozaConnection.garvozaConnecRemote.State == ConnectionState.Closed)
                        garvozaConnection.garvozaConnecRemote.Open();
                    SqlCommand cmds = new SqlCommand("update dcstudents set certistatus='Printed' where sid=@sid", garvozaConnection.garvozaConnecRemote);
                    cmds.Parameters.AddWithValue("@sid", certificatePrint1Window.sid);
                    
                    cmds.ExecuteNonQuery();
                    
                }



                catch (Exception e1)
                {
                    myMsgBoxWarning.ShowD(e1.Message);
                }
                // Closes after printing even when the status update failed and its warning was
                // shown.
                this.Close();

            }
            





        }
    }
}
