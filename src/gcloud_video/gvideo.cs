/*
 * Declares an abstract video-engine contract as a Unity component, a static accessor for it, and
 * the one concrete engine. GVideo.GetEngine hands out GVideoEngine.Instance, which finds an engine
 * already in the scene or creates a persistent GameObject hosting one, and returns null once any
 * engine has been destroyed. Unity's OnGUI callback on the engine calls Render on each GUI pass.
 * The nested NoticeMessage decodes a flat binary record of integers, a length-prefixed string and
 * a length-prefixed payload. The engine's overrides return success codes and do no other work.
 */
using System;
using System.Diagnostics;
using System.Text;
using UnityEngine;

namespace gcloud_video {
    /// <summary>
    /// Derives from MonoBehaviour, so every implementation is a component that must live on a
    /// GameObject rather than being constructed on its own.
    /// </summary>
    public abstract class IGVideo:MonoBehaviour {
		public abstract GVideoErrno Init();
		public abstract GVideoErrno Deinit();

		public abstract void Poll();

		//live
		public abstract GVideoErrno SetLiveURL(string URL);
		public abstract GVideoErrno StartLive();
		public abstract GVideoErrno StopLive();


		//live frame
		public abstract GVideoErrno SetLiveFrame(float x, float y, float width, float height);

		/// <summary>
		/// GVideoEngine calls this from OnGUI, so it runs once per GUI event rather than once per
		/// frame.
		/// </summary>
		public abstract GVideoErrno Render();


		public abstract GVideoErrno SetReportInfo(string appid, string roomid, string anchorqq, string uin, string roomname);

		public abstract IntPtr  GetExtensionPluginContext();
	}

	public class GVideo {

        [System.Diagnostics.DebuggerHidden]
		public static IGVideo GetEngine() {
			// Goes through the Instance getter, so callers can receive null after an engine has
			// been destroyed.
			return GVideoEngine.Instance;
		}
	}

    public class GVideoEngine : IGVideo
    {

        /// <summary>
        /// Serialises the lookup and creation in Instance so that concurrent callers see a single
        /// cached engine.
        /// </summary>
        private static object _lock = new object();

        private static GVideoEngine _instance;

        /// <summary>
        /// Static and only ever set to true (in OnDestroy), so once set it stays set for the rest
        /// of the run.
        /// </summary>
        private static bool applicationIsQuitting = false;

        public static GVideoEngine Instance
        {
            [DebuggerHidden]
            get
            {
                // Returns null instead of creating a new host object during shutdown.
                if (applicationIsQuitting)
                {
                    UnityEngine.Debug.Log("[Singleton] Instance '" + typeof(GVideoEngine) + "' already destroyed on application quit." + " Won't create again - returning null.");
                    return null;
                }

                lock (_lock)
                {
                    if (_instance == null)
                    {
                        // Looks first for an engine that is already present in the loaded scenes.
                        _instance = (GVideoEngine)FindObjectOfType(typeof(GVideoEngine));

                        // With several engines present, the one found above is returned as is, and
                        // the creation and logging below are skipped.
                        if (FindObjectsOfType(typeof(GVideoEngine)).Length > 1)
                        {
                            UnityEngine.Debug.Log("[Singleton] Something went really wrong " +
                                " - there should never be more than 1 singleton!" +
                                " Reopenning the scene might fix it.");
                            return _instance;
                        }

                        if (_instance == null)
                        {
                            // No engine exists, so one is created on a new GameObject and marked
                            // DontDestroyOnLoad so that it survives scene changes.
                            GameObject singleton = new GameObject();
                            _instance = singleton.AddComponent<GVideoEngine>();
                            singleton.name = "GVideoEngine";
                            DontDestroyOnLoad(singleton);

                            UnityEngine.Debug.Log
                            ("[Singleton] An instance of " + typeof(GVideoEngine) +
                                " is needed in the scene, so '" + singleton +
                                "' was created with DontDestroyOnLoad.");
                        }
                        else
                        {
                            UnityEngine.Debug.Log("[Singleton] Using instance already created: " +
                                _instance.gameObject.name);
                        }
                    }

                    // Later calls skip the scene search because _instance is cached.
                    return _instance;
                }
            }
        }

        public void OnDestroy()
        {
            applicationIsQuitting = true;
        }

        public void OnGUI()
        {
            Render();
        }

        /// <summary>
        /// The custom buffer is allocated once with 2048 bytes and reused across parses; datalen
        /// tells how many of its leading bytes are current.
        /// </summary>
        public class NoticeMessage
        {
            public int what;
            public int intArg1;
            public int intArg2;
            public string strArg;
            public byte[] custom;
            public int datalen;

            public NoticeMessage()
            {
                what = -1;
                intArg1 = 0;
                intArg2 = 0;
                strArg = string.Empty;
                datalen = 0;
                custom = new byte[2048];
            }

            /// <summary>
            /// Resets the scalar fields but leaves the bytes in custom in place; datalen of zero
            /// marks them as stale.
            /// </summary>
            public void clear()
            {
                what = -1;
                intArg1 = 0;
                intArg2 = 0;
                strArg = string.Empty;
                datalen = 0;
            }
            /// <summary>
            /// Expected layout: what, intArg1, intArg2, string length, string bytes, payload
            /// length, payload, with the ints read by BitConverter in machine byte order. For
            /// example, with the string "ok" and a 3-byte payload, the string sits at offset 16,
            /// datalen at 18, the payload at 22, for 25 bytes in total.
            /// </summary>
            public void ParseFrom(byte[] buf, int buflen)
            {
                int offset = 0;

                // A buffer shorter than one int is only logged, and every field keeps its previous
                // value.
                if (buflen - offset < sizeof(int))
                {
                    UnityEngine.Debug.Log("notifymsg,parse error, buf small then sizeof(int)");
                    return;
                }


                what = BitConverter.ToInt32(buf, offset);
                offset += sizeof(int);

                intArg1 = BitConverter.ToInt32(buf, offset);
                offset += sizeof(int);

                intArg2 = BitConverter.ToInt32(buf, offset);
                offset += sizeof(int);

                int nStrArgLen = BitConverter.ToInt32(buf, offset);
                offset += sizeof(int);
                if (nStrArgLen == 0)
                {
                    strArg = string.Empty;
                }
                else
                {
                    byte[] strbuf = new byte[nStrArgLen];
                    System.Array.Copy(buf, offset, strbuf, 0, nStrArgLen);
                    // Decodes with the platform's default encoding.
                    strArg = System.Text.Encoding.Default.GetString(strbuf);
                }
                // Advancing by the length, even when it is zero, puts datalen directly after the
                // string bytes.
                offset += nStrArgLen;

                datalen = BitConverter.ToInt32(buf, offset);
                offset += sizeof(int);


                // A zero or negative datalen leaves custom untouched; otherwise the payload is
                // copied to the start of custom.
                if (datalen > 0)
                {
                    System.Array.Copy(buf, offset, custom, 0, datalen);
                }
            }
        };

        private int pollBufLen = 2048;
        private byte[] pollBuf;
        private NoticeMessage pollMsg;

        private bool inited;

        public GVideoEngine()
        {
        }

        /// <summary>
        /// Returns GVIDEO_SUCC without setting up anything, as Deinit does.
        /// </summary>
        public override GVideoErrno Init()
        {
            return GVideoErrno.GVIDEO_SUCC;
        }

        public override GVideoErrno Deinit()
        {
            return GVideoErrno.GVIDEO_SUCC;
        }

        public override void Poll()
        {

        }

        // live
        public override GVideoErrno SetLiveURL(string URL)
        {
            return GVideoErrno.GVIDEO_SUCC;
        }

        public override GVideoErrno StartLive()
        {
            return GVideoErrno.GVIDEO_SUCC;
        }

       public override GVideoErrno StopLive()
       {
            return GVideoErrno.GVIDEO_SUCC;
       }

        // live frame
        public override GVideoErrno SetLiveFrame(float x, float y, float width, float height)
        {
            return GVideoErrno.GVIDEO_SUCC;
        }

        /// <summary>
        /// Invoked by OnGUI on every GUI event; it draws nothing and just returns GVIDEO_SUCC.
        /// </summary>
        public override GVideoErrno Render()
        {
            return GVideoErrno.GVIDEO_SUCC;
        }

        // report info
        public override GVideoErrno SetReportInfo(string appid, string roomid, string anchorqq, string uin, string roomname)
        {
            return GVideoErrno.GVIDEO_SUCC;
        }

        public override IntPtr GetExtensionPluginContext() {
            // Callers get a null pointer, so they receive no native plugin context from this
            // engine.
            return IntPtr.Zero;
        }

    };

}
