using System;
using System.Drawing;
using System.Windows.Forms;
using AForge.Video;
using AForge.Video.DirectShow;

namespace smartSMS
{
    /// <summary>
    /// Shows the first camera's live picture for New Admission. Capture puts the current frame's
    /// bytes in PageNewAdd.ImageData and sets PageNewAdd.isPicOk. The camera stops when the form
    /// closes.
    /// </summary>
    public class formWebCam : Form
    {
        private PictureBox pictureBox = new PictureBox();
        private VideoCaptureDevice camera;

        public formWebCam()
        {
            Text = "WebCam";
            ClientSize = new Size(340, 310);
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;

            pictureBox.SetBounds(10, 10, 320, 240);
            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            Button btnCapture = new Button { Text = "Capture" };
            btnCapture.SetBounds(150, 265, 85, 28);
            btnCapture.Click += btnCapture_Click;
            Button btnClose = new Button { Text = "Close", DialogResult = DialogResult.Cancel };
            btnClose.SetBounds(245, 265, 85, 28);

            Controls.Add(pictureBox);
            Controls.Add(btnCapture);
            Controls.Add(btnClose);
            CancelButton = btnClose;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            FilterInfoCollection devices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            if (devices.Count == 0)
            {
                MessageBox.Show("No WebCam found");
                return;
            }
            camera = new VideoCaptureDevice(devices[0].MonikerString);
            camera.NewFrame += camera_NewFrame;
            camera.Start();
        }

        /// <summary>
        /// Runs on the camera's thread. The frame is disposed after this returns, so a copy is
        /// handed to the UI thread.
        /// </summary>
        private void camera_NewFrame(object sender, NewFrameEventArgs eventArgs)
        {
            Bitmap frame = (Bitmap)eventArgs.Frame.Clone();
            try
            {
                BeginInvoke(new Action(() =>
                {
                    Image old = pictureBox.Image;
                    pictureBox.Image = frame;
                    if (old != null)
                        old.Dispose();
                }));
            }
            catch (InvalidOperationException)
            {
                // The form is closing and its handle is gone.
                frame.Dispose();
            }
        }

        private void btnCapture_Click(object sender, EventArgs e)
        {
            if (pictureBox.Image == null)
                return;
            PageNewAdd.ImageData = picForm.getStudentPicBytes(pictureBox.Image);
            PageNewAdd.isPicOk = true;
            DialogResult = DialogResult.OK;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (camera != null)
            {
                camera.NewFrame -= camera_NewFrame;
                camera.SignalToStop();
                camera.WaitForStop();
            }
            base.OnFormClosing(e);
        }
    }
}
