/*
 * Reads values in sequence from a byte array for binary config data, advancing one shared position
 * after each read. Integers and the 2-byte string lengths are big-endian, while floats use
 * BitConverter's platform byte order. Array reads start with a one-byte count, so an array holds
 * at most 255 elements, and a count of zero returns null. Only ReadString checks the end of the
 * buffer, so the caller must read fields in exactly the order they were written.
 */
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
using AldaRix.Common;
using Server.Tools;
using UnityEngine;
using AldaRix.GameEngine.Logic;
using Random = UnityEngine.Random;
using System.Diagnostics;
using Path = System.IO.Path;
using Object = System.Object;
using Mellalia.Xml;
using System.Linq;
using ProtoBuf;
	public class ConfigStreamReader	{
		private byte[] mBytes;
		private int mPos;
		private int mLength;
		private static System.Text.Encoding utf8NoBOM;
		/// <summary>
		/// A null array leaves the reader empty, with Length 0. Any read after that throws.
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
		/// <summary>
		/// For example, the bytes 00 00 01 02 give 258.
		/// </summary>
		public int ReadInt()
		{
			int value = 0;
			value |= (int)this.mBytes[this.mPos] << 24;
			value |= (int)this.mBytes[this.mPos + 1] << 16;
			value |= (int)this.mBytes[this.mPos + 2] << 8;
			value |= (int)this.mBytes[this.mPos + 3];
			this.mPos += 4;
			return value;
		}
		public float ReadFloat()
		{
			float result = BitConverter.ToSingle(this.mBytes, this.mPos);
			this.mPos += 4;
			return result;
		}
		/// <summary>
		/// The length prefix is two big-endian bytes. For example, 00 05 followed by five bytes
		/// yields a 5-byte string.
		/// </summary>
		public string ReadString(bool interned = true)
		{
			int byteCount = 0;
			byteCount |= (int)this.mBytes[this.mPos] << 8;
			byteCount |= (int)this.mBytes[this.mPos + 1];
			this.mPos += 2;
			if (byteCount == 0)
			{
				return string.Empty;
			}
			// A length that runs past the buffer is logged and cut down to the bytes that remain.
			if (this.mPos + byteCount > this.mBytes.Length)
			{
				UnityEngine.Debug.LogError(new System.Text.StringBuilder("Read String length out of range ! ").Append(this.mBytes.Length).Append(" | ").Append(this.mPos).Append(" | ").Append(byteCount).ToString());
				byteCount = this.mBytes.Length - this.mPos;
				if (byteCount <= 0)
				{
					return string.Empty;
				}
			}
			// Strings under 50 bytes with interned set go through VOBinOperator.GetString. All
			// others are decoded as UTF-8 without a BOM.
			string result = (byteCount < 50 && interned) ? VOBinOperator.GetString(this.mBytes, this.mPos, byteCount) : ConfigStreamReader.UTF8NoBOM.GetString(this.mBytes, this.mPos, byteCount);
			this.mPos += byteCount;
			return result;
		}
		public int[] ReadIntArray()
		{
			int elementCount = (int)this.mBytes[this.mPos];
			this.mPos++;
			if (elementCount == 0)
			{
				return null;
			}
			int[] values = new int[elementCount];
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = this.ReadInt();
			}
			return values;
		}
		public float[] ReadFloatArray()
		{
			int elementCount = (int)this.mBytes[this.mPos];
			this.mPos++;
			if (elementCount == 0)
			{
				return null;
			}
			float[] values = new float[elementCount];
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = this.ReadFloat();
			}
			return values;
		}
		public string[] ReadStringArray()
		{
			int elementCount = (int)this.mBytes[this.mPos];
			this.mPos++;
			if (elementCount == 0)
			{
				return null;
			}
			string[] values = new string[elementCount];
			for (int i = 0; i < values.Length; i++)
			{
				values[i] = this.ReadString(true);
			}
			return values;
		}
		/// <summary>
		/// Clears the shared encoding as well as the buffer. The UTF8NoBOM property recreates the
		/// encoding on its next use.
		/// </summary>
		public void Dispose()
		{
			this.mBytes = null;
			ConfigStreamReader.utf8NoBOM = null;
		}
	}
