/*
 * Editor-time tool: ticking startReplaceAtlas or startHandleLabel in the inspector runs the
 * matching pass once, because Update clears the flag first. One pass repoints child sprites from
 * one atlas to another, and the other gives every child label a black shadow.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ReplaceAtlas : MonoBehaviour {

	public bool startReplaceAtlas;
	public bool startHandleLabel;
	public UIAtlas from;
	public UIAtlas to;

	// Update is called once per frame
	void Update () {
		if (startReplaceAtlas) {
			startReplaceAtlas = false;
			HandleReplaceAtlas();
		}

		if (startHandleLabel) {
			startHandleLabel = false;
			HandleLabel();
		}
	}

	void HandleReplaceAtlas ()
	{
		if (from == null) {
			return;
		}
		var sprites = gameObject.GetComponentsInChildren<UISprite>(true);
		for (int i = 0, count = sprites.Length; i < count; ++i)
		{
			var atlas = sprites[i].atlas;
			if (atlas == null) {
				continue;
			}
			// Atlases match by name, not by reference.
			if (atlas.name == from.name) 
			{
				sprites[i].atlas = to;				
			}		
		}
	}

	void HandleLabel()
	{
		var labels = gameObject.GetComponentsInChildren<UILabel>(true);
		for (int i = 0, count = labels.Length; i < count; ++i) {
			labels[i].effectStyle = UILabel.Effect.Shadow;
			labels[i].effectColor = Color.black;
		}
	}
}
