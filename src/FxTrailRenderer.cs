/*
 * Builds a ribbon mesh that follows a head transform, on a separate object that this component
 * creates and owns. Cross-sections are stored as left/right vertex pairs with the newest first,
 * and key points record where each cross-section was laid down and when it expires. Each time the
 * head moves one segment length, Update adds a key point and shifts the vertex pairs back by one.
 * It then trims the tail by maximum length or by lifetime and collapses the unused pairs onto the
 * tail end.
 */
using UnityEngine;
using System.Collections.Generic;

public class FxTrailRenderer:MonoBehaviour{

    /// <summary>
    /// A recorded cross-section: its edge and centre positions, its expiry time, and the vertex
    /// pair (segIndex) it currently occupies.
    /// </summary>
    class TrailKeyPoint
    {
        public Vector3 posLeft;
        public Vector3 posCenter;
        public Vector3 posRight;
        public Vector3 forward;
        public float endTime;
        public int segIndex;
    }

    public Material material;
    public float width = 0.3f;
    public float lifeTime = 1f;
    public float maxLength = 3f;
    public float maxSegmentLength = 0.1f;
    public float checkInterval = 0.1f;
    public Transform mTrailHeader;
    public RuntimeAnimatorController animator;
    List<TrailKeyPoint> mTrailKeyPoints=new List<TrailKeyPoint>();

    GameObject mTrailObject;
    float mNextCheckTime=0;
    MeshRenderer mRenderer;
    Mesh mTrailMesh;
    Vector3[] mVertBuffer;
    Vector2[] mUVBuffer;
    int[] mIndexBuffer;
    int mSegCount=0;

    void Awake()
    {
        // The trail object sits at the origin with identity rotation and unit scale, so the mesh
        // vertices are effectively world positions.
        mTrailObject=new GameObject("Trail");
        mTrailObject.transform.position=Vector3.zero;
        mTrailObject.transform.rotation=Quaternion.identity;
        mTrailObject.transform.localScale=Vector3.one;
        mTrailMesh=new Mesh();
        mTrailMesh.name="Trail";
        mTrailMesh.MarkDynamic();
        mRenderer=mTrailObject.AddComponent<MeshRenderer>();
        material.shader=Shader.Find(material.shader.name);
        mRenderer.sharedMaterial=material;
        MeshFilter mf=mTrailObject.AddComponent<MeshFilter>();
        mf.sharedMesh=mTrailMesh;
        Animator animator=mTrailObject.AddComponent<Animator>();
        animator.runtimeAnimatorController=this.animator;
        // The segment count is the length budget divided by the segment length, truncated; for
        // example, 2 / 0.5 gives 4 segments, 10 vertices and 24 indices.
        mSegCount=(int)(maxLength/maxSegmentLength);
        mVertBuffer=new Vector3[(mSegCount+1)*2];
        mUVBuffer=new Vector2[(mSegCount+1)*2];
        mIndexBuffer=new int[mSegCount*6];
        // Each segment joins pair i to pair i+1 with two triangles: (2i, 2i+1, 2i+2) and (2i+3,
        // 2i+2, 2i+1).
        for(int i=0;i<mSegCount;++i)
        {
            mIndexBuffer[i*6+0]=i*2;
            mIndexBuffer[i*6+1]=i*2+1;
            mIndexBuffer[i*6+2]=i*2+2;
            mIndexBuffer[i*6+3]=i*2+3;
            mIndexBuffer[i*6+4]=i*2+2;
            mIndexBuffer[i*6+5]=i*2+1;
        }
        mTrailMesh.vertices=mVertBuffer;
        mTrailMesh.uv=mUVBuffer;
        mTrailMesh.SetIndices(mIndexBuffer,MeshTopology.Triangles,0);
    }

    void OnEnable()
    {
        if(mRenderer)
            mRenderer.enabled=true;
    }

    void OnDisable()
    {
        if(mRenderer)
            mRenderer.enabled=false;
        // Dropping all key points and zeroing the vertices makes the next Update start a fresh
        // trail through the empty-list branch.
        mTrailKeyPoints.Clear();
        for(int i=0;i<=mSegCount;++i)
        {
            mVertBuffer[i*2]=Vector3.zero;
            mVertBuffer[i*2+1]=Vector3.zero;
        }
        mTrailMesh.vertices=mVertBuffer;
    }

    void OnDestroy()
    {
        // The mesh and the trail object are not children of this object, so they are destroyed
        // here explicitly.
        GameObject.Destroy(mTrailMesh);
        GameObject.Destroy(mTrailObject);
    }

    void Update()
    {
        if(!mTrailHeader)
            return;

        mNextCheckTime=Time.time+checkInterval;
        if(mTrailKeyPoints.Count==0)
        {
            //add header
            Vector3 left=mTrailHeader.position - mTrailHeader.right*0.5f*width;
            Vector3 right=mTrailHeader.position + mTrailHeader.right*0.5f*width;
            mTrailKeyPoints.Add(new TrailKeyPoint{
                posCenter = mTrailHeader.position,
                posLeft=left,
                posRight=right,
                forward=mTrailHeader.forward,
                endTime=Time.time+lifeTime,
                segIndex=0});
            // Every pair starts at the head, so the strip has zero area until it moves; u runs
            // from 0 at the head to 1 at the far end, and v runs from 0 on the left edge to 1 on
            // the right.
            for(int i=0;i<=mSegCount;++i)
            {
                mVertBuffer[i*2]=left;
                mVertBuffer[i*2+1]=right;
                float u=(float)i/(float)mSegCount;
                mUVBuffer[i*2+0]=new Vector2(u,0);
                mUVBuffer[i*2+1]=new Vector2(u,1);
            }
            mTrailMesh.vertices=mVertBuffer;
            mTrailMesh.uv=mUVBuffer;
            return;
        }
        else
        {
            TrailKeyPoint kp0=mTrailKeyPoints[0];
            float delta=((mTrailHeader.position-kp0.posCenter)).magnitude;
            if(delta>=maxSegmentLength)
            {
                //add node
                int newSegCount=1;
                // This is the right-vertex index of the oldest key point, taken before the indices
                // shift.
                int oldEndIndex=mTrailKeyPoints[mTrailKeyPoints.Count-1].segIndex*2 + 1;
                // Every key point moves back one pair; the first one to reach mSegCount is kept as
                // the tail and all older ones are dropped, which caps the trail length.
                for(int i=0;i<mTrailKeyPoints.Count;++i)
                {
                    mTrailKeyPoints[i].segIndex+=newSegCount;
                    if(mTrailKeyPoints[i].segIndex>=mSegCount)
                    {
                        mTrailKeyPoints.RemoveRange(i+1,mTrailKeyPoints.Count-i-1);
                        break;
                    }
                }


                // The edge axis is the right vector of a rotation that turns forward onto the
                // movement direction, rolled by the head's z angle.
                Quaternion trailZRot=Quaternion.Euler(0,0,mTrailHeader.eulerAngles.z);
                Vector3 direction=(mTrailHeader.position-kp0.posCenter).normalized;
                Quaternion quat=trailZRot*Quaternion.FromToRotation(Vector3.forward,direction);
                Vector3 axis=quat*Vector3.right;
                Vector3 left=mTrailHeader.position - axis * 0.5f * width;
                Vector3 right=mTrailHeader.position + axis * 0.5f * width;
                TrailKeyPoint kp=new TrailKeyPoint{
                    posCenter=mTrailHeader.position,
                    posLeft=left,
                    posRight=right,
                    forward = mTrailHeader.forward,
                    endTime=Time.time+lifeTime,
                    segIndex=0};
                mTrailKeyPoints.Insert(0,kp);

                //update buffer
                int pindex=newSegCount*2;
                // Copying from the end backwards moves each pair two slots before it is
                // overwritten; pairs pushed past the buffer end are lost.
                for(int i=oldEndIndex;i>=0;--i)
                {
                    int newIndex=i+pindex;
                    if(newIndex<mVertBuffer.Length)
                        mVertBuffer[newIndex]=mVertBuffer[i];
                }
                if(newSegCount==1)
                {
                    mVertBuffer[0]=kp.posLeft;
                    mVertBuffer[1]=kp.posRight;
                }
            }
        }

        // A lone key point has its expiry reset to now every frame, so the strict comparison below
        // never removes it.
        if(mTrailKeyPoints.Count==1)
            mTrailKeyPoints[0].endTime=Time.time;
        bool isShortenByTimeOut=false;
        // This is the first vertex after the oldest key point's pair; everything from here on is
        // collapsed onto that pair unless the slide below moves it.
        int startIndex=(mTrailKeyPoints[mTrailKeyPoints.Count-1].segIndex+1)*2;
        // The first expired key point counted from the head becomes the tail, and every older one
        // is dropped.
        for(int i=0;i<mTrailKeyPoints.Count;++i)
        {
            if(mTrailKeyPoints[i].endTime<Time.time)
            {
                isShortenByTimeOut=true;
                mTrailKeyPoints.RemoveRange(i+1,mTrailKeyPoints.Count-i-1);
                break;
            }
        }
        if(isShortenByTimeOut&&mTrailKeyPoints.Count>1)
        {
            //slide
            TrailKeyPoint kpEnd=mTrailKeyPoints[mTrailKeyPoints.Count-1];
            TrailKeyPoint kpLast=mTrailKeyPoints[mTrailKeyPoints.Count-2];
            int segDelta=kpEnd.segIndex - kpLast.segIndex;
            // This is the fraction of the time between the two expiries that has already passed;
            // kpLast has not expired, so the value stays within 0..1 when the two times differ.
            // For example, end times 10 and 10.5 at time 10.2 give 0.4; with segIndex 5 and 3,
            // segIndex = 3 + (int)0.8 + 1 = 4.
            float ratio=(Time.time-kpEnd.endTime)/(kpLast.endTime-kpEnd.endTime);
            int segIndex = kpLast.segIndex + (int)(segDelta*ratio) + 1;
            if(segIndex>kpEnd.segIndex)
                segIndex=kpEnd.segIndex;
            // The tail pair is interpolated toward the newer key point, so the end shrinks
            // smoothly instead of jumping a whole key point at once.
            mVertBuffer[segIndex*2]=Vector3.Lerp(kpEnd.posLeft,kpLast.posLeft,ratio);
            mVertBuffer[segIndex*2+1]=Vector3.Lerp(kpEnd.posRight,kpLast.posRight,ratio);
            startIndex=(segIndex+1)*2;
        }

        //scroll Vertex
        for(int i=startIndex;i<mVertBuffer.Length;i+=2)
        {
            // The ascending copy spreads the tail pair into every later slot, giving the unused
            // remainder zero area.
            mVertBuffer[i]=mVertBuffer[i-2];
            mVertBuffer[i+1]=mVertBuffer[i-1];
        }
        mTrailMesh.vertices=mVertBuffer;        
    }

}
