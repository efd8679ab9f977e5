/*
 * Shows floating combat text (damage numbers, status words, coin, exp or JiFen gains) over world
 * positions, using fixed pools of NGUI labels. Awake loads clip copies, maps each DmgInfoType
 * value to a font and builds the pools, so it must run before AddDmgInfo. AddDmgInfo routes each
 * request by type to one of three add methods. Each add method takes an idle entry or recycles the
 * oldest active one, sets font and text, plays a clip and stores an end time. ManualUpdate returns
 * expired entries to their pools, moves live ones to follow their world points and releases queued
 * exp gains one at a time.
 */
using System;
using System.Collections.Generic;
using AldaRix.Common;
using AldaRix.GameEngine.Logic;
using UnityEngine;

public class DamageInfoManager : ManualUpdateBehaviour
{
    public UIPanel dmgInfoPanel;
    public UIFont Font;
    public UIFont LeaderFont;
    /// <summary>
    /// These fonts are read into mFontMap once in Awake, so assigning them afterwards does not
    /// change what is shown.
    /// </summary>
    public UIFont LeaderHitFont;
    public UIFont Specialfont;
    public UIFont MissFont;
    public UIFont HolyShieldFont;
    public UIFont ExpChangeFont;
    public UIFont CoinChangeFont;
    public UIFont ZhiLiaoFont;
    public UIFont LuckyFont;
    public UIFont PetAttackFont;
    public UIFont PoFangFont;
    public UIFont DoubleHurt_Font;
    public UIFont JiFen_Font;
    public UIFont ElementDamageFont;
    public UIFont ElementLuckyFont;
    public UIFont ElementPoFangFont;

    private AnimationClip[] mTextAnims;

    private float _time;

    /// <summary>
    /// Each category has an idle pool and an active list, and exp gains also pass through EXPList.
    /// No entry is created after InitInfoPools, so the totals stay at 12 normal, 8 special and 20
    /// gain entries.
    /// </summary>
    private ListView<DmgInfoDisplay> mSingleDmgInfoPools = new ListView<DmgInfoDisplay>();
    private ListView<DmgInfoDisplay> mActiveSingleDmgInfos = new ListView<DmgInfoDisplay>();
    private ListView<DmgInfoDisplay> mDoubleDmgInfoPools = new ListView<DmgInfoDisplay>();
    private ListView<DmgInfoDisplay> mActiveDoubleDmgInfos = new ListView<DmgInfoDisplay>();
    private ListView<DmgInfoDisplay> mGainInfoPools = new ListView<DmgInfoDisplay>();
    private ListView<DmgInfoDisplay> mActiveGainInfos = new ListView<DmgInfoDisplay>();

    /// <summary>
    /// Keys are DmgInfoType values cast to int. Every add method looks its font up here
    /// unconditionally, so any type that reaches them needs an entry added in Awake.
    /// </summary>
    private DictionaryView<int, UIFont> mFontMap = new DictionaryView<int, UIFont>();

    //存储一个EXP数组，当多个怪物同时死亡时，延时播放EXP图片

    private ListView<DmgInfoDisplay> EXPList = new ListView<DmgInfoDisplay>();

    /// <summary>
    /// Read with (int)type, so a type passed in needs a value below 26. AddGainInfo puts the prefix
    /// before the text, AddSpecialDmgInfo shows it alone in labelEX, and AddNormalDmgInfo shows it
    /// in place of the text for status types.
    /// </summary>
    private static string[] SpecialPrefix = new string[26]
    {   // 按DmgInfoType的数值索引
        string.Empty,
        string.Empty,
        "S",
        "E",
        "G",
        string.Empty,
        "L",
        "Z",
        "X",
        "F",
        string.Empty,
        "H",
        "P",
        "S",
        "B",
        "D",
        "V",
        "I",
        "J",
        "N",
        "M",
        "Y",
        "C",
        "O",
        "L",
        "P"
    };



    #region 私有方法

    /// <summary>
    /// Reads mTextAnims and dmgInfoPanel, so Awake calls it only after loading the clips. Each
    /// entry is a root object under the panel with a UILabel child carrying the Animation, so clips
    /// move the label while UpdatePosition moves the root. Entries start parked, with animation and
    /// label updates off, until an add method takes them.
    /// </summary>
    private void InitInfoPools()
    {
        // 普通战报相关创建池
        for (int i = 0; i < 12; ++i)
        {
            DmgInfoDisplay display = new DmgInfoDisplay();
            mSingleDmgInfoPools.Add(display);

            GameObject go = new GameObject("NormalDmgInfo");
            go.layer = dmgInfoPanel.gameObject.layer;
            display.rootTrans = go.transform;
            display.rootTrans.parent = dmgInfoPanel.transform;
            display.rootTrans.localScale = Vector3.one;
            display.rootTrans.localPosition = new Vector3(2000, -2000, 0);

            UILabel label = NGUITools.AddChild<UILabel>(go);
            label.isUpdateValid = false;
            label.bitmapFont = Font;
            label.keepCrispWhenShrunk = UILabel.Crispness.Never;
            label.overflowMethod = UILabel.Overflow.ResizeFreely;
            display.label = label;
            // These AddClip names are the keys the add methods use both for Play and for reading
            // the clip length into lifeTime, so they must match exactly.
            display.anim = label.gameObject.AddComponent<Animation>();
            display.anim.AddClip(mTextAnims[00], "Hurt");
            display.anim.AddClip(mTextAnims[08], "Info");
            display.anim.AddClip(mTextAnims[06], "Heal");
            display.anim.AddClip(mTextAnims[03], "DmgRight");
            display.anim.AddClip(mTextAnims[04], "DmgLeft");
            display.anim.AddClip(mTextAnims[09], "Buff");

            display.anim.enabled = false;
        }

        // 暴击战报
        for (int i = 0; i < 8; ++i)
        {
            DmgInfoDisplay display = new DmgInfoDisplay();
            mDoubleDmgInfoPools.Add(display);

            GameObject go = new GameObject("SpecialDmgInfo");
            go.layer = dmgInfoPanel.gameObject.layer;
            display.rootTrans = go.transform;
            display.rootTrans.parent = dmgInfoPanel.transform;
            display.rootTrans.localScale = Vector3.one;
            display.rootTrans.localPosition = new Vector3(2000, -2000, 0);

            UILabel label = NGUITools.AddChild<UILabel>(go);
            label.isUpdateValid = false;
            label.bitmapFont = Font;
            label.keepCrispWhenShrunk = UILabel.Crispness.Never;
            label.overflowMethod = UILabel.Overflow.ResizeFreely;
            display.label = label;

            // A second label parented to the first rides the same animation; it carries the
            // SpecialPrefix entry while the main label carries the number.
            UILabel labelEx = NGUITools.AddChild<UILabel>(label.gameObject);
            labelEx.isUpdateValid = false;
            labelEx.bitmapFont = Font;
            labelEx.keepCrispWhenShrunk = UILabel.Crispness.Never;
            labelEx.overflowMethod = UILabel.Overflow.ResizeFreely;
            display.labelEX = labelEx; //增益符号
            display.anim = label.gameObject.AddComponent<Animation>();
            display.anim.AddClip(mTextAnims[01], "Special");
            display.anim.AddClip(mTextAnims[07], "PetSpecial");
            display.anim.AddClip(mTextAnims[10], "PetRight");
            display.anim.AddClip(mTextAnims[11], "PetLeft");

            display.anim.enabled = false;
        }

        //金币经验之类的
        for (int i = 0; i < 20; ++i)
        {
            DmgInfoDisplay display = new DmgInfoDisplay();
            mGainInfoPools.Add(display);

            GameObject go = new GameObject("GainInfo");
            go.layer = dmgInfoPanel.gameObject.layer;
            display.rootTrans = go.transform;
            display.rootTrans.parent = dmgInfoPanel.transform;
            display.rootTrans.localScale = Vector3.one;
            display.rootTrans.localPosition = new Vector3(2000, -2000, 0);

            UILabel label = NGUITools.AddChild<UILabel>(go);
            label.isUpdateValid = false;
            label.bitmapFont = Font;
            label.keepCrispWhenShrunk = UILabel.Crispness.Never;
            label.overflowMethod = UILabel.Overflow.ResizeFreely;
            label.fontSize = 32;
            display.label = label;
            display.anim = label.gameObject.AddComponent<Animation>();
            display.anim.AddClip(mTextAnims[02], "Bump");

            display.anim.enabled = false;
        }
    }

    #endregion

    #region 公开接口

    /// <summary>
    /// CoinChange, ExpChange and JiFen go to the gain pool and the eleven types listed next go to
    /// the special pool. Every other type goes to the normal pool, including Normal, Miss, HuiFu
    /// and the status types.
    /// </summary>
    public void AddDmgInfo(Vector3 worldPos, DmgInfoType type, string text)
    {

        if (type == DmgInfoType.CoinChange || type == DmgInfoType.ExpChange || type == DmgInfoType.JiFen)
        {
            AddGainInfo(worldPos, type, text);
        }
        else if (type == DmgInfoType.LuckAttack || type == DmgInfoType.Special || type == DmgInfoType.ZhuoYueAttack ||
                 type == DmgInfoType.PoFang || type == DmgInfoType.DoubleHurt || type == DmgInfoType.PetAttack || type == DmgInfoType.PetAttackSpecial
                 || type == DmgInfoType.HolyShield || type == DmgInfoType.ElementDamage || type == DmgInfoType.ElementLuckAttack || type == DmgInfoType.ElementPoFang)
        {
            AddSpecialDmgInfo(worldPos, type, text);
        }
        else
        {
            AddNormalDmgInfo(worldPos, type, text);
        }
    }

    #endregion

    #region

    /// <summary>
    /// Takes the last idle gain entry or, if none is idle, the oldest active one, cutting its
    /// display short. Exp gains get a fixed spot and wait in EXPList for ManualUpdate; other gains
    /// start their Bump clip at once.
    /// </summary>
    private void AddGainInfo(Vector3 worldPos, DmgInfoType type, string text)
    {
        DmgInfoDisplay info;
        if (mGainInfoPools.Count > 0)
        {
            info = mGainInfoPools[mGainInfoPools.Count - 1];
            mGainInfoPools.RemoveAt(mGainInfoPools.Count - 1);
        }
        else
        {
            // With all 20 entries waiting in EXPList, both the pool and the active list are empty.
            // If taking the oldest active entry throws, the exception is caught and this gain is
            // dropped unshown.
            try
            {
                info = mActiveGainInfos[0];
                mActiveGainInfos.RemoveAt(0);
            }
            catch (Exception)
            {
                return;
            }
        }

        info.worldPos = worldPos;
        // type is reset on every use, so a recycled entry that last showed an exp gain follows its
        // world point again in UpdatePosition.
        info.type = type;
        info.anim.enabled = true;
        // Set before the exp branch so a queued entry already has its lifetime when ManualUpdate
        // releases it and computes endTime.
        info.lifeTime = info.anim["Bump"].length;
        info.label.bitmapFont = mFontMap[(int)type];
        info.label.text = SpecialPrefix[(int)type] + text;

        if (type == DmgInfoType.ExpChange)
        {
            if (this.gameObject.activeInHierarchy)
            {
                // UpdatePosition never moves ExpChange entries, so this panel-local spot is kept
                // for the whole display.
                info.rootTrans.localPosition = new Vector3(336.0f, -240.0f, 0.0f);
                EXPList.Add(info);
            }
            else
            {

                // While this object is inactive in the hierarchy, the exp gain is not queued; the
                // entry goes straight back to the idle pool.
                mGainInfoPools.Add(info);
                info.label.isUpdateValid = false;
                info.anim.enabled = false;
            }
        }
        else
        {
            mActiveGainInfos.Add(info);
            // Animation.Play does not rewind a clip that is already playing, so a recycled entry
            // is stopped first to restart Bump from its start.
            info.anim.Stop(); //需要强制stop
            info.anim.Play("Bump");
            info.label.isUpdateValid = true;
            info.endTime = Time.time + info.lifeTime;
        }


    }

    /// <summary>
    /// Uses the same take-or-recycle rule without a guard. The 8 special entries always sit in
    /// either the idle pool or the active list, so when the pool is empty the active list holds all
    /// 8 and index 0 exists.
    /// </summary>
    private void AddSpecialDmgInfo(Vector3 worldPos, DmgInfoType type, string text)
    {
        DmgInfoDisplay info;
        if (mDoubleDmgInfoPools.Count > 0)
        {
            info = mDoubleDmgInfoPools[mDoubleDmgInfoPools.Count - 1];
            mDoubleDmgInfoPools.RemoveAt(mDoubleDmgInfoPools.Count - 1);
        }
        else
        {
            info = mActiveDoubleDmgInfos[0];
            mActiveDoubleDmgInfos.RemoveAt(0);
        }

        // Appending keeps the active list ordered oldest first, which is why index 0 is the entry
        // recycled when the pool runs dry.
        mActiveDoubleDmgInfos.Add(info);
        info.worldPos = worldPos;
        info.anim.enabled = true;

        info.anim.Stop();
        //特效符号
        if (type == DmgInfoType.PetAttackSpecial || type == DmgInfoType.LuckAttack || type == DmgInfoType.ZhuoYueAttack || type == DmgInfoType.HolyShield
            || type == DmgInfoType.ElementDamage || type == DmgInfoType.ElementLuckAttack)
        {
            // These six types share the PetSpecial clip. PetAttack picks a side, and Special,
            // PoFang, DoubleHurt and ElementPoFang use Special.
            info.anim.Play("PetSpecial");
            info.lifeTime = info.anim["PetSpecial"].length;
        }
        else if (type == DmgInfoType.PetAttack)
        {
            // Screen.width / 2 is integer division, so on a 1281-pixel-wide screen the split is at
            // 640: a hit at x = 640 plays PetRight and one at x = 639.5 plays PetLeft.
            Vector3 screenPo = AldaRix.GameEngine.Logic.Global.MainCamera.WorldToScreenPoint(worldPos);
            if (screenPo.x >= Screen.width / 2)
            {
                info.anim.Play("PetRight");
                info.lifeTime = info.anim["PetRight"].length;

            }
            else
            {
                info.anim.Play("PetLeft");
                info.lifeTime = info.anim["PetLeft"].length;
            }
        }
        else
        {
            info.anim.Play("Special");
            info.lifeTime = info.anim["Special"].length;
        }


        // labelEX shows only the type's prefix and label only the passed text, both in the type's
        // mapped font. The layout branches below set labelEX's size again.
        info.labelEX.isUpdateValid = true; //增益符号开启更新
        info.labelEX.bitmapFont = mFontMap[(int)type];
        info.labelEX.text = SpecialPrefix[(int)type];
        info.labelEX.fontSize = 32;

        info.label.isUpdateValid = true;
        info.label.bitmapFont = mFontMap[(int)type];
        info.label.text = text;

        info.endTime = Time.time + info.lifeTime;

        // Every type routed here has one branch below, so the prefix offset, pivot, spacing and
        // sizes left from an entry's previous use are always overwritten.
        if (type == DmgInfoType.LuckAttack || type == DmgInfoType.Special)
        {
            info.labelEX.cachedTransform.localPosition = new Vector3(-51, 3.5f, 0);
            info.label.pivot = UIWidget.Pivot.Left;
            info.label.spacingX = -10;
            info.label.fontSize = 32;
            info.labelEX.fontSize = 32;
        }
        else if (type == DmgInfoType.ElementLuckAttack)
        {
            info.labelEX.cachedTransform.localPosition = new Vector3(-44, 27.5f, 0);
            info.label.pivot = UIWidget.Pivot.Left;
            info.label.spacingX = 0;
            info.label.fontSize = 32;
            info.labelEX.fontSize = 32;
        }
        else if (type == DmgInfoType.ZhuoYueAttack)
        {
            info.labelEX.cachedTransform.localPosition = new Vector3(-33, -10.4f, 0);
            info.label.pivot = UIWidget.Pivot.TopLeft;
            info.label.spacingX = -10;
            info.label.fontSize = 32;
            info.labelEX.fontSize = 32;
        }
        else if (type == DmgInfoType.PoFang)
        {
            info.labelEX.cachedTransform.localPosition = new Vector3(-40 - 1.3f, 19, 0);
            info.label.pivot = UIWidget.Pivot.Left;
            info.label.spacingX = -7;
            info.label.fontSize = 32;
            info.labelEX.fontSize = 32;
        }
        else if (type == DmgInfoType.ElementPoFang)
        {
            info.labelEX.cachedTransform.localPosition = new Vector3(-49, 27.62f, 0);
            info.label.pivot = UIWidget.Pivot.Left;
            info.label.spacingX = -7;
            info.label.fontSize = 32;
            info.labelEX.fontSize = 32;
        }
        else if (type == DmgInfoType.DoubleHurt)
        {
            info.labelEX.cachedTransform.localPosition = new Vector3(-38, 2, 0);
            info.label.pivot = UIWidget.Pivot.TopLeft;
            info.label.spacingX = -7;
            info.label.fontSize = 32;
            info.labelEX.fontSize = 32;
        }
        else if (type == DmgInfoType.PetAttack || type == DmgInfoType.PetAttackSpecial)
        {
            info.labelEX.cachedTransform.localPosition = new Vector3(-37.0f, -1.5f, 0);
            info.label.pivot = UIWidget.Pivot.TopLeft;
            info.label.spacingX = -6;
            info.label.fontSize = 30;
            info.labelEX.fontSize = 30;
        }
        else if (type == DmgInfoType.HolyShield)
        {
            info.labelEX.cachedTransform.localPosition = new Vector3(-66, 10, 0);
            info.label.transform.localScale = Vector2.one;
            info.label.pivot = UIWidget.Pivot.TopLeft;
            info.label.spacingX = -6;
            info.label.fontSize = 30;
            info.labelEX.fontSize = 30;
        }
        else if (type == DmgInfoType.ElementDamage)
        {
            info.labelEX.cachedTransform.localPosition = new Vector3(-50, 51, 0);
            info.label.transform.localScale = Vector2.one;
            info.label.pivot = UIWidget.Pivot.Left;
            info.label.spacingX = -6;
            info.label.fontSize = 32;
            info.labelEX.fontSize = 32;
        }
    }

    /// <summary>
    /// Unlike the other two add methods, this one takes idle entries from the front of the pool.
    /// The 12 normal entries follow the same pool-or-active invariant as the special ones, so the
    /// recycled index 0 exists.
    /// </summary>
    private void AddNormalDmgInfo(Vector3 worldPos, DmgInfoType type, string text)
    {
        DmgInfoDisplay info;
        if (mSingleDmgInfoPools.Count > 0)
        {
            info = mSingleDmgInfoPools[0];
            mSingleDmgInfoPools.RemoveAt(0);
        }
        else
        {
            info = mActiveSingleDmgInfos[0];
            mActiveSingleDmgInfos.RemoveAt(0);
        }

        mActiveSingleDmgInfos.Add(info);
        info.worldPos = worldPos;
        info.label.isUpdateValid = true;
        info.label.bitmapFont = mFontMap[(int)type];
        // These types show only their SpecialPrefix entry; the text argument is ignored for them.
        if (
            type == DmgInfoType.Miss
            || type == DmgInfoType.XiShou
            || type == DmgInfoType.FanTan
            || type == DmgInfoType.Vertigo
            || type == DmgInfoType.DingShen
            || type == DmgInfoType.JianSu
            || type == DmgInfoType.MianYi
            || type == DmgInfoType.ElementZhongHe
            || type == DmgInfoType.ElementMianYi
            )
            info.label.text = SpecialPrefix[(int)type];
        else info.label.text = text;

        info.anim.enabled = true;
        info.anim.Stop(); //需要强制stop
        // Normal hits pick a side by screen x: on an 800-pixel-wide screen, x of 400 or more plays
        // DmgRight and anything below plays DmgLeft.
        if (type == DmgInfoType.Normal)
        {
            Vector3 screenPo = AldaRix.GameEngine.Logic.Global.MainCamera.WorldToScreenPoint(worldPos);
            if (screenPo.x >= Screen.width / 2)
            {
                info.anim.Play("DmgRight");
                info.lifeTime = info.anim["DmgRight"].length;
            }
            else
            {
                info.anim.Play("DmgLeft");
                info.lifeTime = info.anim["DmgLeft"].length;
            }
            info.label.fontSize = 32;
        }
        else
        {
            // Miss, XiShou and FanTan share Info, HuiFu uses Heal and the status types use Buff.
            // LeaderNormal is the only one drawn at 36.
            if (type == DmgInfoType.Miss ||
                type == DmgInfoType.XiShou || type == DmgInfoType.FanTan)
            {
                info.anim.Play("Info");
                info.lifeTime = info.anim["Info"].length;
                info.label.fontSize = 32;
            }
            else if (type == DmgInfoType.HuiFu)
            {
                info.anim.Play("Heal");
                info.lifeTime = info.anim["Heal"].length;
                info.label.fontSize = 32;
            }
            else if (type == DmgInfoType.LeaderNormal)
            {
                info.anim.Play("Hurt");
                info.lifeTime = info.anim["Hurt"].length;
                info.label.fontSize = 36;
            }
            else if (type == DmgInfoType.Vertigo || type == DmgInfoType.DingShen || type == DmgInfoType.JianSu || type == DmgInfoType.MianYi
                || type == DmgInfoType.ElementZhongHe || type == DmgInfoType.ElementMianYi)
            {
                info.anim.Play("Buff");
                info.lifeTime = info.anim["Buff"].length;
                info.label.fontSize = 32;
            }
        }
        info.endTime = Time.time + info.lifeTime;
    }

    #endregion

    //单例
    public static DamageInfoManager Instance = null;

    /// <summary>
    /// Registers this component as Instance, then loads clips, fills mFontMap and builds the pools
    /// last, because InitInfoPools attaches the loaded clips.
    /// </summary>
    private void Awake()
    {
        Instance = this;
        mTextAnims = new AnimationClip[12];
        #region 把伤害飘字的动画先读取进来
        // Instantiate makes a separate copy of each loaded clip, so renaming it does not rename
        // the asset returned by Resources.Load.
        mTextAnims[00] = (AnimationClip)Instantiate(Resources.Load<AnimationClip>("Anim/DiaoXueShangHai"));
        mTextAnims[00].name = "Hurt";
        mTextAnims[01] = (AnimationClip)Instantiate(Resources.Load<AnimationClip>("Anim/shanghaishuzi_zhuoyue"));
        mTextAnims[01].name = "Special";
        mTextAnims[02] = (AnimationClip)Instantiate(Resources.Load<AnimationClip>("Anim/JinBiHuoDe"));
        mTextAnims[02].name = "Bump";
        mTextAnims[03] = (AnimationClip)Instantiate(Resources.Load<AnimationClip>("Anim/shanghaishuzi_putong_you"));
        mTextAnims[03].name = "DmgRight";
        mTextAnims[04] = (AnimationClip)Instantiate(Resources.Load<AnimationClip>("Anim/shanghaishuzi_putong"));
        mTextAnims[04].name = "DmgLeft";
        mTextAnims[05] = (AnimationClip)Instantiate(Resources.Load<AnimationClip>("Anim/shanghaishuzi_zhuoyue"));
        mTextAnims[05].name = "Hurt";
        mTextAnims[06] = (AnimationClip)Instantiate(Resources.Load<AnimationClip>("Anim/JiaXueShuZi"));
        mTextAnims[06].name = "Heal";
        mTextAnims[07] = (AnimationClip)Instantiate(Resources.Load<AnimationClip>("Anim/shanghaishuzi_baoji"));
        mTextAnims[07].name = "PetSpecial";
        mTextAnims[08] = (AnimationClip)Instantiate(Resources.Load<AnimationClip>("Anim/shanghaishuzi_miss"));
        mTextAnims[08].name = "Info";
        mTextAnims[09] = (AnimationClip)Instantiate(Resources.Load<AnimationClip>("Anim/shanghaishuzi_zhuangtai"));
        mTextAnims[09].name = "Buff";

        mTextAnims[10] = (AnimationClip)Instantiate(Resources.Load<AnimationClip>("Anim/shanghaishuzi_putong_you")); //右
        mTextAnims[10].name = "PetRight";
        mTextAnims[11] = (AnimationClip)Instantiate(Resources.Load<AnimationClip>("Anim/shanghaishuzi_putong")); //左
        mTextAnims[11].name = "PetLeft";
        #endregion
        //实现一个特图类型映射到不同的NGUIFont
        mFontMap.Add((int)DmgInfoType.JiFen, JiFen_Font);
        // Several types share a font. Miss, XiShou, FanTan and the six status types use MissFont,
        // LuckAttack and Special use LuckyFont, and both pet types use PetAttackFont.
        mFontMap.Add((int)DmgInfoType.CoinChange, CoinChangeFont);
        mFontMap.Add((int)DmgInfoType.DoubleHurt, DoubleHurt_Font);
        mFontMap.Add((int)DmgInfoType.ExpChange, ExpChangeFont);
        mFontMap.Add((int)DmgInfoType.FanTan, MissFont);
        mFontMap.Add((int)DmgInfoType.HuiFu, ZhiLiaoFont);
        mFontMap.Add((int)DmgInfoType.LeaderNormal, LeaderHitFont);
        mFontMap.Add((int)DmgInfoType.LuckAttack, LuckyFont);
        mFontMap.Add((int)DmgInfoType.Miss, MissFont);
        mFontMap.Add((int)DmgInfoType.Normal, Font);
        mFontMap.Add((int)DmgInfoType.PetAttack, PetAttackFont);
        mFontMap.Add((int)DmgInfoType.PetAttackSpecial, PetAttackFont);
        mFontMap.Add((int)DmgInfoType.PoFang, PoFangFont);
        mFontMap.Add((int)DmgInfoType.Special, LuckyFont);
        mFontMap.Add((int)DmgInfoType.XiShou, MissFont);
        mFontMap.Add((int)DmgInfoType.ZhuoYueAttack, Specialfont);
        mFontMap.Add((int)DmgInfoType.Vertigo, MissFont); //状态类字符使用 MissFont
        mFontMap.Add((int)DmgInfoType.DingShen, MissFont);
        mFontMap.Add((int)DmgInfoType.JianSu, MissFont);
        mFontMap.Add((int)DmgInfoType.MianYi, MissFont);
        mFontMap.Add((int)DmgInfoType.ElementZhongHe, MissFont);
        mFontMap.Add((int)DmgInfoType.ElementMianYi, MissFont);
        mFontMap.Add((int)DmgInfoType.HolyShield, HolyShieldFont);
        mFontMap.Add((int)DmgInfoType.ElementDamage, ElementDamageFont);
        mFontMap.Add((int)DmgInfoType.ElementLuckAttack, ElementLuckyFont);
        mFontMap.Add((int)DmgInfoType.ElementPoFang, ElementPoFangFont);
        InitInfoPools();
    }

    /// <summary>
    /// Entries leave the active lists only here, so without regular calls nothing expires, follows
    /// its target or returns to a pool.
    /// </summary>
    public override void ManualUpdate()
    {
        // Each loop walks backwards so removing the current entry does not shift entries not yet
        // visited. An entry whose endTime Time.time has reached is parked and pooled; a live one
        // is moved to its world point.
        for (int i = mActiveSingleDmgInfos.Count - 1; i >= 0; i--)
        {
            DmgInfoDisplay info = mActiveSingleDmgInfos[i];
            if (info.endTime <= Time.time)
            {
                mActiveSingleDmgInfos.Remove(info);
                info.rootTrans.localPosition = new Vector3(2000, -2000, 0);
                mSingleDmgInfoPools.Add(info);
                info.label.isUpdateValid = false;
                info.anim.enabled = false;
            }
            else
            {
                info.UpdatePosition();
            }
        }

        for (int i = mActiveDoubleDmgInfos.Count - 1; i >= 0; i--)
        {
            DmgInfoDisplay info = mActiveDoubleDmgInfos[i];
            if (info.endTime <= Time.time)
            {
                mActiveDoubleDmgInfos.Remove(info);
                info.rootTrans.localPosition = new Vector3(2000, -2000, 0);
                mDoubleDmgInfoPools.Add(info);
                info.label.isUpdateValid = false;
                info.labelEX.isUpdateValid = false;
                info.anim.enabled = false;
            }
            else
            {
                info.UpdatePosition();
            }
        }
        for (int i = mActiveGainInfos.Count - 1; i >= 0; i--)
        {
            DmgInfoDisplay info = mActiveGainInfos[i];
            if (info.endTime <= Time.time)
            {
                mActiveGainInfos.Remove(info);
                info.rootTrans.localPosition = new Vector3(2000, -2000, 0);
                mGainInfoPools.Add(info);
                info.label.isUpdateValid = false;
                info.anim.enabled = false;
            }
            else
            {
                info.UpdatePosition();
            }
        }

        // Releases at most one queued exp gain per interval of just over 0.1 s, because _time
        // restarts at 0 instead of keeping the excess; three exp gains queued together appear
        // about 0.1 s apart. _time keeps counting while the queue is empty, so a new entry can
        // start on the next update.
        _time += Time.deltaTime;
        if (_time > 0.1f)
        {
            _time = 0;
            if (EXPList.Count > 0)
            {
                mActiveGainInfos.Add(EXPList[0]);
                EXPList[0].anim.Stop(); //需要强制stop
                EXPList[0].anim.Play("Bump");
                EXPList[0].label.isUpdateValid = true;
                // The end time is set only on release, so time spent waiting in EXPList does not
                // shorten the Bump display.
                EXPList[0].endTime = Time.time + EXPList[0].lifeTime;
                EXPList[0].UpdatePosition();
                EXPList.RemoveAt(0);
            }
        }
    }

    /// <summary>
    /// One pooled floating-text entry: endTime is an absolute Time.time, lifeTime is the length of
    /// the clip last played, labelEX is set only on special entries and type only by AddGainInfo.
    /// </summary>
    class DmgInfoDisplay
    {
        public Vector3 worldPos;
        public Transform rootTrans;
        public UILabel label;
        public UILabel labelEX;//额外加的字符图
        public DmgInfoType type;
        public Animation anim;
        public float endTime;
        public float lifeTime;

        /// <summary>
        /// Projects worldPos to screen space with the main camera, then back to world space with
        /// the UI camera, and puts the root there. It does nothing when either camera is missing
        /// and never moves ExpChange entries.
        /// </summary>
        public void UpdatePosition()
        {
            if (!Global.UICamera || !Global.MainCamera) return;

            Vector3 pos = Global.MainCamera.WorldToScreenPoint(worldPos);

            pos = Global.UICamera.ScreenToWorldPoint(pos);
            if (rootTrans != null && type != DmgInfoType.ExpChange)
            {
                rootTrans.position = pos;
                //此时z轴应该返回到0，in CameraSetting z轴移动到200
                Vector3 localPos = rootTrans.localPosition;
                localPos.z = 0;
                rootTrans.localPosition = localPos;
            }
        }
    }
}
