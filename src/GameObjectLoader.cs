/*
 * Adapts loaded models and effects for display in the game's UI and prepares the data for loading
 * them. UIParticleSize and UIModelDestroyEffect are components: one shrinks particle sizes under
 * the UI layer, and the other destroys attached effect objects when it is removed. UIModelLoader
 * and WeaponResLoader start an instantiation through MuAssetManager when they are constructed,
 * passing their own LoadComplete as the callback. Each LoadComplete adjusts the result before
 * handing it to the caller's delegate. WingsLoadData.SetWingData resolves which goods entry a wing
 * should display, and UnZipFloClass extracts a zip archive into a folder.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using AldaRix.GameEngine.Logic;

/// <summary>
/// Scales the start size of each listed particle system once, in Start, so effects fit the smaller
/// UI scene.
/// </summary>
public class UIParticleSize : MonoBehaviour {
	public ParticleSystem[] ps;
	public float scale = 0.4f;
	void Start () {
		// Only objects whose root is on the "MUUI" layer are scaled; elsewhere sizes stay
		// untouched. With scale 0.4, a start size of 2 becomes 0.8.
		if (ps != null && ps.Length > 0 &&  transform.root.gameObject.layer == LayerMask.NameToLayer("MUUI")) {
			for (int i=0;i<ps.Length;++i) {
				if (ps[i]!=null) {
					ps[i].startSize = scale * ps[i].startSize;
				}
			}
		}
    }
}

/// <summary>
/// Owns a set of effect objects and destroys them together with itself.
/// </summary>
public class UIModelDestroyEffect : MonoBehaviour{

    /// <summary>
    /// 特效数组
    /// </summary>
    [HideInInspector]
    public GameObject[] effectObj;

    /// <summary>
    /// 销毁特效 node货object时的 回调（需要绑定）
    /// </summary>
	public void DestroyEffect()
	{
		// Only this component is destroyed, not its GameObject; that removal triggers OnDestroy
		// below, which then tears down the effects.
		Destroy(this);
	}

    //------------------------------------------以下部分为执行程序------------------------------------------//

    /// <summary>
    /// 当该物体被销毁时的事件回调
    /// </summary>
    void OnDestroy()
    {
		// Each non-null effect GameObject is destroyed, then the array is dropped so the effects
		// are not destroyed twice.
		if (effectObj != null && effectObj.Length > 0) 
        {
			for(int i = 0; i< effectObj.Length; ++i)
			{
				GameObject effect = effectObj[i];
				if(effect != null)
				{
					Destroy(effect);
					effect = null;
				}
			}

			effectObj = null;
		}
    }
}
/// <summary>
/// Request parameters that UIModelLoader keeps and passes back unchanged to the completion
/// delegate.
/// </summary>
public class UIModelLoaderData
{
    public string bundleID;
    public GameObject parent;
    public float scale;
    public bool useOldTransform = false;
    public bool useSoftClipShader = false;
    public string name;
    public bool Move;
    public System.Action<GameObject> callback;
    public int shaderId = -1;
}

public class UIModelLoader
{
	private IEnumerator mLoadCoroutine;
	private bool mStopped = false;

	private OnLoadUIModelComplete mOnLoadComplete;
	private UIModelLoaderData mData;

	/// <summary>
	/// Loading begins right away, so a loader exists only while its request is pending or done.
	/// Stop must later be called with the same bundle ID and callback to cancel it.
	/// </summary>
	public UIModelLoader(UIModelLoaderData data,OnLoadUIModelComplete completeCallback)
	{
		mData = data;
		mOnLoadComplete = completeCallback;

		AldaRix.GameEngine.AssetManagement.MuAssetManager.Instance
			.BeginInstantiate<GameObject>(mData.bundleID,LoadComplete,
			AldaRix.GameEngine.AssetManagement.CacheType.NotCache,
			AldaRix.GameEngine.AssetManagement.CacheType.CacheAutoRelease,
			AldaRix.GameEngine.AssetManagement.CacheType.NotCache);
	}

	/// <summary>
	/// Only stored and exposed here; nothing in this class starts this coroutine or reads Stopped.
	/// </summary>
	public IEnumerator LoadCoroutine
	{
		get{return mLoadCoroutine;}
		set{mLoadCoroutine=value;}
	}

	public bool Stopped
	{
		get{return mStopped;}
		set{mStopped=value;}
	}

	public UIModelLoaderData Data
	{
		get{return mData;}
	}

    /// <summary>
    /// A non-null model with a "Stand" clip is set to loop that clip, so UI previews idle instead
    /// of freezing.
    /// </summary>
    private void LoadComplete(GameObject go)
	{
        if (go)
        {
            Animation ani = go.GetComponent<Animation>();
            if (null != ani && ani.GetClip("Stand") != null)
            {
                ani.wrapMode = WrapMode.Loop;
                ani.CrossFade("Stand");
            }
        }
        // The delegate also runs when the object is null, so callers must handle a failed load.
        if (mOnLoadComplete != null)
        {
            mOnLoadComplete(mData, go);
        }
	}

	public void Stop()
	{
		AldaRix.GameEngine.AssetManagement.MuAssetManager.Instance
			.StopInstantiate<GameObject>(mData.bundleID,LoadComplete);
	}
}

/// <summary>
/// Adds the wing goods, particle scale and a camera-facing flag to a UI model request.
/// </summary>
public class UIWingLoaderData : UIModelLoaderData
{
    public Server.Data.GoodsData wingData;
    public float particleScale;
    public bool LookAtCamera;
}


public class WingsLoadData 
{
	public Server.Data.GoodsData data = null;
	public string hangPointName = null;
	public int PKPoint;  //战力
	public bool HideGameEffect;//隐藏光效大片，环绕系统不再使用
	public Transform lookAtUICamera = null;//设置以及朝向
    public float scale = 1.0f;                 //缩放 
    public GameObject parent = null;
    public AldaRix.GameEngine.AssetManagement.CacheType cacheType = AldaRix.GameEngine.AssetManagement.CacheType.NotCache;		//加载过来的cacheType
	/// <summary>
	/// Returns false and leaves the object unchanged when wingData is null, the wing is not in use,
	/// the config has no entry, or the configured goods are not a wing. Otherwise it fills data and
	/// marks it in use.
	/// </summary>
	public bool SetWingData(Server.Data.WingData wingData,int occupation,bool ignoreUsing = false,int PKPoint = 0,Server.Data.SurfaceData sufaceData = null,List<Server.Data.GoodsData> WingGoodsDatas = null)
	{
		if (wingData == null)
        {
            return false;
        }
		
		// ignoreUsing lets a caller preview a wing whose Using flag is not 1.
		if(!ignoreUsing && wingData.Using != 1)
        {
            return false;
        }

		// The wing table is per occupation; for example occupation 2 reads table "wing_2", which
		// is then looked up by WingID.
		WingVO wingVo = ConfigVO<WingVO>.GetInstance(string.Format("wing_{0}",occupation)).GetData(wingData.WingID);
		if(wingVo == null)
		{
			MUDebug.LogError(string.Format("服务器同学检查一下:occupation:{0} wingData.WingID:{1}    -------------------------------------------------------if (wingVo == null) ",occupation,wingData.WingID));
			return false;
		}
		int id = wingVo.GLGoods;
        GoodVO goodsData = ConfigVO<GoodVO>.Instance.GetData(id);
		if (goodsData == null || goodsData.Categoriy != (int)AldaRix.GameEngine.Logic.ItemCategories.Wing)
        {
            return false;
        }
		if(data == null){
			data = new Server.Data.GoodsData();
		}
		
		// Which goods are shown follows a set priority. A first WingGoodsDatas entry that is in
		// use sets only GoodsID. Otherwise a surface with state above zero supplies ID, goods and
		// star. Otherwise the wing's own DbID and configured goods are used.
		if(WingGoodsDatas != null && WingGoodsDatas.Count > 0 && WingGoodsDatas[0].Using == 1)
		{
			data.GoodsID = WingGoodsDatas[0].GoodsID;
		}
		else if(sufaceData != null && sufaceData.state > 0)
		{
			data.Id = sufaceData.goods_dbid;
			data.GoodsID = sufaceData.goodId;
			data.Forge_Star = sufaceData.forgeStar;
		}
		else
		{
			data.Id = wingData.DbID;
			data.GoodsID = id;
		}

		data.Using = 1;
		this.PKPoint = PKPoint;
        hangPointName = "wing";
        return true;
	}

}

/// <summary>
/// Extracts every entry of a zip file into a target folder.
/// </summary>
public class UnZipFloClass
{
    public UnZipFloClass()
	{
	}
	//解压缩----fileName：压缩包名  fileDir：解压到的文件夹  fileType：压缩包的类型 Zip(.NET)
	//调用实例:UnZipFloClass.unZipFile(System.Windows.Forms.Application.StartupPath+"//Zip.zip",System.Windows.Forms.Application.StartupPath+"\\"+"New\\");
	public string unZipFile(string TargetFile, string fileDir)
	{
		// Returned as-is on success. Any exception instead returns "1; " followed by its message,
		// so callers distinguish outcomes by the string.
		string rootFile = " "; //刚解压出来的文件名/
		try
		{
			ICSharpCode.SharpZipLib.Zip.ZipInputStream s = new
				ICSharpCode.SharpZipLib.Zip.ZipInputStream(System.IO.File.OpenRead(TargetFile.Trim()));
			ICSharpCode.SharpZipLib.Zip.ZipEntry theEntry;
			string path = fileDir;
			string rootDir = " ";
			// Used as the root against which each entry's resolved path is checked.
			string baseDir = System.IO.Path.GetFullPath(fileDir + System.IO.Path.DirectorySeparatorChar);
			while ((theEntry = s.GetNextEntry()) != null)
			{


				string fileName = theEntry.Name;
				fileName = fileName.Replace("\\", System.IO.Path.DirectorySeparatorChar.ToString());
				rootDir = System.IO.Path.GetDirectoryName(fileName);

				rootDir = rootDir.Replace("\\", System.IO.Path.DirectorySeparatorChar.ToString());

				string dir = System.IO.Path.GetFileName(fileName);

				path = fileDir + System.IO.Path.DirectorySeparatorChar + rootDir;
				// Entries whose folder resolves outside the target folder, for example a name
				// starting with "../", are skipped.
				if (!IsInsideBase(baseDir, path + System.IO.Path.DirectorySeparatorChar))
				{
					continue;
				}
				// The file path is checked separately, because a name with an empty directory part
				// still needs its file name tested.
				if (dir != String.Empty && !IsInsideBase(baseDir, path + System.IO.Path.DirectorySeparatorChar + dir))
				{
					continue;
				}
				if (!System.IO.Directory.Exists(fileDir + System.IO.Path.DirectorySeparatorChar + rootDir))
				{
					System.IO.Directory.CreateDirectory(path);
				}
				if (dir != String.Empty)
				{
					System.IO.FileStream streamWriter = System.IO.File.Create(path + System.IO.Path.DirectorySeparatorChar + dir);
					int size = 2048;
					byte[] data = new byte[2048];
					// Copies the current entry in 2048-byte chunks until Read returns zero, which
					// marks the end of that entry.
					while (true)
					{
						size = s.Read(data, 0, data.Length);
						if (size > 0)
						{
							streamWriter.Write(data, 0, size);
						}
						else
						{
							break;
						}
					}
					streamWriter.Close();
				}
			}
			s.Close();
			return rootFile;
		}
		catch (Exception ex)
		{
			return "1; " + ex.Message;
		}
	} 

	/// <summary>
	/// Resolves relative parts such as ".." first, then compares by ordinal prefix against the base
	/// path.
	/// </summary>
	private static bool IsInsideBase(string baseDir, string target)
	{
		string fullTarget = System.IO.Path.GetFullPath(target);
		return fullTarget.StartsWith(baseDir, StringComparison.Ordinal);
	}
}

/// <summary>
/// Loads the 3D models for a list of weapons and applies awakening shaders and glow materials
/// before reporting them.
/// </summary>
public class WeaponResLoader : BaseResLoader
{
	OnWeaponLoadComplete mOnComplete;
	WeaponLoadData mData;
	int requestID;
	List<Server.Data.GoodsData> weaponData;

	public WeaponResLoader(WeaponLoadData data, OnWeaponLoadComplete completeCallback)
	{
		mData = data;
		mOnComplete = completeCallback;
        if (null != mData.parent)
        {
            // The array has one slot per weapon so results line up with weaponList by index.
            // Weapons not in use or without a model get an empty ID.
            string[] weaponsBundleId = new string[mData.weaponList.Count];
			weaponData = new List<Server.Data.GoodsData>();
            for (int i = 0; i < mData.weaponList.Count; i++)
			{
				weaponsBundleId[i] = string.Empty;
				if(mData.weaponList[i].Using <= 0)
					continue;
                string weaponName = GoodVOLogic.GetGoods3DResNameByID(mData.weaponList[i].GoodsID);
				if (string.IsNullOrEmpty(weaponName))
					continue;
				string weaponBundleId = AldaRix.GameEngine.AssetManagement.MuAssetManager.GetBundleID("Equip", weaponName);
				weaponData.Add(mData.weaponList[i]);
				weaponsBundleId[i] = weaponBundleId;
			}

            // The returned request ID is what Stop uses to cancel.
            requestID = AldaRix.GameEngine.AssetManagement.MuAssetManager.Instance
                .BeginInstantiate<GameObject[]>(weaponsBundleId, LoadComplete,
                AldaRix.GameEngine.AssetManagement.CacheType.CacheAutoRelease,
                AldaRix.GameEngine.AssetManagement.CacheType.CacheAutoRelease,
                AldaRix.GameEngine.AssetManagement.CacheType.NotCache);
		}
	}

	void LoadComplete(GameObject[] go)
	{
		// Cleared first so a later Stop does not try to cancel a finished request.
		mActive = false;
		if(null == mData.parent)
		{
			for(int i=0;i<go.Length;++i)
			{
				ManagedObject.RemoveObject(go[i]);
			}
		    if (mOnComplete != null)
		    {
				mOnComplete(mData, null);
		    }
			return;
		}
		List<GameObject> wGo = new List<GameObject>();
		Shader awakenShader = TMUITool.GetAwakenShader(true);
		Shader unAwakenShader = TMUITool.GetUnAwakenShader(true);
		for (int i=0;i<go.Length;++i)
		{
			wGo.Add(go[i]);
			// A null result is still added to wGo, which keeps the returned list aligned with
			// weaponList.
			if (!go[i])
				continue;
			int forgeIndex = mData.weaponList[i].Forge_level;
			int awakeLv = mData.weaponList[i].EquipAwakeLevel;
			mData.WeapEffect = AldaRix.GameEngine.Logic.U3DUtils.FindGameObjectByName(go[i], "guang");
			bool isFashion = GoodsManager.IsFashionWeapon((AldaRix.GameEngine.Logic.ItemCategories)(GoodVOLogic.GetCategoriyByGoodsID(mData.weaponList[i].GoodsID)));
			int newShaderIndex = 0;
			if(isFashion)
				newShaderIndex = GoodVOLogic.GetGoodsShaderIDsByID(mData.weaponList[i].GoodsID,mData.weaponList[i].Forge_Star,mData.weaponList[i]);
			else
				newShaderIndex = GoodVOLogic.GetGoodsShaderIDsByID(mData.weaponList[i].GoodsID,forgeIndex,mData.weaponList[i]);
			Renderer tempRender = go[i].GetComponent<Renderer>();
			if(tempRender != null)
			{
				Material[] materials = tempRender.sharedMaterials;
				for (int j =0; j < materials.Length; ++j)
				{
					if(materials[j]!= null)
					{
						// Awakened weapons swap the un-awakened shader for the awakened one, and
						// the reverse otherwise. Only those two shader names are touched.
						if(awakeLv > 0)
						{
							if(materials[j].shader.name == UIConst.SHADER_UNAWAKEN && awakenShader != null)
							{
								// The render queue is saved and restored so that assigning the
								// shader does not change the material's draw order. These are
								// shared materials, so every user of them changes.
								int temprenderqueue = materials[j].renderQueue;
								materials[j].shader = awakenShader;
								materials[j].renderQueue = temprenderqueue;
							}
						}
						else
						{
							if(materials[j].shader.name == UIConst.SHADER_AWAKEN && unAwakenShader != null)
							{
								int temprenderqueue = materials[j].renderQueue;
								materials[j].shader = unAwakenShader;
								materials[j].renderQueue = temprenderqueue;
							}
						}
					}
				}
			}
			// A shader ID above zero means the goods define a glow material, which is applied on
			// top of the shader swap.
			if(newShaderIndex>0)//加光效
				AldaRix.GameEngine.Logic.U3DUtils.ReplaceMaterials(go[i], newShaderIndex, true, false);
		}
        if (mOnComplete != null)
        {
			mOnComplete(mData, wGo);
        }
	}

	/// <summary>
	/// Cancels only while the request is still active.
	/// </summary>
	public override void Stop()
	{
		if (mActive)
		{
            mActive = false;
			AldaRix.GameEngine.AssetManagement.MuAssetManager.Instance
                .StopInstantiate(requestID);
		}
	}
}
