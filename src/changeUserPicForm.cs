namespace smartSMS
{
    /// <summary>
    /// Shows the user's chosen picture; accepting it puts its bytes in MainWindow.UserImageData,
    /// which Update Pic then saves.
    /// </summary>
    public class changeUserPicForm : picForm
    {
        public changeUserPicForm(string fileName) : base(fileName)
        {
            Text = "User Picture";
        }

        protected override void accept(byte[] imageData)
        {
            MainWindow.UserImageData = imageData;
        }

        protected override void reject()
        {
        }
    }
}
