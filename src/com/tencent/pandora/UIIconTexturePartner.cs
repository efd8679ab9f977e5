/*
 * Loads an icon by path through Pandora.Instance.GetIcon and assigns it to this GameObject's
 * UITexture. If the first load returns null, it tries defaultTexturePath. Awake loads whatever
 * paths are already set, and the public ApplyTexture replaces both paths and loads again.
 */
using System;
using UnityEngine;

namespace com.tencent.pandora {
    public class UIIconTexturePartner : MonoBehaviour {
		public string texturePath;
		public string defaultTexturePath;

		void Awake()
		{
			ApplyTexture();
		}

		private void LoadTexture(string path, Action<Texture2D> loadIconCallback)
		{
			Pandora.Instance.GetIcon(path, loadIconCallback);
		}

		public void ApplyTexture(string path, string defaultPath = "")
		{
			texturePath = path;
			defaultTexturePath = defaultPath;
			ApplyTexture();
		}

		private void ApplyTexture()
		{
			// With an empty texturePath nothing is loaded, so the default is not tried either.
			if (!string.IsNullOrEmpty(texturePath))
			{
				LoadTexture(texturePath, new Action<Texture2D>(LoadIconCallback));
			}
		}

		private void LoadIconCallback(Texture2D iconTexture)
		{
			if (iconTexture != null)
			{
				SetUITexture(iconTexture);
				return;
            }
            // The default is requested even when defaultTexturePath is empty.
            LoadTexture(defaultTexturePath, new Action<Texture2D>(LoadDefaultIconCallback));
		}

		private void LoadDefaultIconCallback(Texture2D iconTexture)
		{
			// If the default load also returns null, the current texture stays unchanged.
			if (iconTexture != null)
			{
				SetUITexture(iconTexture);
			}
		}

		void SetUITexture(Texture2D iconTexture)
		{
			UITexture icon = gameObject.GetComponent<UITexture> ();
			// Without a UITexture component, the loaded texture is dropped.
			if (icon != null) {
				icon.mainTexture = iconTexture;
            }
        }
    }
}
