namespace ElsaNo
{
    public delegate void PopupDelegate();

    /// <summary>
    /// The receiver of the version check and hot update: results, progress, messages and the
    /// message boxes that ask the player.
    /// </summary>
    public interface UpdateCallBackInterface
    {
        void OnUpdateFailed();

        void OnUpdateSuccess();

        void OnProgress(float progress);

        void OnMessage(string msg, bool log = true);

        void OnPopUpMessageBox(string title, string msg, string txtOk, PopupDelegate okCallback);

        void OnPopUpMessageBoxTwo(string title, string msg, string txtOk, string txtCancle, PopupDelegate okCallback,
            PopupDelegate cancleCallback);
    }
}
