/*
 * Drives an in-game quality and performance test panel. Awake wires toggle groups to quality
 * settings held by LGQualityManager and pairs sliders with text inputs for the visible player and
 * skill-effect limits. It also hooks buttons that spawn or remove test characters, set a test
 * effect count, cycle control panels and hide UI or scene parts. Panel roots are looked up by name
 * on first use and cached. While counting is on, frame times go to the last list in mFPSRecords,
 * and WriteLog writes every list to a CSV file when the application quits or pauses.
 */
using AldaRix.GameEngine.Logic;
using Server.Data;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class QualityControlGUI : UserControl
{
	public GameObject controlRoot;

	public GameObject lightControlRoot;

	public QualityToggleGroup lodGroup;

	public QualityToggleGroup characterShadowGroup;

	public QualityToggleGroup postEffectGroup;

	public QualityToggleGroup waterDistortGroup;

	public QualityToggleGroup particleGroup;

	public QualityToggleGroup resolusionGroup;

	public QualityToggleGroup grassPanelGroup;

	public UIInput characterCount;

	public UIEventListener buttonAddCharacter;

	public UIEventListener buttonRemoveCharacter;

	public UIInput effectCount;

	public UIEventListener buttonAddEffect;

	public UIEventListener buttonSwitch;

	public UIEventListener buttonFPSCounter;

	public UILabel fpsText;

	public UILabel devInfoTex;

	public UILabel fpsCounterText;

	public UISlider visiblePlayerSlider;

	public UIInput visiblePlayerInput;

	public UISlider visibleSkillSlider;

	public UIInput visibleSkillInput;

	public UIEventListener btnHUD;

	public UIEventListener btnMainUIRightTop;

	public UIEventListener btnMainUILeft;

	public UIEventListener btnMainUIRightBottom;

	public UIEventListener btnMainUIBottom;

	public UIEventListener btnOtherUI;

	public UIEventListener btnTask;

	public UIEventListener btnScene;

	private GameObject mHUDPanelRoot;

	private GameObject mOldUIPanelRoot;

	private GameObject mRightTopPanelRoot;

	private GameObject mLeftPanelRoot;

	private GameObject mRightBottomPanelRoot;

	private GameObject mBottomPanelRoot;

	private GameObject mTaskPanelRoot;

	/// <summary>
	/// Cycles 0, 1, 2 on each switch click: 0 hides both panels, 1 shows controlRoot, 2 shows
	/// lightControlRoot.
	/// </summary>
	private int mControlPanelIndex;

	/// <summary>
	/// Starts at 40, the value both player-limit handlers treat as All.
	/// </summary>
	private int mVisiblePlayerCount = 40;

	/// <summary>
	/// Starts at 10 on a 0 to 20 scale where 20 means All.
	/// </summary>
	private int mVisibleSkillCount = 10;

	/// <summary>
	/// Each visibility flag starts true and is flipped before the matching SetActive call, so the
	/// first click hides its target.
	/// </summary>
	private bool mHUDVisible = true;

	private bool mRightTopVisible = true;

	private bool mLeftVisible = true;

	private bool mRightBottomVisible = true;

	private bool mBottomVisible = true;

	private bool mTaskVisible = true;

	private bool mOtherVisible = true;

	private bool mSceneVisible = true;

	private bool mIsCounting;

	private float mStartFPSTime;

	private int mFrameCount;

	private float mAvgFPS;

	private float mMaxFPS;

	private float mMinFPS;

	/// <summary>
	/// Both start at 1 second. The minimum drops with the first ordinary frame, while the maximum
	/// changes only on a frame longer than one second.
	/// </summary>
	private float mMaxDeltaTime = 1f;

	private float mMinDeltaTime = 1f;

	/// <summary>
	/// Role IDs spawned by the add button, read by the remove button.
	/// </summary>
	private List<int> mAddedRoleIDs = new List<int>();

	/// <summary>
	/// One row per occupation, indexed by roleData.Occupation, each giving five base item IDs for a
	/// spawned character's equipped set.
	/// </summary>
	private static readonly int[][] suits = new int[][]
	{
		new int[]
		{
			1000001,
			1000101,
			1000201,
			1000301,
			1000401
		},
		new int[]
		{
			1010001,
			1010101,
			1010201,
			1010301,
			1010401
		},
		new int[]
		{
			1020001,
			1020101,
			1020201,
			1020301,
			1020401
		}
	};

	/// <summary>
	/// Also indexed by occupation; the spawn code adds 7 to the entry.
	/// </summary>
	private static readonly int[] singleWeapons = new int[]
	{
		1000701,
		1010701,
		1020701
	};

	private static readonly int[] doubleWeapons = new int[]
	{
		1000801,
		1010801,
		1020801
	};

	private static readonly int[] shields = new int[]
	{
		1000901,
		1010901,
		1020901
	};

	/// <summary>
	/// A spawned character's mount is drawn uniformly from this list.
	/// </summary>
	private static readonly int[] horses = new int[]
	{
		8001,
		8002,
		80012,
		8004,
		8005,
		8006,
		8007
	};

	/// <summary>
	/// One list of frame deltas per recorded scene; Update appends to the last list and WriteLog
	/// emits one section per list.
	/// </summary>
	private List<List<float>> mFPSRecords = new List<List<float>>();

	/// <summary>
	/// Finds the object by name on first use and caches it, and Unity's null check repeats the
	/// lookup after the object is destroyed. GameObject.Find only returns active objects, so the
	/// cache must be filled while the root is active. After SetActive(false), the cached reference
	/// is what lets the toggle show it again.
	/// </summary>
	private GameObject HUDPanelRoot
	{
		get
		{
			if (!this.mHUDPanelRoot)
			{
				this.mHUDPanelRoot = GameObject.Find("HUDTextRoot");
			}
			return this.mHUDPanelRoot;
		}
	}

	/// <summary>
	/// Same find-and-cache pattern as HUDPanelRoot, applied to each panel root below.
	/// </summary>
	private GameObject OldUIPanelRoot
	{
		get
		{
			if (!this.mOldUIPanelRoot)
			{
				this.mOldUIPanelRoot = GameObject.Find("StageSL");
			}
			return this.mOldUIPanelRoot;
		}
	}

	private GameObject RightTopPanelRoot
	{
		get
		{
			if (!this.mRightTopPanelRoot)
			{
				this.mRightTopPanelRoot = GameObject.Find("RightTopAnchor");
			}
			return this.mRightTopPanelRoot;
		}
	}

	private GameObject LeftPanelRoot
	{
		get
		{
			if (!this.mLeftPanelRoot)
			{
				this.mLeftPanelRoot = GameObject.Find("LeftAnchor");
			}
			return this.mLeftPanelRoot;
		}
	}

	private GameObject RightBottomPanelRoot
	{
		get
		{
			if (!this.mRightBottomPanelRoot)
			{
				this.mRightBottomPanelRoot = GameObject.Find("RigntBottomAnchor");
			}
			return this.mRightBottomPanelRoot;
		}
	}

	private GameObject BottomPanelRoot
	{
		get
		{
			if (!this.mBottomPanelRoot)
			{
				this.mBottomPanelRoot = GameObject.Find("BottomAnchor");
			}
			return this.mBottomPanelRoot;
		}
	}

	private GameObject TaskPanelRoot
	{
		get
		{
			if (!this.mTaskPanelRoot)
			{
				this.mTaskPanelRoot = GameObject.Find("MainLeftBox(Clone)");
			}
			return this.mTaskPanelRoot;
		}
	}

	/// <summary>
	/// Initializes toggle groups, then adds handlers with Delegate.Combine so listeners already on
	/// each OnSelectionChanged are kept.
	/// </summary>
	protected override void Awake()
	{
		this.lodGroup.Initialize();
		this.characterShadowGroup.Initialize();
		this.waterDistortGroup.Initialize();
		this.postEffectGroup.Initialize();
		this.particleGroup.Initialize();
		this.resolusionGroup.Initialize();
		QualityToggleGroup lodToggleGroup = this.lodGroup;
		lodToggleGroup.OnSelectionChanged = (Action<int>)Delegate.Combine(lodToggleGroup.OnSelectionChanged, new Action<int>(delegate(int index)
		{
			// Index 0, 1 and 2 set shader LOD 300, 200 and 150 for the current quality level only.
			// Any other index leaves it unchanged but still reapplies settings.
			if (index == 0)
			{
				LGQualityManager.mRenderSettings.ShaderLOD[(int)LGQualityManager.CurrentQuality] = 300;
			}
			else if (index == 1)
			{
				LGQualityManager.mRenderSettings.ShaderLOD[(int)LGQualityManager.CurrentQuality] = 200;
			}
			else if (index == 2)
			{
				LGQualityManager.mRenderSettings.ShaderLOD[(int)LGQualityManager.CurrentQuality] = 150;
			}
			LGQualityManager.ApplyCurrentSetting();
		}));
		QualityToggleGroup postEffectToggleGroup = this.postEffectGroup;
		postEffectToggleGroup.OnSelectionChanged = (Action<int>)Delegate.Combine(postEffectToggleGroup.OnSelectionChanged, new Action<int>(delegate(int index)
		{
			// Index 0 means off and any higher index on; the change event lets post-effect
			// listeners refresh.
			LGQualityManager.PostEffectEnabled = (index > 0);
			if (LGQualityManager.OnPostEffectSettingChanged != null)
			{
				LGQualityManager.OnPostEffectSettingChanged();
			}
		}));
		QualityToggleGroup waterDistortToggleGroup = this.waterDistortGroup;
		waterDistortToggleGroup.OnSelectionChanged = (Action<int>)Delegate.Combine(waterDistortToggleGroup.OnSelectionChanged, new Action<int>(delegate(int index)
		{
			// Water distortion raises the same post-effect change event.
			LGQualityManager.WaterDistortEnabled = (index > 0);
			if (LGQualityManager.OnPostEffectSettingChanged != null)
			{
				LGQualityManager.OnPostEffectSettingChanged();
			}
		}));
		QualityToggleGroup particleToggleGroup = this.particleGroup;
		particleToggleGroup.OnSelectionChanged = (Action<int>)Delegate.Combine(particleToggleGroup.OnSelectionChanged, new Action<int>(delegate(int index)
		{
			// Only stores the flag; unlike the LOD and resolution handlers, nothing is reapplied
			// here.
			LGQualityManager.ParticleEnabled = (index > 0);
		}));
		QualityToggleGroup shadowToggleGroup = this.characterShadowGroup;
		shadowToggleGroup.OnSelectionChanged = (Action<int>)Delegate.Combine(shadowToggleGroup.OnSelectionChanged, new Action<int>(delegate(int index)
		{
			LGQualityManager.ShadowEnabled = (index > 0);
		}));
		QualityToggleGroup resolutionToggleGroup = this.resolusionGroup;
		resolutionToggleGroup.OnSelectionChanged = (Action<int>)Delegate.Combine(resolutionToggleGroup.OnSelectionChanged, new Action<int>(delegate(int index)
		{
			// Indices 0, 1 and 2 cap screen height at 1080, 960 and 720 for the current quality
			// level, then settings are reapplied.
			if (index == 0)
			{
				LGQualityManager.mRenderSettings.MaxScreenHight[(int)LGQualityManager.CurrentQuality] = 1080;
			}
			else if (index == 1)
			{
				LGQualityManager.mRenderSettings.MaxScreenHight[(int)LGQualityManager.CurrentQuality] = 960;
			}
			else if (index == 2)
			{
				LGQualityManager.mRenderSettings.MaxScreenHight[(int)LGQualityManager.CurrentQuality] = 720;
			}
			LGQualityManager.ApplyCurrentSetting();
		}));
		QualityToggleGroup grassToggleGroup = this.grassPanelGroup;
		grassToggleGroup.OnSelectionChanged = (Action<int>)Delegate.Combine(grassToggleGroup.OnSelectionChanged, new Action<int>(delegate(int index)
		{
			// Scans the scene on every change. For each PlantManager, the first MeshRenderer on it
			// or its children is shown only when index is above 0.
			PlantManager[] plantManagers = UnityEngine.Object.FindObjectsOfType<PlantManager>();
			for (int i = 0; i < plantManagers.Length; i++)
			{
				PlantManager plantManager = plantManagers[i];
				MeshRenderer meshRenderer = plantManager.GetComponentInChildren<MeshRenderer>();
				if (meshRenderer)
				{
					meshRenderer.enabled = (index > 0);
				}
			}
		}));
		// Inputs react on submit and sliders when a drag ends, so each side updates the other once
		// per edit.
		this.visiblePlayerInput.onSubmit.Add(new EventDelegate(new EventDelegate.Callback(this.OnVisiblePlayerInputChanged)));
		this.visiblePlayerSlider.onDragFinished = new UIProgressBar.OnDragFinished(this.OnVisiblePlayerSliderChanged);
		this.visibleSkillInput.onSubmit.Add(new EventDelegate(new EventDelegate.Callback(this.OnVisibleSkillInputChanged)));
		this.visibleSkillSlider.onDragFinished = new UIProgressBar.OnDragFinished(this.OnVisibleSkillSliderChanged);
		this.buttonSwitch.onClick += delegate(GameObject go)
		{
			this.mControlPanelIndex++;
			// E.g. index 2 plus 1 wraps to 0, hiding both panels.
			this.mControlPanelIndex %= 3;
			this.controlRoot.SetActive(this.mControlPanelIndex == 1);
			this.lightControlRoot.SetActive(this.mControlPanelIndex == 2);
		};
		this.buttonAddCharacter.onClick += delegate(GameObject go)
		{
			int spawnCount = 0;
			// Non-numeric text spawns nothing, and zero or negative counts skip the loop.
			if (!int.TryParse(this.characterCount.value, out spawnCount))
			{
				return;
			}
			for (int i = 0; i < spawnCount; i++)
			{
				// Each character is a clone of the local player's role data with fresh random
				// gear, mount and placement.
				RoleData roleData = (RoleData)Global.Data.roleData.Clone();
				// IDs are consecutive from the timer value within one click, e.g. timer 5000 and
				// count 3 give 5000, 5001, 5002.
				roleData.RoleID = Global.GetMyTimer() + i;
				// Occupation is fixed at 0, so RoleSex becomes 0 and row 0 of each item table is
				// used.
				roleData.Occupation = 0;
				roleData.RoleSex = ((roleData.Occupation != 2) ? 0 : 1);
				// Reuses the cloned goods list when present, otherwise creates one, then refills
				// it.
				if (roleData.GoodsDataList == null)
				{
					roleData.GoodsDataList = new List<GoodsData>();
				}
				else
				{
					roleData.GoodsDataList.Clear();
				}
				// Integer Random.Range excludes its upper bound, so each of the five pieces gets
				// base plus 0 to 8 and forge level 10 to 15.
				for (int j = 0; j < 5; j++)
				{
					roleData.GoodsDataList.Add(new GoodsData
					{
						GoodsID = QualityControlGUI.suits[roleData.Occupation][j] + UnityEngine.Random.Range(0, 9),
						Using = 1,
						Forge_level = UnityEngine.Random.Range(10, 16)
					});
				}
				roleData.GoodsDataList.Add(new GoodsData
				{
					GoodsID = QualityControlGUI.singleWeapons[roleData.Occupation] + 7,
					Using = 1,
					Forge_level = UnityEngine.Random.Range(10, 16)
				});
				if (roleData.MyWingData != null)
				{
					roleData.MyWingData.WingID = UnityEngine.Random.Range(3, 6);
				}
				// Index 41 gets a random 1 to 20, and PetDbID lands in 200 to 229.
				roleData.RoleCommonUseIntPamams[41] = UnityEngine.Random.Range(1, 21);
				roleData.PetDbID = 200 + UnityEngine.Random.Range(0, 30);
				if (roleData.mountsDataV2 == null)
				{
					roleData.mountsDataV2 = new MountsDataV2();
				}
				roleData.mountsDataV2.MountID = QualityControlGUI.horses[UnityEngine.Random.Range(0, QualityControlGUI.horses.Length)];
				roleData.mountsDataV2.IsRiding = true;
				// Placed within -600 to 599 and -500 to 499 units of the leader's coordinate,
				// facing one of directions 0 to 7.
				roleData.PosX = Global.Data.GameScene.Leader.Coordinate.X + UnityEngine.Random.Range(-600, 600);
				roleData.PosY = Global.Data.GameScene.Leader.Coordinate.Y + UnityEngine.Random.Range(-500, 500);
				roleData.RoleDirection = UnityEngine.Random.Range(0, 8);
				// The ID is recorded for removal, added to OtherRoles and queued for loading at
				// that position; Dictionary.Add throws if the ID is already a key.
				this.mAddedRoleIDs.Add(roleData.RoleID);
				Global.Data.OtherRoles.Add(roleData.RoleID, roleData);
				Global.Data.GameScene.AddRoleToLoadingList(roleData, roleData.PosX, roleData.PosY, roleData.RoleDirection, true);
			}
		};
		this.buttonRemoveCharacter.onClick += delegate(GameObject go)
		{
			// Removes the sprite of every recorded spawned role; the ID list itself is left as is.
			for (int i = 0; i < this.mAddedRoleIDs.Count; i++)
			{
				ObjectsManager.RemoveSprite(this.mAddedRoleIDs[i]);
			}
		};
		this.buttonAddEffect.onClick += delegate(GameObject go)
		{
			int effectSpawnCount = 0;
			if (!int.TryParse(this.effectCount.value, out effectSpawnCount))
			{
				return;
			}
			// Reuses the single Test Decoration object, creating it with a testEffect on first
			// use, and only updates its maxCount.
			GameObject gameObject = GameObject.Find("Test Decoration");
			if (!gameObject)
			{
				gameObject = new GameObject("Test Decoration");
				gameObject.AddComponent<testEffect>();
			}
			testEffect component = gameObject.GetComponent<testEffect>();
			component.maxCount = effectSpawnCount;
		};
		this.btnHUD.onClick += delegate(GameObject g)
		{
			this.mHUDVisible = !this.mHUDVisible;
			// Roots are resolved through the caching properties, so each toggle hides or shows the
			// same object.
			this.HUDPanelRoot.SetActive(this.mHUDVisible);
		};
		this.btnMainUIRightTop.onClick += delegate(GameObject g)
		{
			this.mRightTopVisible = !this.mRightTopVisible;
			this.RightTopPanelRoot.SetActive(this.mRightTopVisible);
		};
		this.btnMainUILeft.onClick += delegate(GameObject g)
		{
			this.mLeftVisible = !this.mLeftVisible;
			this.LeftPanelRoot.SetActive(this.mLeftVisible);
		};
		this.btnMainUIRightBottom.onClick += delegate(GameObject g)
		{
			this.mRightBottomVisible = !this.mRightBottomVisible;
			this.RightBottomPanelRoot.SetActive(this.mRightBottomVisible);
		};
		this.btnMainUIBottom.onClick += delegate(GameObject g)
		{
			this.mBottomVisible = !this.mBottomVisible;
			this.BottomPanelRoot.SetActive(this.mBottomVisible);
		};
		this.btnOtherUI.onClick += delegate(GameObject g)
		{
			this.mOtherVisible = !this.mOtherVisible;
			this.OldUIPanelRoot.SetActive(this.mOtherVisible);
		};
		this.btnTask.onClick += delegate(GameObject g)
		{
			this.mTaskVisible = !this.mTaskVisible;
			this.TaskPanelRoot.SetActive(this.mTaskVisible);
		};
		this.btnScene.onClick += delegate(GameObject g)
		{
			this.mSceneVisible = !this.mSceneVisible;
			// Renderers on active objects under the object named scene are switched together, all
			// following the one flag.
			GameObject gameObject = GameObject.Find("scene");
			Renderer[] componentsInChildren = gameObject.GetComponentsInChildren<Renderer>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				Renderer renderer = componentsInChildren[i];
				renderer.enabled = this.mSceneVisible;
			}
		};
	}

	private void OnVisiblePlayerSliderChanged()
	{
		// Maps slider 0..1 to 0..40 with truncation, e.g. 0.99 gives 39; only a full slider gives
		// 40, shown as All. Nothing changes when the count already matches.
		int visibleCount = (int)(40f * this.visiblePlayerSlider.value);
		if (visibleCount != this.mVisiblePlayerCount)
		{
			this.mVisiblePlayerCount = visibleCount;
			LGQualityManager.MaxVisiblePlayer = visibleCount;
			this.visiblePlayerInput.value = ((visibleCount != 40) ? visibleCount.ToString() : "All");
		}
	}

	private void OnVisiblePlayerInputChanged()
	{
		int visibleCount = 0;
		if (!int.TryParse(this.visiblePlayerInput.value, out visibleCount))
		{
			// Text that is not a number is accepted only as All, meaning 40; other text is
			// ignored.
			if (this.visiblePlayerInput.value == "All")
			{
				visibleCount = 40;
			}
			else
			{
				return;
			}
		}
		if (visibleCount != this.mVisiblePlayerCount)
		{
			this.mVisiblePlayerCount = visibleCount;
			LGQualityManager.MaxVisiblePlayer = visibleCount;
			// Multiplying by 0.025 divides by 40, e.g. 20 sets the slider to 0.5; the typed count
			// goes to MaxVisiblePlayer as entered.
			this.visiblePlayerSlider.value = (float)visibleCount * 0.025f;
		}
	}

	private void OnVisibleSkillSliderChanged()
	{
		// Same mapping on a 0..20 scale, e.g. 0.5 gives 10, with 20 shown as All.
		int visibleCount = (int)(20f * this.visibleSkillSlider.value);
		if (visibleCount != this.mVisibleSkillCount)
		{
			this.mVisibleSkillCount = visibleCount;
			LGQualityManager.MaxSkillEffectCount = visibleCount;
			this.visibleSkillInput.value = ((visibleCount != 20) ? visibleCount.ToString() : "All");
		}
	}

	private void OnVisibleSkillInputChanged()
	{
		int visibleCount = 0;
		if (!int.TryParse(this.visibleSkillInput.value, out visibleCount))
		{
			if (this.visibleSkillInput.value == "All")
			{
				visibleCount = 20;
			}
			else
			{
				return;
			}
		}
		if (visibleCount != this.mVisibleSkillCount)
		{
			this.mVisibleSkillCount = visibleCount;
			LGQualityManager.MaxSkillEffectCount = visibleCount;
			// 0.05 is 1/20, so 10 sets the slider to 0.5.
			this.visibleSkillSlider.value = (float)visibleCount * 0.05f;
		}
	}

	public void Update()
	{
		// Nothing is recorded unless mIsCounting is set, and when it is, mFPSRecords must hold at
		// least one list.
		if (!this.mIsCounting)
		{
			return;
		}
		if (Time.deltaTime > this.mMaxDeltaTime)
		{
			this.mMaxDeltaTime = Time.deltaTime;
		}
		if (Time.deltaTime < this.mMinDeltaTime)
		{
			this.mMinDeltaTime = Time.deltaTime;
		}
		// Deltas go to the newest list, so starting a new list starts a new scene section in the
		// log.
		List<float> list = this.mFPSRecords[this.mFPSRecords.Count - 1];
		list.Add(Time.deltaTime);
		this.mFrameCount++;
	}

	private void WriteLog()
	{
		// FileMode.Create replaces any earlier file, so each call rewrites every recorded scene.
		string path = Application.persistentDataPath + "/FPSRecord.csv";
		using (StreamWriter streamWriter = new StreamWriter(new FileStream(path, FileMode.Create)))
		{
			for (int i = 0; i < this.mFPSRecords.Count; i++)
			{
				List<float> list = this.mFPSRecords[i];
				streamWriter.Write("Scene " + i);
				streamWriter.Write("\r\n");
				float totalSeconds = 0f;
				float maxFrameTime = 0f;
				int under33msCount = 0;
				int from33To50msCount = 0;
				for (int j = 0; j < list.Count; j++)
				{
					float frameTime = list[j];
					totalSeconds += frameTime;
					// The first bucket counts frames under 0.033 s and the second those from 0.033
					// up to 0.05 s; frames of 0.05 s or longer only affect the maximum.
					if (frameTime < 0.033f)
					{
						under33msCount++;
					}
					else if (frameTime < 0.05)
					{
						from33To50msCount++;
					}
					if (frameTime > maxFrameTime)
					{
						maxFrameTime = frameTime;
					}
				}
				// Average FPS is frames over summed seconds, e.g. 60 frames totaling 1.5 s gives
				// 40.
				streamWriter.Write("Avg FPS," + (float)list.Count / totalSeconds);
				streamWriter.Write("\r\n");
				streamWriter.Write(string.Format("<30ms,{0:0.0%}", (float)under33msCount / (float)list.Count));
				streamWriter.Write("\r\n");
				// The second percentage is cumulative: 80 of 100 frames under 0.033 s plus 15 more
				// under 0.05 s give 80.0% and then 95.0%.
				streamWriter.Write(string.Format("<50ms,{0:0.0%}", (float)(under33msCount + from33To50msCount) / (float)list.Count));
				streamWriter.Write("\r\n");
				// Max frame time is converted to milliseconds with one decimal, followed by each
				// raw delta in seconds on its own line.
				streamWriter.Write(string.Format("Max Frame Time, {0:N1}ms", maxFrameTime * 1000f));
				streamWriter.Write("\r\n");
				for (int k = 0; k < list.Count; k++)
				{
					streamWriter.Write(list[k]);
					streamWriter.Write("\r\n");
				}
				streamWriter.Write("\r\n");
				streamWriter.Write("\r\n");
			}
		}
	}

	private void OnApplicationQuit()
	{
		this.WriteLog();
	}

	private void OnApplicationPause(bool pause)
	{
		// Writes only when pausing, not on resume.
		if (pause)
		{
			this.WriteLog();
		}
	}
}
