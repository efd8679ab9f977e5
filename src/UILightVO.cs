/*
 * Holds a UI light row, converting the "R,G,B" attribute from 0 to 255 into a Unity Color.
 */
using AldaRix.GameEngine.Data;
using Mellalia.Xml;

using UnityEngine;

//灯光颜色，灯光强度
public class UILightVO : TableVO
{
    public Color LightColor;
    public float Intensity;

    public override void CopyFrom(XElement xml)
    {
        xml.ParseInt("ID", ref ID);
        string strNum = xml.GetAttributeStr("LightColor");
        string[] arrNum = strNum.Split(',');
        // Example: "255,128,0" gives (1, about 0.502, 0). At least three parts are needed, and
        // alpha is left at Color's default.
        LightColor = new Color(float.Parse(arrNum[0]) / 255f, float.Parse(arrNum[1]) / 255f, float.Parse(arrNum[2]) / 255f);
        // -1 is the value used when the Intensity attribute is absent.
        Intensity = xml.GetAttributeFloat("Intensity", -1.0f);
    }

    public static UILightVO GetDefault()
    {
        // Row ID 0 serves as the default light.
        return ConfigVO<UILightVO>.Instance.GetData(0);
    }
}
