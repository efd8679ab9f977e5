/*
 * Declares an internal callback that receives a native selector pointer.
 */
using System;

namespace GCloud
{
    internal delegate void TXPerformSelectorDelegate(IntPtr selector);
}
