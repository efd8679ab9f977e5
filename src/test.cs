using UnityEngine;
using System.Collections.Generic;

public class test : MonoBehaviour {

	public UIPanel panel;
	public List<GameObject> reQueueObj = new List<GameObject>();

	//	refer to nguitools.AddWidget
	// the rendered object dose not fell in DepthBuffer
	// when uipanel.cs refer to comment in Widgets.cs, line 1101-1130
	void Awake(){
		panel.onGeometryUpdated = delegate(){
			if( panel.drawCalls.Count > 0 ){
				for( int i=0;i<reQueueObj.Count;i++){
					// Puts the 3D objects in the queue of the panel's last draw call so they draw
					// with the widgets on top of them.
					reQueueObj[i].GetComponent<MeshRenderer>().material.renderQueue = panel.drawCalls[panel.drawCalls.Count-1].renderQueue;
				}
			}
		};
	}

}
