// Stand-in for the GVoice voice SDK: hands out the voice engine. There is no voice here: the engine
// answers every call with GCLOUD_VOICE_NO_ENGINE and never completes anything; the microphone level
// is 0 (no device).
namespace gcloud_voice
{
    public class GCloudVoice
    {
        private static IGCloudVoice s_Engine;

        public static IGCloudVoice GetEngine()
        {
            if (s_Engine == null)
            {
                s_Engine = new GCloudVoiceEngine();
            }
            return s_Engine;
        }

        private class GCloudVoiceEngine : IGCloudVoice
        {
            private const int NoEngine = (int)GCloudVoiceErr.GCLOUD_VOICE_NO_ENGINE;

            public override event ApplyMessageKeyCompleteHandler OnApplyMessageKeyComplete { add { } remove { } }
            public override event UploadReccordFileCompleteHandler OnUploadReccordFileComplete { add { } remove { } }
            public override event DownloadRecordFileCompleteHandler OnDownloadRecordFileComplete { add { } remove { } }
            public override event PlayRecordFilCompleteHandler OnPlayRecordFilComplete { add { } remove { } }
            public override event JoinRoomCompleteHandler OnJoinRoomComplete { add { } remove { } }
            public override event QuitRoomCompleteHandler OnQuitRoomComplete { add { } remove { } }

            public override int SetAppInfo(string appID, string appKey, string openID) { return NoEngine; }
            public override int Init() { return NoEngine; }
            public override int Poll() { return NoEngine; }
            public override int SetMode(GCloudVoiceMode mode) { return NoEngine; }
            public override int ApplyMessageKey(int msTimeout) { return NoEngine; }
            public override int StartRecording(string filePath) { return NoEngine; }
            public override int StopRecording() { return NoEngine; }
            public override int UploadRecordedFile(string filePath, int msTimeout) { return NoEngine; }
            public override int DownloadRecordedFile(string fileID, string downloadFilePath, int msTimeout) { return NoEngine; }
            public override int PlayRecordedFile(string downloadFilePath) { return NoEngine; }
            public override int StopPlayFile() { return NoEngine; }
            public override int JoinNationalRoom(string roomName, GCloudVoiceRole role, int msTimeout) { return NoEngine; }
            public override int QuitRoom(string roomName, int msTimeout) { return NoEngine; }
            public override int OpenSpeaker() { return NoEngine; }
            public override int CloseSpeaker() { return NoEngine; }
            public override int GetMicLevel() { return 0; }
        }
    }
}
