/*
 * Declares a write-only target property through which a loaded Unity object is handed over.
 */
using System;
using UnityEngine;

namespace AldaRix.GameEngine
{
	/// <summary>
	/// 异步加载接口
	/// </summary>
	public interface IAsyncLoad
	{
		UnityEngine.Object target { set; }
	}
}
