/*
 * Fills four map-type labels, each three localized strings joined by newlines, plus a title label.
 * Start calls InitStr once, and InitStr can be called again to refresh the text.
 */
using UnityEngine;
using AldaRix.GameFramework.Logic;

public class MapMode : MonoBehaviour {

	public UILabel NorMalMap, SportsMap, PKMap, SafetyMap, TitleName;
	// Use this for initialization
	void Start ()
	{
		InitStr();
	}
	
	public void InitStr()
	{
		NorMalMap.text = Localization.Get("STR_PUTONGDITU3043") + "\n" + Localization.Get("STR_ZAICITUJIBAIQI161") + "\n" + Localization.Get("STR_BEIJIBAIWANJIAYOU162");
		SportsMap.text = Localization.Get("STR_JINGJIDITU3046") + "\n" + Localization.Get("STR_ZAICITUJIBAIQI163") + "\n" + Localization.Get("STR_BEIJIBAIWANJIABU164");
		// PK and Sports share the same second-line key, and PK shares its third line with the
		// normal map.
		PKMap.text = Localization.Get("STR_DUIZHANDITU165") + "\n" + Localization.Get("STR_ZAICITUJIBAIQI163") + "\n" + Localization.Get("STR_BEIJIBAIWANJIAYOU162");
		SafetyMap.text = Localization.Get("STR_ANQUANDITU3050") + "\n" + Localization.Get("STR_ZAIBENDITUBUKE3051") + "\n" + Localization.Get("STR_ZAIBENDITUBEIGUAI166");
		TitleName.text = Localization.Get("STR_DITUSHUOMING1655");
	}
}
