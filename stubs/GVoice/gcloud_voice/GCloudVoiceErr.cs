// Stand-in for the GVoice voice SDK: the codes the engine's calls return.
namespace gcloud_voice
{
    public enum GCloudVoiceErr
    {
        GCLOUD_VOICE_SUCC = 0,
        GCLOUD_VOICE_NO_ENGINE = 1,
    }
}
