// Stand-in for the GVoice voice SDK: the modes a voice engine runs in.
namespace gcloud_voice
{
    public enum GCloudVoiceMode
    {
        RealTime,
        Messages,
        Undefine,
    }
}
