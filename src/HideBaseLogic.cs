/*
 * Hides or shows the inherited aTmUIPanel by toggling it and moving it far off or back to origin,
 * recording which in isHide.
 */
using UnityEngine;

using AldaRix.UIEngine;


	
public abstract class HideBaseLogic:SelroRel
{
	public bool isHide;
	
	public void HideControl()
	{
		if(aTmUIPanel == null)return;
		
		isHide = true;
		
		aTmUIPanel.gameObject.SetActive(false);
		aTmUIPanel.transform.localPosition = new Vector3(50000f,60000,30000);
	}
	
	public void ShowControl()
	{
		// Does nothing while UISceneManager.Instance.IsShow is true, leaving isHide unchanged.
		if(aTmUIPanel == null || UISceneManager.Instance.IsShow)return;
		
		isHide = false;
		
		aTmUIPanel.gameObject.SetActive(true);
		aTmUIPanel.transform.localPosition = Vector3.zero;
	}
}
