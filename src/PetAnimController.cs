/*
 * Plays and cycles animator clips for a separate pet model. InitController binds the model's
 * Animator, reads the Stand, Relax and Walk clip lengths, and starts in Stand. Setting Action
 * plays the matching clip, and Update times the current action against its clip length to switch
 * between Stand and Idle and to move Walk to Idle. Assigning Target attaches a PetFollow component
 * to the model unless UseType is 1.
 */
using UnityEngine;
using AldaRix.GameEngine.Logic;

public class PetAnimController : MonoBehaviour {
	
	Animator AnimationInstance = null;
	TMAnimatorCtrl animatorCtl = null;
	public string LoaderURL = string.Empty;
	float StandLength;
	float IdleLength;
	float RunLength;
	public GameObject GameObjectInstance;

	float RemainTime;
	
	GPetActions _Action = GPetActions.Idle;
	
	GPetActions _LastAction = GPetActions.Idle;
	Transform _Target;

	public int UseType = 0;

	void OnEnable()
	{
		// Restarts the Stand clip when the component is re-enabled, without changing _Action or
		// RemainTime.
		if(AnimationInstance != null && animatorCtl != null)
		    animatorCtl.PlayClip("Stand");
	}
	
	public Transform Target
	{
		get {
			return _Target;
		}
		set {
			// Each change of target adds another PetFollow component and snaps the model's local
			// position and rotation to the target's.
			if(value != _Target)
			{
				_Target = value;
				//设置伴随参数
				if(GameObjectInstance != null && UseType != 1)
				{
					GameObjectInstance.transform.localRotation = _Target.localRotation;
					PetFollow follow = GameObjectInstance.AddComponent<PetFollow>();
					follow.target = _Target;
					GameObjectInstance.transform.localPosition = _Target.localPosition;
				}
			}
		}
	}
	
	public void InitController(GameObject go, Transform target = null)
	{
		GameObjectInstance = go;
		if(GameObjectInstance != null)
		{
			AnimationInstance = GameObjectInstance.GetComponent<Animator>();
			animatorCtl = new TMAnimatorCtrl(AnimationInstance);
			if(null != AnimationInstance)
			{
				// A missing clip leaves its length at 0, which disables the timed switch out of
				// that action in Update.
				AnimationClip clip = animatorCtl.GetClip("Stand");
				if(null != clip)
				{
					StandLength = clip.length;
				}

				clip = animatorCtl.GetClip("Relax");
				if(null != clip)
				{
					IdleLength = clip.length;
				}

				clip = animatorCtl.GetClip("Walk");
				if(null != clip)
				{
					RunLength = clip.length;
				}
				// On a repeated call this makes the following Stand assignment differ from the
				// current action, so the setter plays the Stand clip again.
				Action = GPetActions.Idle;
			}

			Target = target;

			Action = GPetActions.Stand;
		}
	}

	public GPetActions Action
	{
		get{ return _Action; }
		set
		{
			// RemainTime resets even when the value is unchanged; actions other than Stand, Idle
			// and Walk are stored but play no clip.
			RemainTime = 0;
			if(_Action != value)
			{
				GPetActions lastAction = _Action;
				_LastAction = lastAction;
				_Action = value;
				if(AnimationInstance != null && animatorCtl != null)
				{
					if(_Action == GPetActions.Stand)
					{
						animatorCtl.PlayClip("Stand");
					}
					else if(_Action == GPetActions.Idle)
					{
						animatorCtl.PlayClip("Relax");
					}
					else if(_Action == GPetActions.Walk)
					{
						animatorCtl.PlayClip("Walk");
					}
				}
			}
		}
	}

	void Update()
	{
		// Nothing runs until InitController has supplied a model.
		if(GameObjectInstance == null) return;

		//根据动作类型更新
		if(_Action == GPetActions.Stand)
		{
			RemainTime += Time.deltaTime;
			// Stand lasts five Stand clip lengths; for example, a 2-second clip switches to Idle
			// after 10 seconds.
			if(StandLength != 0 && (RemainTime / StandLength) >= 5)
			{
				Action = GPetActions.Idle;
				RemainTime = 0;
			}
		}
		else if(_Action == GPetActions.Idle)
		{
			RemainTime += Time.deltaTime;
			// Idle returns to Stand after one full Relax clip.
			if(IdleLength != 0 && (RemainTime / IdleLength) >= 1)
			{
				Action = GPetActions.Stand;
				RemainTime = 0;
			}
		}
		else if(_Action == GPetActions.Walk)
		{
			RemainTime += Time.deltaTime;
			// Walk also falls back to Idle after five Walk clip lengths.
			if(RunLength != 0 && (RemainTime / RunLength) >= 5)
			{
				Action = GPetActions.Idle;
				RemainTime = 0;
			}
		}
	}
}
