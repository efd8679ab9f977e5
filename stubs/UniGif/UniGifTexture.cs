// Stand-in for the UniGif GIF-player add-on. No GIF is decoded on this host: the coroutine ends at once and the
// texture it was given is left as it is.
using System.Collections;
using UnityEngine;

public class UniGifTexture : MonoBehaviour
{
    public UITexture rawImage;

    public IEnumerator SetGifFromBytesCoroutine(byte[] bytes, bool autoPlay = false)
    {
        yield break;
    }

    public void Stop()
    {
    }
}
