/*
 * On Start, gives each shared material on every renderer under this object the shader named like
 * its current one plus "ForUI" when that exists, otherwise looks the same name up again.
 */
using UnityEngine;

public class LoadUIShaderAgain : MonoBehaviour {


	// Use this for initialization
	void Start () {
				

		Renderer[] renders = this.gameObject.GetComponentsInChildren<Renderer>();

		for (int j = 0; j < renders.Length; j++) {
			for(int i = 0; i < renders[j].sharedMaterials.Length; i++){
				string shaderName = renders[j].sharedMaterials[i].shader.name;
				if(Shader.Find(shaderName+"ForUI") != null)
				{
					renders[j].sharedMaterials[i].shader = Shader.Find(shaderName+"ForUI");
				}
				else
				{
					renders[j].sharedMaterials[i].shader = Shader.Find(shaderName);
				}

				shaderName = renders[j].sharedMaterials[i].shader.name;
				if(shaderName.EndsWith("ErrorShader"))
				{
				}
			}
		}		
	}
	
	// Update is called once per frame
	void Update () {
		// Destroys only this component, on its first Update, so the shader swap runs once.
		GameObject.Destroy (this);
	}

}
