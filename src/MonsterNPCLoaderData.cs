/*
 * Plain data holder for loading a monster or NPC sprite, carrying placement and appearance
 * settings plus callbacks for pool instantiation and load completion.
 */
using UnityEngine;
using AldaRix.GameEngine.AssetManagement;
using AldaRix.GameEngine.Logic;

public class MonsterNPCLoaderData
{
	public GameObject parent = null;
	public float scale = 1f;
	public string resName;
	public GSpriteTypes spriteType;
	public int layer;
	public int typeID = -1;
	public bool hideEffect = false;
	public long birthTime;
	public bool isNeedWing = false;	
	public OnLoadMonsterNPCComplete completeFinishCallback;
	public OnInstantiateNewPoolObject monsterInstantiateCallback;
}
