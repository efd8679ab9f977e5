/*
 * Declares video error codes and broadcast status codes with explicit values that reordering
 * cannot shift. Zero is GVIDEO_SUCC and BSSuccessChose respectively, so a default instance of
 * either enum reads as that member.
 */
using UnityEngine;

namespace gcloud_video
{
	// gvideo错误码

	public enum GVideoErrno
	{
		GVIDEO_SUCC         	    = 0,
		GVIDEO_ARG	       	        = 1,
		GVIDEO_NOINIT              	= 2,
		GVIDEO_NOROOTVC      	    = 3,
		GVIDEO_ALREAD_BEGIN		    = 4,
		GVIDEO_SHOULD_POPSUCC   	= 5,
		GVIDEO_NOT_BEGIN       		= 6,
		GVIDEO_LESS_10 	       		= 7,
		GVIDEO_INVALIED_URL         = 8,
		GVIDEO_OPENURL              = 9,
	}

	public enum BroadcastStatus
	{
		BSSuccessChose          = 0,
		BSSuccessPop            = 1,
		BSUserCancel            = 2,
		BSLoadServicesError     = 3,
		BSSystemError           = 4,
		BSBeginBroadcastError   = 5,
		BSBeginBroadcastSucc    = 6,
		BSFinishBraodcastError  = 7,
		BSFinishBraodcastSucc   = 8,        
	}

}
