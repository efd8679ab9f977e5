using System;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Utils extension class to access internal systemCopyBuffer from GUIUtility
/// </summary>
public class ClipboardHelper
{
	#region internal member access
	/// <summary>
	/// Cached after the first lookup so the reflection search runs only once.
	/// </summary>
	static PropertyInfo m_systemCopyBufferProperty = null;
	
	static PropertyInfo GetSystemCopyBufferProperty()
	{
		if (m_systemCopyBufferProperty == null) {
			Type T = typeof(GUIUtility);
			// Only a static non-public member matches. If the property is missing or public, the
			// lookup yields null and the exception below is thrown.
			m_systemCopyBufferProperty = T.GetProperty("systemCopyBuffer",
        		BindingFlags.Static | BindingFlags.NonPublic);
			if (m_systemCopyBufferProperty == null)
				throw new Exception("Can't access internal member 'GUIUtility.systemCopyBuffer' it may have been removed / renamed");
		}
		
		return m_systemCopyBufferProperty;  
	}

    /// <summary>
    /// Gets or sets the clip board.
    /// </summary>
    /// <value>The clip board.</value>
    public static string clipBoard
    {
        get
        {
            PropertyInfo P = GetSystemCopyBufferProperty();
            // The property is static, so null is passed as the target.
            return (string)P.GetValue(null, null);
        }
        set
        {
            PropertyInfo P = GetSystemCopyBufferProperty();
            P.SetValue(null, value, null);
        }
    }
	#endregion
}
