/*
 * Copies the server addresses from a version answer into two places: the Info element of the
 * version XML and Global.RootParams. Each address goes through ResetVersionParam, which writes the
 * same name and value to both targets and skips whichever target is missing.
 */
using Mellalia.Xml;
using Server.Data;
using AldaRix.GameEngine.Logic;

namespace AldaRix.GameFramework.Logic
{
    public partial class UpdateGame
    {
        /// <summary>
        /// Writes the addresses of the version answer into the Info element of the version XML
        /// and into the start parameters, where GetXapParamByName reads them.
        /// </summary>
        public static void ResetVersionXMLByBufferData(XElement versionXml, VersionInfoData data)
        {
            if (data == null)
            {
                return;
            }
            ResetVersionParam(versionXml, "voiceserverip", data.voiceserverip);
            ResetVersionParam(versionXml, "verifyaccountserverip", data.verifyaccountserverip);
            ResetVersionParam(versionXml, "payserverip", data.payserverip);
            ResetVersionParam(versionXml, "serverlisturl", data.serverlisturl);
            ResetVersionParam(versionXml, "queueserverlisturl", data.queueserverlisturl);
            ResetVersionParam(versionXml, "serverlisturlsecond", data.serverlisturlsecond);
        }

        private static void ResetVersionParam(XElement versionXml, string name, string value)
        {
            // A null value leaves both targets as they were, while an empty string is still
            // written.
            if (value == null)
            {
                return;
            }
            // Without version XML or its Info element, the value still reaches RootParams.
            if (versionXml != null)
            {
                XElement info = XmlManager.GetXElement(versionXml, "Info");
                if (info != null)
                {
                    info.AppendAttribute(name, value);
                }
            }
            if (Global.RootParams != null)
            {
                Global.RootParams[name] = value;
            }
        }
    }
}
