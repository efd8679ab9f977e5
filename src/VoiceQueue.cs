/*
 * Holds the state of one recorded voice message as it goes through upload and translation, plus
 * flags for discarding and XiaLaBa sending. GetDefautQueue builds one on the voice manager's
 * current channel, with Normal type and zero length. ToString writes the main fields on one line
 * but leaves out strVoiceFileID, fLength and TranslateFailed.
 */
using System.Linq;
using System.Text;
using AldaRix.GameEngine;

public class VoiceQueue
{
    public  string fileID = string.Empty;     //上传语音回来的文件ID

    public ENUM_ChatChannel ChatChannel;      //在聊天面板中优先显示的频道

    public  VoiceType VType;                  //近距离说话 还是远距离
    public  float     length;                 //音频长度

    public  bool      UpLoadFinish;           //是否上传成功
    public  bool      TranslateFinish;        //翻译是否完成
    public  bool      TranslateFailed;        //翻译失败

    public  string    translateMsg = string.Empty; //翻译后的文本信息

    public  string    strVoiceFileID = string.Empty;

    public bool discard;
    public bool IsXiaLaBa;

    public float fLength;

    public static VoiceQueue GetDefautQueue()
    {
        VoiceQueue queue=new VoiceQueue();
        // The manager's channel number is cast straight to ENUM_ChatChannel, so both must use the
        // same numbering.
        queue.ChatChannel = (ENUM_ChatChannel)MUVoiceManager.GetInstance().ChatChanel ;
        queue.VType = VoiceType.Normal;
        queue.length = 0;
        return queue;
    }

    public override string ToString()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append("ChatChannel:").Append(ChatChannel).Append("   ");
        sb.Append("IsXiaLaBa:").Append(IsXiaLaBa).Append("   ");
        sb.Append("VType:").Append(VType).Append("   ");
        sb.Append("UpLoadFinish:").Append(UpLoadFinish).Append("   ");
        sb.Append("discard:").Append(discard).Append("   ");
        sb.Append("TranslateFinish:").Append(TranslateFinish).Append("   ");
        sb.Append("translateMsg:").Append(translateMsg).Append("   ");
        sb.Append("fileID:").Append(fileID).Append("   ");
        sb.Append("length:").Append(length).Append("   ");
        return sb.ToString();
    }
}
