/*
 * Holds four alternative monster models under one scene object and shows one at a time. Start
 * finds them by name and registers this instance in ZuduiFuBen_MiJiShouHu.mijiMonster, and
 * OnDestroy clears that link.
 */
using System.Collections.Generic;
using UnityEngine;

public class MiJiMonster : MonoBehaviour
{
    public List<GameObject> monsters = new List<GameObject>();
    public GameObject effect;
    void Start()
    {
        // MonsterNames.Length is read here, so MonsterNames must be set before Start runs. Any
        // length other than 4 switches all four lookups to the fixed names.
        Transform monster1 = transform.FindChild(ZuduiFuBen_MiJiShouHu.MonsterNames.Length != 4 ? "Monster_142" : ZuduiFuBen_MiJiShouHu.MonsterNames[0]);
        Transform monster2 = transform.FindChild(ZuduiFuBen_MiJiShouHu.MonsterNames.Length != 4 ? "Monster_143" : ZuduiFuBen_MiJiShouHu.MonsterNames[1]);
        Transform monster3 = transform.FindChild(ZuduiFuBen_MiJiShouHu.MonsterNames.Length != 4 ? "Monster_144" : ZuduiFuBen_MiJiShouHu.MonsterNames[2]);
        Transform monster4 = transform.FindChild(ZuduiFuBen_MiJiShouHu.MonsterNames.Length != 4 ? "Monster_145" : ZuduiFuBen_MiJiShouHu.MonsterNames[3]);
        Transform _effect = transform.FindChild("Monster_143_HuiChen_01");

        monsters.Clear();

        if (monster1 != null)
        {
            monsters.Add(monster1.gameObject);
        }
        if (monster2 != null)
        {
            monsters.Add(monster2.gameObject);
        }
        if (monster3 != null)
        {
            monsters.Add(monster3.gameObject);
        }
        if (monster4 != null)
        {
            monsters.Add(monster4.gameObject);
        }

        if (_effect != null)
        {
            effect = _effect.gameObject;
        }

        // Missing children shift later ones to lower indexes. If fewer than four are found, setup
        // stops here with no rotation and no registration, and SetMonsterModel then ignores every
        // call.
        if (monsters.Count != 4)
        {
            return;
        }

        monsters[0].transform.localRotation = Quaternion.Euler(new Vector3(monsters[0].transform.eulerAngles.x, 47, monsters[0].transform.eulerAngles.z));
        monsters[1].transform.localRotation = Quaternion.Euler(new Vector3(monsters[1].transform.eulerAngles.x, 47, monsters[1].transform.eulerAngles.z));
        monsters[2].transform.localRotation = Quaternion.Euler(new Vector3(monsters[2].transform.eulerAngles.x, 47, monsters[2].transform.eulerAngles.z));
        monsters[3].transform.localRotation = Quaternion.Euler(new Vector3(monsters[3].transform.eulerAngles.x, 47, monsters[3].transform.eulerAngles.z));
        SetGameObjectActive(0);

        var bx = GetComponent<BoxCollider>();
        if (bx != null)
        {
            bx.enabled = false;
        }

        ZuduiFuBen_MiJiShouHu.mijiMonster = this;
    }

    /// <summary>
    /// This starts at 0 to match SetGameObjectActive(0) in Start, so a first call of
    /// SetMonsterModel(0) returns early.
    /// </summary>
    private int monsterId = 0;
    public void SetMonsterModel(int id)
    {
        if (monsterId == id)
        {
            return;
        }
        if (monsters.Count != 4)
        {
            return;
        }
        monsterId = id;
        SetGameObjectActive(id);

    }

    /// <summary>
    /// An index from 0 to 3 shows only that model, and any other index hides all four. The effect
    /// is turned on for any nonzero index and never turned off here, so going to 2 and then to 0
    /// leaves it active.
    /// </summary>
    private void SetGameObjectActive(int index)
    {
        if (index != 0 && effect != null)
        {
            effect.SetActive(true);
        }
        monsters[0].gameObject.SetActive(index == 0);
        monsters[1].gameObject.SetActive(index == 1);
        monsters[2].gameObject.SetActive(index == 2);
        monsters[3].gameObject.SetActive(index == 3);
    }

    void OnDestroy()
    {
        ZuduiFuBen_MiJiShouHu.mijiMonster = null;
    }

}
