using AldaRix.GameEngine;
using UnityEngine;
using AldaRix.GameEngine.Logic;
/// <summary>
/// chat box item text mono  behaviour
/// </summary>
public class ChatBoxTextItemEx : MonoBehaviour
{
    /// <summary>
    /// text object
    /// </summary>
    public NGUIHTML NGUIHTMLInstance;
    /// <summary>
    /// chat msg
    /// </summary>
    public ChatMsg chatMsg;

    /// <summary>
    /// get/set text 
    /// </summary>
    public string Text
    {
        get { return NGUIHTMLInstance.html; }
        set { NGUIHTMLInstance.html = value; }
    }

    /// <summary>
    /// Renders chatMsg into the HTML label: a null message clears the label, text messages use the
    /// plain formatter, and voice messages use the voice formatter with colour 99ccff.
    /// </summary>
    public void DrawChat()
    {
        if (chatMsg == null)
        {
            NGUIHTMLInstance.html = string.Empty;
            NGUIHTMLInstance.RefreshImmediately();
            return;
        }
        string msg = string.Empty;
        if (!chatMsg.bIsVoice)
            msg = ChatUILogic.FormatChatText(chatMsg, true);
        else
            msg = ChatUILogic.FormatChatVoiceText(chatMsg, false, "99ccff");
        Text = msg;
        // Forces an immediate re-layout so the new HTML is drawn right away.
        NGUIHTMLInstance.RefreshImmediately();
    }
}
