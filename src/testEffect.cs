/*
 * Each frame, picks a random decoration code, looks up its config and asks FxResLoader to load
 * that effect near the leader. When a load completes, every shared material of the effect gets the
 * shader Shader.Find returns for the same name.
 */
using System;
using AldaRix.GameEngine.Logic;
using UnityEngine;

public class testEffect : MonoBehaviour
{
	public int maxCount;

	private int[] magicCodes = new int[]
	{
		108,
		109,
		110,
		111,
		112,
		113,
		208,
		209,
		210,
		211,
		212,
		213,
		308,
		309,
		310,
		311,
		312,
		313,
		408,
		409,
		410,
		411,
		412,
		413,
		414,
		415
	};

	private void Update()
	{
		// Integer Random.Range excludes the upper bound, so every index is valid; codes with no
		// config or resource name are skipped.
		int codeIndex = UnityEngine.Random.Range(0, this.magicCodes.Length);
		DecorationVO data = ConfigVO<DecorationVO>.Instance.GetData(this.magicCodes[codeIndex]);
		if (data == null || string.IsNullOrEmpty(data.ResName))
		{
			return;
		}
		FxResLoaderData fxResLoaderData = new FxResLoaderData();
		fxResLoaderData.assetName = data.ResName;
		// Spawns within 6 units of the leader on X and Z, at the leader's height.
		fxResLoaderData.localPosition = Global.Data.GameScene.Leader.The3DGameObject.transform.position + new Vector3(UnityEngine.Random.Range(-6f, 6f), 0f, UnityEngine.Random.Range(-6f, 6f));
		fxResLoaderData.localRotation = Quaternion.identity;
		fxResLoaderData.isLimited = true;
		new FxResLoader(fxResLoaderData, new OnLoadFxResComplete(this.OnLoadFxResComplete));
	}

	private void OnLoadFxResComplete(FxResLoaderData data, GameObject obj)
	{
		Renderer[] componentsInChildren = obj.GetComponentsInChildren<Renderer>();
		Renderer[] renderers = componentsInChildren;
		for (int i = 0; i < renderers.Length; i++)
		{
			Renderer renderer = renderers[i];
			int j = 0;
			int materialCount = renderer.sharedMaterials.Length;
			while (j < materialCount)
			{
				// Materials are shared, so the reassignment affects every renderer that uses them.
				renderer.sharedMaterials[j].shader = Shader.Find(renderer.sharedMaterials[j].shader.name);
				j++;
			}
		}
	}
}
