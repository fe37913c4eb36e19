/*
 * Fills and shows a FairyGUI message box from a six-element data array, choosing between a
 * one-button and a two-button layout, and closes the box through UIMgr before running the clicked
 * button's callback.
 */
using UnityEngine;
using FairyGUI;

public class MessageBoxPanel : UIBase
{
    /// <summary>
    /// The values are used as controller page indices: OkAndCancel is page 0 and Ok is page 1.
    /// </summary>
    private enum MsgBoxType
    {
        OkAndCancel,
        Ok
    }

    GTextField _txtTitle;
    GTextField _txtInfo;
    GButton _btnOK;
    GButton _btnCancel;

    EventCallback0 _callbackBtnOK;
    EventCallback0 _callbackBtnCancel;

    Controller _ctrlMsgBoxType;

    public override void OnInit(GComponent gComp)
    {
        gComp.Center();

        _txtTitle = gComp.GetChild("TxtTiltle") as GTextField;
        _txtInfo = gComp.GetChild("TxtInfo") as GTextField;
        _btnOK = gComp.GetChild("BtnOK") as GButton;
        _btnCancel = gComp.GetChild("BtnCancel") as GButton;

        _ctrlMsgBoxType = gComp.GetController("CtrlMsgBoxType");
    }

    public override void AddRegister()
    {

    }

    public override void RemoveRegister()
    {

    }

    public override void Show(object[] uiData)
    {
        if (uiData == null)
        {
            return;
        }

        // Expected order is title, info, OK label, cancel label, OK callback, cancel callback; any
        // other length leaves the panel as it was, and an element of the wrong type throws on the
        // casts below.
        if (uiData.Length != 6)
        {
            return;
        }

        string title = (string)uiData[0];
        string info = (string)uiData[1];
        string btnOKTitle = (string)uiData[2];
        string btnCancelTitle = (string)uiData[3];
        _callbackBtnOK = (EventCallback0)uiData[4];
        _callbackBtnCancel = (EventCallback0)uiData[5];

        _txtTitle.text = title;
        _txtInfo.text = info;

        _btnOK.title = btnOKTitle;
        _btnOK.onClick.Set(OnClickOK);

        // An empty or null cancel label selects the OK-only page and leaves the cancel button's
        // handler untouched.
        if (string.IsNullOrEmpty(btnCancelTitle))
        {
            _ctrlMsgBoxType.selectedIndex = (int)MsgBoxType.Ok;
        }
        else
        {
            _ctrlMsgBoxType.selectedIndex = (int)MsgBoxType.OkAndCancel;

            _btnCancel.title = btnCancelTitle;
            _btnCancel.onClick.Set(OnClickCancel);
        }
    }

    private void OnClickOK()
    {
        Close();
        if (_callbackBtnOK != null)
        {
            _callbackBtnOK();
        }
    }

    private void OnClickCancel()
    {
        Close();
        if (_callbackBtnCancel != null)
        {
            _callbackBtnCancel();
        }
    }

    private void Close()
    {
        Singleton<UIMgr>.Instance.CloseUI(UIName.MessageBoxPanel);
    }

    public override void OnDispose()
    {

    }
}
