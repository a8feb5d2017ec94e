using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace smartSMS
{
    /// <summary>
    /// Shows a chosen picture for New Admission. Accept puts its bytes in PageNewAdd.ImageData and
    /// sets PageNewAdd.isPicOk; Cancel, or closing the form, clears isPicOk.
    /// </summary>
    public class picForm : Form
    {
        protected PictureBox pictureBox = new PictureBox();

        public picForm(string fileName)
        {
            Text = "Picture";
            ClientSize = new Size(220, 300);
            StartPosition = FormStartPosition.CenterScreen;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;

            // The file is copied into memory, so it is not kept locked while the form is open.
            using (Image img = Image.FromFile(fileName))
                pictureBox.Image = new Bitmap(img);
            pictureBox.SetBounds(20, 15, 180, 220);
            pictureBox.SizeMode = PictureBoxSizeMode.StretchImage;

            Button btnOk = new Button { Text = "Use Picture" };
            btnOk.SetBounds(20, 255, 85, 28);
            btnOk.Click += btnOk_Click;
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnCancel.SetBounds(115, 255, 85, 28);

            Controls.Add(pictureBox);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            accept(getStudentPicBytes(pictureBox.Image));
            DialogResult = DialogResult.OK;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            if (DialogResult != DialogResult.OK)
                reject();
            base.OnFormClosed(e);
        }

        protected virtual void accept(byte[] imageData)
        {
            PageNewAdd.ImageData = imageData;
            PageNewAdd.isPicOk = true;
        }

        protected virtual void reject()
        {
            PageNewAdd.isPicOk = false;
        }

        /// <summary>
        /// The picture scaled to 180x220, without keeping its aspect ratio, as JPEG bytes: the
        /// form in which the program stores every picture.
        /// </summary>
        public static byte[] getStudentPicBytes(Image picture)
        {
            using (Bitmap newImage = new Bitmap(180, 220))
            {
                using (Graphics gr = Graphics.FromImage(newImage))
                {
                    gr.DrawImage(picture, new Rectangle(0, 0, 180, 220));
                }
                using (MemoryStream ms = new MemoryStream())
                {
                    newImage.Save(ms, System.Drawing.Imaging.ImageFormat.Jpeg);
                    return ms.ToArray();
                }
            }
        }
    }
}
