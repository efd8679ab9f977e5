using UnityEngine;

public partial class ChatUILogic
{
    /// <summary>
    /// Lights the stars of the recording indicator after the microphone level, at least one.
    /// </summary>
    void VoiceSize()
    {
        if (mTMUIStars == null)
            return;
        int level = MUVoice.GetMicLevel() * mTMUIStars.mStars.Count / MUVoiceManager.MaxMicLevel;
        mTMUIStars.Set(Mathf.Max(1, level));
    }

    /// <summary>
    /// Shows the text input (true) or the voice input (false), and the button that switches to the other.
    /// </summary>
    void SwitchTextOrVoice(bool isText)
    {
        if (m_TextContainer != null)
            m_TextContainer.SetActive(isText);
        if (m_VoiceContainer != null)
            m_VoiceContainer.SetActive(!isText);
        if (m_Voice_Button != null)
            m_Voice_Button.gameObject.SetActive(isText);
        if (m_KeyBoard_Button != null)
            m_KeyBoard_Button.gameObject.SetActive(!isText);
    }
}
