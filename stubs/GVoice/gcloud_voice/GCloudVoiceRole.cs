// Stand-in for the GVoice voice SDK: the part a member takes in a national room.
namespace gcloud_voice
{
    public enum GCloudVoiceRole
    {
        AUDIENCE = 2,
    }
}
