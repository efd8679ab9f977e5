/*
 * Shows one of three luck sprites on a tip popup, chosen from an index and a text. InitData
 * decides whether anything is shown. ShowXingYunSprite picks the sprite by the last character of
 * its string and, for sprites 2 and 3, toggles two effect children on a passed object. showXingYun
 * then hides all three sprites after two seconds.
 */
using UnityEngine;
using System.Collections;

public class TipsUI : MonoBehaviour {

	public UILabel tipsLabel;
	public UISprite BaoJiSpr;
	public UILabel BosJiLabel1;

	public UILabel BosJiLabel2;

	public GameObject BaoJiObj;

	public GameObject m_baoshi_tisheng_02;

	public GameObject m_baoshi_tisheng_03;

	void Start () {
		BaoJiObj.SetActive(false);
	}

	public UISprite xingyun1;
	public UISprite xingyun2;
	public UISprite xingyun3;

	/// <summary>
	/// Index 1 shows a sprite only when txt ends in 1, 2 or 3, and the sprite shown is always the
	/// one for "1". Indexes 2 and 3 need txt to contain the localized string. For any other index
	/// the number's last digit decides: 12 shows sprite 2, while 4 shows none and only resets the
	/// positions.
	/// </summary>
	public void InitData (int index, string txt="",GameObject missu=null) {
		if (index==1) {
			if (txt.EndsWith("1"))
			{
				ShowXingYunSprite(index.ToString(),missu);
			}
			else if(txt.EndsWith("2"))
			{
				ShowXingYunSprite(index.ToString(),missu);
			}
			else if(txt.EndsWith("3"))
			{
				ShowXingYunSprite(index.ToString(),missu);
			}
		}else if(index==2){
			StartCoroutine ("Obj2");

			if(txt.Contains(Localization.Get("STR_XINGYUN5625")))
			{
				ShowXingYunSprite(index.ToString(),missu);
			}
		}
		else if(index==3)
		{
			StartCoroutine ("Obj3");

			if(txt.Contains(Localization.Get("STR_XINGYUN5625")))
			{
				ShowXingYunSprite(index.ToString(),missu);
			}
		}
		else {
			ShowXingYunSprite(index.ToString(),missu);
		}
	}

	/// <summary>
	/// For endings 2 and 3, heartless must be non-null and have children named "BaoJiEffect" and
	/// "BaoJiEffectdDa"; 2 turns on the first and 3 the second.
	/// </summary>
	void ShowXingYunSprite(string txt,GameObject heartless=null)
	{
		if (txt.EndsWith("1")) {
			xingyun1.gameObject.SetActive(true);
			// Each call starts its own timer, so one still pending from an earlier call can hide a
			// newly shown sprite before its two seconds are up.
			StartCoroutine ("showXingYun");
		}else if (txt.EndsWith("2")) {
			xingyun2.gameObject.SetActive(true);
			StartCoroutine ("showXingYun");
			heartless.transform.Find ("BaoJiEffect").gameObject.SetActive (true);
			heartless.transform.Find ("BaoJiEffectdDa").gameObject.SetActive (false);
		} else if (txt.EndsWith("3")) {
			xingyun3.gameObject.SetActive(true);
			StartCoroutine ("showXingYun");
			heartless.transform.Find ("BaoJiEffect").gameObject.SetActive (false);
			heartless.transform.Find ("BaoJiEffectdDa").gameObject.SetActive (true);
		}
	
		// All three positions are reset whether or not any sprite was shown.
		xingyun1.gameObject.transform.localPosition=new Vector3(0, 0, 0 );
		xingyun2.gameObject.transform.localPosition=new Vector3(0, 0, 0 );
		xingyun3.gameObject.transform.localPosition=new Vector3(0, 0, 0 );
	}

	IEnumerator Obj2()
	{
		yield return new WaitForSeconds(2.5f);

	}
	IEnumerator Obj3()
	{
		yield return new WaitForSeconds(2.5f);

	}


	/// <summary>
	/// Hides all three sprites together, whichever one was shown; ShowXingYunSprite turns them back on.
	/// </summary>
	IEnumerator showXingYun () {
		yield return new WaitForSeconds(2);
		xingyun1.gameObject.SetActive(false);
		xingyun2.gameObject.SetActive(false);
		xingyun3.gameObject.SetActive(false);
	}

}
