using System;

namespace GCloud
{
#if UNITY_ANDROID
    class AndroidResourceType
    {
        public const string ID = "id";
        public const string Layout = "layout";
        public const string Drawable = "drawable";
        public const string Menu = "menu";
        public const string String = "string";
        public const string Style = "style";

        public static bool Valied(string typeName)
        {
            if (typeName == ID || typeName == Layout ||
                typeName == Drawable || typeName == Menu ||
                typeName == String || typeName == Style)
            {
                return true;
            }
            return false;
        }
    }
#endif

    public class AndroidResourceTools
    {
#if UNITY_ANDROID
        [System.Runtime.InteropServices.DllImport("gcloud", CallingConvention = System.Runtime.InteropServices.CallingConvention.Cdecl)]
        static extern int gcloud_utils_get_res_id([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]string resName,
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPStr)]string typeName);
#endif

        public static int GetResourceID(string resName, string typeName)
        {
#if UNITY_ANDROID
            if( !AndroidResourceType.Valied(typeName)) {
                return 0;
            }
            return gcloud_utils_get_res_id(resName, typeName);
#else
            return 0;
#endif
        }

    }

    public abstract class ActionBufferBase : ApolloBufferBase
    {
        protected ActionBufferBase()
        {

        }

        protected ActionBufferBase(int action)
        {
            this.action = action;
        }

        int action;

        public int Action
        {
            get { return action; }
            protected set { action = value; }
        }

        protected override void BeforeEncode(ApolloBufferWriter writer)
        {
            writer.Write(this.Action);
        }

        protected override void BeforeDecode(ApolloBufferReader reader)
        {
            reader.Read(ref action);
        }
    }

    public class Action : ActionBufferBase
    {
        public Action():base((int)EAction.INVALID)
        {
        }

        public override void WriteTo(ApolloBufferWriter writer){}
        public override void ReadFrom(ApolloBufferReader reader){}
    };

}
