/*
 * Shows one of three luck sprites, xingyun1 to xingyun3, for two seconds; for the second and third
 * it also switches between two effect children of an object the caller passes in. InitData decides
 * whether a sprite is shown and which one. ShowXingYunSprite shows that sprite, sets the effects
 * and starts showXingYun, which hides all three sprites after the wait.
 */
using UnityEngine;
using System.Collections;

public class ChiBangTipsUI : MonoBehaviour
{
	public UILabel tipsLabel;

	public UISprite BaoJiSpr;
	public UILabel BosJiLabel1;
	public UILabel BosJiLabel2;
	public GameObject BaoJiObj;

	public GameObject m_baoshi_tisheng_02,m_baoshi_tisheng_03;

	public UISprite  xingyun1,xingyun2,xingyun3;
	// Use this for initialization
	void Start ()
    {
		BaoJiObj.SetActive(false);
    }


	/// <summary>
	/// For index 1 a sprite is shown only when txt ends in 1, 2 or 3, and the sprite shown follows
	/// index, not txt. For 2 and 3 it is shown when txt contains the localized STR_XINGYUN5625
	/// text, and in that case missu must not be null.
	/// </summary>
	public void InitData(int index,string txt="",GameObject missu=null)
	{
		if(index==1)
		{
			if(txt.EndsWith("1"))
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
		}
		else if (index==2)
		{
			// Coroutines are started by method name, so renaming Obj2, Obj3 or showXingYun stops
			// them from starting.
			StartCoroutine("Obj2");
			if(txt.Contains(Localization.Get("STR_XINGYUN5625")))
			{
				ShowXingYunSprite(index.ToString(),missu);
			}
		}
		else if (index ==3)
		{
			StartCoroutine("Obj3");
			if(txt.Contains(Localization.Get("STR_XINGYUN5625")))
			{
				ShowXingYunSprite(index.ToString(),missu);
			}
		}

	}
	void ShowXingYunSprite(string txt,GameObject heartless = null)
	{
		if(txt.EndsWith("1"))
		{
			xingyun1.gameObject.SetActive(true);
			StartCoroutine("showXingYun");
		}
		else if(txt.EndsWith("2"))
		{
			xingyun2.gameObject.SetActive(true);
			StartCoroutine("showXingYun");
			heartless.transform.Find("BaoJiEffect").gameObject.SetActive(true);
			heartless.transform.Find("BaoJiEffectdDa").gameObject.SetActive(false);
		}
		else if(txt.EndsWith("3"))
		{
			xingyun3.gameObject.SetActive(true);
			StartCoroutine("showXingYun");
			heartless.transform.Find("BaoJiEffect").gameObject.SetActive(false);
			heartless.transform.Find("BaoJiEffectdDa").gameObject.SetActive(true);
		}
		// All three sprites are put back at the local origin, whichever one was shown.
		xingyun1.gameObject.transform.localPosition = new Vector3(0,0,0);
		xingyun2.gameObject.transform.localPosition = new Vector3(0,0,0);
		xingyun3.gameObject.transform.localPosition = new Vector3(0,0,0);


	}
	IEnumerator Obj2()
	{
		yield return new WaitForSeconds(2.5f);
	}
	IEnumerator Obj3()
	{
		yield return new WaitForSeconds(2.5f);
	}



	IEnumerator showXingYun()
	{
		yield return new WaitForSeconds(2f);
		xingyun1.gameObject.SetActive(false);
		xingyun2.gameObject.SetActive(false);
		xingyun3.gameObject.SetActive(false);
	}
}
