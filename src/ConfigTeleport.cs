/*
 * Builds a GTeleport from one teleport XML element. It takes the resource name from the matching
 * DecorationVO config row, then copies destination, position, radius, tip, type, visibility,
 * config id and speed from the element's attributes. It returns null when the element has no
 * usable Code or no config row matches.
 */
using AldaRix.Drawing;
using AldaRix.GameEngine.Teleport;
using Mellalia.Xml;
using UnityEngine;
using AldaRix.GameEngine.Common;
using AldaRix.GameEngine.Logic;
using AldaRix.GameEngine.Network;

public class ConfigTeleport
{
    public static AldaRix.GameEngine.Teleport.GTeleport GetTeleport(XElement teleXml, int codeID = 0)
    {
        int iCode = XmlManager.GetXElementAttributeInt(teleXml, "Code");
        // A Code of -1 is treated as missing, so the element yields no teleport.
        if (iCode == -1)
        {
            return null;
        }
        DecorationVO data = null;
        // A nonzero codeID replaces the element's Code for the config lookup, but Code must still
        // be present to get past the check above.
        if (0 == codeID)
            data = ConfigVO<DecorationVO>.Instance.GetData(iCode);
        else
            data = ConfigVO<DecorationVO>.Instance.GetData(codeID);
        if (data == null)
        {
            return null;
        }
        GTeleport gTele = new GTeleport(data.ResName);
        int k = XmlManager.GetXElementAttributeInt(teleXml, "Key");
        gTele.Name = string.Concat("Teleport", k);
        // Name keeps the full Key value, while the byte cast keeps only its low eight bits in Key.
        gTele.Key = (byte)k;
        gTele.To = XmlManager.GetXElementAttributeInt(teleXml, "To");
        gTele.ToX = XmlManager.GetXElementAttributeInt(teleXml, "ToX");
        gTele.ToY = XmlManager.GetXElementAttributeInt(teleXml, "ToY");
        gTele.ToDirection = (double)XmlManager.GetXElementAttributeDouble(teleXml, "ToDirection");
        gTele.Coordinate = new Point(XmlManager.GetXElementAttributeInt(teleXml, "X"), XmlManager.GetXElementAttributeInt(teleXml, "Y"));
        gTele.Radius = (double)XmlManager.GetXElementAttributeDouble(teleXml, "Radius");
        gTele.Tip = XmlManager.GetXElementAttributeStr(teleXml, "Tip");
        gTele.Type = XmlManager.GetXElementAttributeInt(teleXml, "Type");
        // Any nonzero Show value, -1 included, counts as visible.
        gTele.Show = ((0 != XmlManager.GetXElementAttributeInt(teleXml, "Show")) ? true : false);
        int configId = XmlManager.GetXElementAttributeInt(teleXml, "ConfigID");
        // -1 is read as absent here: ConfigID falls back to 1, and Speed below falls back to the
        // JumpSpeed system parameter.
        gTele.ConfigID = (-1 != configId) ? configId : 1;
        int speed = XmlManager.GetXElementAttributeInt(teleXml, "Speed");
        gTele.Speed = (-1 != speed) ? speed : ConfigSystemParam.GetSystemParamIntNumByName("JumpSpeed");
        return gTele;
    }
}
