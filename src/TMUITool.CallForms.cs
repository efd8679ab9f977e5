public partial class TMUITool
{
    /// <summary>
    /// Wraps buttonType in a new style and hands over to the style-taking overload, which does the
    /// work.
    /// </summary>
    static public MsgBoxUILogic MessageBox(string strText, UIEventListener.VoidDelegate okdel, UIEventListener.VoidDelegate canceldel,
        string OkName, string NoName, bool closeIsCancel, UIButtonType buttonType, int[] param = null,
        Server.Data.GoodsData goodsData = null, bool clickOutSideToClose = true)
    {
        MsgBoxUILogic.MsgBoxStyle _style = new MsgBoxUILogic.MsgBoxStyle();
        // The cast goes by numeric value, so each UIButtonType must have a MsgBoxBtnType with the
        // same number.
        _style.BtnType = (MsgBoxUILogic.MsgBoxBtnType)buttonType;
        return MessageBox(strText, okdel, canceldel, _style, OkName, NoName, closeIsCancel, -1, param, goodsData, clickOutSideToClose);
    }
}
