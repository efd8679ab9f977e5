/*
 * Shows a number as a row of per-digit animations under an experience or coin icon, and flashes a
 * short effect object. Init picks the icon and hides the effect. SetNum splits a value into
 * digits, compares them with the value from the previous call and gives each digit animation its
 * target. PlayEffect shows the effect, and a timed Invoke hides it and then runs the caller's
 * callback.
 */
using System;
using UnityEngine;
using AldaRix.UIEngine;
using AldaRix.GameEngine;
using AldaRix.GameEngine.Common;
using AldaRix.Common;


public class CoinExpTip : MonoBehaviour
{
    private const float EFFECT_TIME = 0.1f;
    private const string EXP = "HuoDeJingYan";
    private const string COIN = "HuoDeJingBi";

    public NumAnimation[] numAnims;
    public UISprite expSprite;

    public GameObject effectObj;

    private int curTest;
    private int[] test = new int[] { 1234, 234, 5678, 423, 456, 678, 789, 4324, 546, 567, 567, 111111, 23242,
    23423,142342,};

    public Vector3 Pos
    {
        get { return transform.position; }
    }

    private bool isPlayingEffect;
    private System.Action PlayEffectBack;

    public void Init(bool isExp = true)
    {
        if (expSprite != null)
        {
            expSprite.spriteName = isExp ? EXP : COIN;
        }

        if (effectObj != null)
        {
            effectObj.SetActive(false);
        }
    }

    private long lastNum = 0;
    public void SetNum(long num)
    {
        // Digits are right-aligned, one slot per animation: the last character fills the last
        // slot, missing leading slots get 0, and digits beyond the slot count are dropped. With 4
        // slots, 123 gives [0,1,2,3]; with 3 slots, 1234 gives [2,3,4].
        long[] values = new long[numAnims.Length];
        char[] chars = num.ToString().ToCharArray();

        int index = chars.Length - 1;
        for (int i = values.Length - 1; i >= 0; i--)
        {
            if (index >= 0)
            {
                values[i] = long.Parse(chars[index--].ToString()); 
            }
            else
            {
                values[i] = 0;
            }
        }

        long[] lastValues = new long[numAnims.Length];
        chars = lastNum.ToString().ToCharArray();

        index = chars.Length - 1;
        for (int i = lastValues.Length - 1; i >= 0; i--)
        {
            if (index >= 0)
            {
                lastValues[i] = long.Parse(chars[index--].ToString());
            }
            else
            {
                lastValues[i] = 0;
            }
        }

        int diffIndex = -1;
        for (int i = 0; i < values.Length; i++)
        {
            if (values[i] != lastValues[i])
            {
                diffIndex = i;
                break;
            }
        }

        if (numAnims != null && numAnims.Length > 0)
        {
            for (int i = 0; i < numAnims.Length; i++)
            {
                // The flag is true for the leftmost changed slot and every slot to its right, and
                // false elsewhere, including everywhere when nothing changed. With 3 slots, 123
                // then 128 gives false, false, true; 123 then 193 gives false, true, true.
                numAnims[i].SetTarget(values[i], (diffIndex >= 0) && !(i < diffIndex));
            }
        }

        lastNum = num;
    }

    public void PlayEffect(System.Action playEffectBack = null)
    {
        // While an effect is showing, further calls return at once and their callback is not kept.
        if (isPlayingEffect)
        {
            return;
        }

        isPlayingEffect = true;
        effectObj.SetActive(true);
        this.PlayEffectBack = playEffectBack;
        // Invoke finds the method by name, so this string must match DelayCloseEffect.
        Invoke("DelayCloseEffect", EFFECT_TIME);
    }

    private void DelayCloseEffect()
    {
        effectObj.SetActive(false);
        // The flag is cleared before the callback runs, so the callback can start another effect.
        isPlayingEffect = false;

        if (this.PlayEffectBack != null)
        {
            this.PlayEffectBack();
        }
    }

    private void OnDestroy()
    {
        // Cancels the pending close, so DelayCloseEffect and the stored callback do not run after
        // destruction.
        CancelInvoke();
        isPlayingEffect = false;
    }
}
