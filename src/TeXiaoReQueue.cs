/*
 * On enable, finds the nearest UIPanel above this object, adds the object to that panel's
 * reQueueObj list and sets the render queue of every material on this object's renderers, inactive
 * children included, relative to the panel's startingRenderQueue, then marks the panel dirty.
 */
using UnityEngine;

public class TeXiaoReQueue : MonoBehaviour {

	public int renderQueueOffset = 0;

	void OnEnable()
	{
		UIPanel aPanel = null;
		Transform parent = null;

		Transform t = this.transform;
		do
		{
			parent = t.parent;
			if(null != parent)
			{
				aPanel = parent.GetComponentInParent<UIPanel>();
				if(null != aPanel)
				{
					aPanel.reQueueObj.Add (this.gameObject);

                    Renderer[] renderers = this.transform.GetComponentsInChildren<Renderer>(true);
                    foreach (Renderer renderer in renderers)
                    {
                        Material[] mats = renderer.gameObject.GetComponent<Renderer>().materials;
                        for (int i = 0; i < mats.Length; i++)
                        {
                        if (mats[i].shader.name.Contains("Artist/Tint Particle"))
                        {
                            // Example: startingRenderQueue 3000, renderQueueOffset 2 and a
                            // material _QueueOffset of 3 give 3006; materials with other shaders
                            // get 3002.
                            mats[i].renderQueue = aPanel.startingRenderQueue + renderQueueOffset + mats[i].GetInt("_QueueOffset") + 1;
                        }
						else
						{
							mats[i].renderQueue = aPanel.startingRenderQueue + renderQueueOffset;
						}
					}

                    }


					aPanel.SetDirty ();

                    break;
				}
				else
				{
					t = parent;
				}
			}
		}while(null != parent);
	}
}
