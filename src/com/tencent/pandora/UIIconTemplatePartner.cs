/*
 * Gets an icon template object from Pandora.Instance for a goods string and flag, and parents it
 * under this GameObject. GenerateIconTemplate stores it in templateGameObject, which
 * ClearIconTemplate later detaches and destroys.
 */
using UnityEngine;

namespace com.tencent.pandora {
    public class UIIconTemplatePartner : MonoBehaviour {
		public int isNeed ;
		public string goodStr = string.Empty;
		public GameObject templateGameObject;

		public void GenerateIconTemplate(string goodStr, int isNeed)
		{
			templateGameObject = Pandora.Instance.GetIconTemplate(gameObject, goodStr, isNeed);
			SetParent(templateGameObject, gameObject);
		}

		private void SetParent(GameObject child, GameObject parent)
		{
			// A null template or parent is only logged, so the template stays unparented.
			if (child == null)
			{
				Logger.LogError("UIIconTemplatePartner：源节点不存在");
				return;
			}
			if (parent == null)
			{
				Logger.LogError("UIIconTemplatePartner：父节点不存在");
				return;
			}
			child.transform.SetParent(parent.transform);
			// Resetting the local transform puts the template at the parent's origin, with unit
			// scale and no rotation.
			child.transform.localPosition = Vector3.zero;
			child.transform.localScale = Vector3.one;
			child.transform.localRotation = Quaternion.identity;
		}

		public void ClearIconTemplate()
		{
			if (templateGameObject != null)
			{
				// Destroy takes effect at the end of the frame, so detaching first removes the
				// template from the hierarchy at once.
				templateGameObject.transform.SetParent(null);
				GameObject.Destroy(templateGameObject);
			}
		}
    }
}
