/*
 * Countdown window modes 0 to 2, plus a separate ConstMaxNumber member fixed at 5.
 */
using UnityEngine;


namespace AldaRix.GameFramework.Logic
{
    public enum CountDownWindowTypes
    {
        Normal = 0,
        NumberOnly,
        NumberWithMessage,
        ConstMaxNumber = 5,
    }
  }
