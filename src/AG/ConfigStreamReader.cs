#define UNITY_ANDROID
#define ENABLE_PROFILER
#define ASYNCHRONOUSLOGGER
#define ANALYZE_MANAGED_OBJECT
#define ENABLE_MUTEX_MONITOR
#define ENABLE_EFFECT_LOW
#define DEBUG
using System;
using System.IO;
using System.Text;
using AG;
using AG.LitJson;
using Client.Utils;
using Code.Component;
using GameClient;
using GameFramework.EasingEquations;
using HS.PlantSystem;
using AldaRix.Common;
using AldaRix.GameBattle.Logic;
using AldaRix.GameEngine.Logic.ActorSystem;
using AldaRix.GameFramework.ResourceManager;
using AldaRix.GameFramework.Sound;
using Msg.ClientMessage;
using Server.Tools;
using UnityEngine;
using UnityEngine.Profiling;
using AldaRix.GameEngine.Logic;
using AldaRix.GameBattle.Logic.BianShen;
using ComputerProxy = GameClient.ComputerProxy;
using Packet = GameClient.Packet;
using Random = UnityEngine.Random;
using System.Diagnostics;
using Path = System.IO.Path;
using Server.Protocol;
using Object = System.Object;
using AldaRix.GameEngine.Logic.Action;
using SLua;
using Mellalia.Xml;
using Client.Utils.Encrypt;
using AldaRix.GameFramework.Core.ResourceManager;
using GameClient.Battle;
using GameClient.Common;
using System.Linq;
using FastBuf;
using GameClient.ClientTools;
using AldaRix.GameEngine.Logic.VIP;
using CF.BehaviourTree;
using GameClient.LuaBehaviour;
using GameFramework.UserGuide;
using ProtoBuf;
using PandoraLogger;
using GameClient.LuaBehaviour.UI;
using GameClient.LuaBehaviour.UI.FairyLink;
using SocketProxy;
	/// <summary>
	/// A sequential reader over a byte buffer. Ints and lengths are big-endian, and floats use
	/// BitConverter in machine byte order. There are no bounds checks except in ReadString, so a
	/// read past the end throws IndexOutOfRangeException.
	/// </summary>
	public class ConfigStreamReader	{
		private byte[] mBytes;
		private int mPos;
		private int mLength;
		private static System.Text.Encoding utf8NoBOM;
		/// <summary>
		/// With a null buffer the reader stays empty, and any read throws.
		/// </summary>
		public ConfigStreamReader(byte[] bytes)
		{
			if (bytes == null)
			{
				return;
			}
			this.mBytes = bytes;
			this.mPos = 0;
			this.mLength = this.mBytes.Length;
		}
		private static System.Text.Encoding UTF8NoBOM
		{
			get
			{
				if (ConfigStreamReader.utf8NoBOM == null)
				{
					ConfigStreamReader.utf8NoBOM = new System.Text.UTF8Encoding(false);
				}
				return ConfigStreamReader.utf8NoBOM;
			}
		}
		public int Length
		{
			get
			{
				return this.mLength;
			}
		}
		public byte ReadByte()
		{
			byte result = this.mBytes[this.mPos];
			this.mPos++;
			return result;
		}
		public int ReadInt()
		{
			int num = 0;
			num |= (int)this.mBytes[this.mPos] << 24;
			num |= (int)this.mBytes[this.mPos + 1] << 16;
			num |= (int)this.mBytes[this.mPos + 2] << 8;
			num |= (int)this.mBytes[this.mPos + 3];
			this.mPos += 4;
			return num;
		}
		public float ReadFloat()
		{
			float result = BitConverter.ToSingle(this.mBytes, this.mPos);
			this.mPos += 4;
			return result;
		}
		/// <summary>
		/// Reads a 2-byte big-endian length, 0..65535, followed by that many UTF-8 bytes. A length
		/// that runs past the end is logged and cut down to the bytes that remain.
		/// </summary>
		public string ReadString(bool interned = true)
		{
			int num = 0;
			num |= (int)this.mBytes[this.mPos] << 8;
			num |= (int)this.mBytes[this.mPos + 1];
			this.mPos += 2;
			if (num == 0)
			{
				return string.Empty;
			}
			if (this.mPos + num > this.mBytes.Length)
			{
				UnityEngine.Debug.LogError(new System.Text.StringBuilder("Read String length out of range ! ").Append(this.mBytes.Length).Append(" | ").Append(this.mPos).Append(" | ").Append(num).ToString());
				num = this.mBytes.Length - this.mPos;
				if (num <= 0)
				{
					return string.Empty;
				}
			}
			// Strings shorter than 50 bytes go through VOBinOperator.GetString when interned is
			// true.
			string result = (num < 50 && interned) ? VOBinOperator.GetString(this.mBytes, this.mPos, num) : ConfigStreamReader.UTF8NoBOM.GetString(this.mBytes, this.mPos, num);
			this.mPos += num;
			return result;
		}
		/// <summary>
		/// The count is a single byte, so an array holds at most 255 elements. A count of 0 returns
		/// null, not an empty array, and the same applies to the other array readers.
		/// </summary>
		public int[] ReadIntArray()
		{
			int num = (int)this.mBytes[this.mPos];
			this.mPos++;
			if (num == 0)
			{
				return null;
			}
			int[] array = new int[num];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = this.ReadInt();
			}
			return array;
		}
		public float[] ReadFloatArray()
		{
			int num = (int)this.mBytes[this.mPos];
			this.mPos++;
			if (num == 0)
			{
				return null;
			}
			float[] array = new float[num];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = this.ReadFloat();
			}
			return array;
		}
		public string[] ReadStringArray()
		{
			int num = (int)this.mBytes[this.mPos];
			this.mPos++;
			if (num == 0)
			{
				return null;
			}
			string[] array = new string[num];
			for (int i = 0; i < array.Length; i++)
			{
				array[i] = this.ReadString(true);
			}
			return array;
		}
		/// <summary>
		/// This also resets the shared encoding, which every reader will lazily recreate.
		/// </summary>
		public void Dispose()
		{
			this.mBytes = null;
			ConfigStreamReader.utf8NoBOM = null;
		}
	}
