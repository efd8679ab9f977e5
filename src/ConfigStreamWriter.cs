using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

/// <summary>
/// Класс для записи бинарного потока.
/// </summary>
public class ConfigStreamWriter
{
    static System.Text.Encoding utf8NoBOM;

    List<byte> mBytes = new List<byte>();


    /// <summary>
    /// Gets encoding with no preamble.
    /// </summary>

    static System.Text.Encoding UTF8NoBOM { get { if (utf8NoBOM == null) utf8NoBOM = new System.Text.UTF8Encoding(false); return utf8NoBOM; } }

    /// <summary>
    /// Получить массив. :)
    /// </summary>
    public byte[] ToByteArray()
    {
        // This returns a copy, so the writer can keep appending afterwards.
        return mBytes.ToArray();
    }

    /// <summary>
    /// Add an unsigned byte (8 bits)
    /// </summary>

    public void WriteByte(byte b)
    {
        mBytes.Add(b);
    }

    /// <summary>
    /// Add a 32-bit integer
    /// </summary>

    public void WriteInt(int i)
    {
        // Big-endian, high byte first: 0x01020304 gives 01 02 03 04, and -1 gives FF FF FF FF.
        mBytes.Add((byte)((i & 0xFF000000) >> 24));
        mBytes.Add((byte)((i & 0x00FF0000) >> 16));
        mBytes.Add((byte)((i & 0x0000FF00) >> 8));
        mBytes.Add((byte)((i & 0x000000FF)));
    }

    /// <summary>
    /// Add a 4 byte floating point value
    /// </summary>

    public void WriteFloat(float i)
    {
        // BitConverter writes the float in the machine's native byte order (little-endian on
        // common Unity targets), not big-endian like WriteInt, so a reader must decode the two
        // differently.
        mBytes.AddRange(BitConverter.GetBytes(i));
    }

    /// <summary>
    /// Write a string (UTF-8, 16-bit length prefix)
    /// </summary>

    public void WriteString(string str)
    {
        // Null and empty both become a zero length, so a reader gets back the same value for
        // either.
        if (string.IsNullOrEmpty(str))
        {
            mBytes.Add(0);
            mBytes.Add(0);
            return;
        }

        byte[] bytes = UTF8NoBOM.GetBytes(str);
        int length = bytes.Length;
        // The prefix counts UTF-8 bytes, not characters: "é" has length 1 but is written as 00 02
        // C3 A9.
        mBytes.Add((byte)((length & 0xFF00) >> 8));
        mBytes.Add((byte)((length & 0x00FF) >> 0));
        mBytes.AddRange(bytes);
    }



    //----------------- Расширения ------------------------

    /// <summary>
    /// Запись массива int. Длина не должна превышать 255. Если null или пустой массив - запишется 0
    /// </summary>
    /// <param name="array"></param>
    public void WriteIntArray(int[] array)
    {
        // Null and empty arrays both write a single zero count and no elements.
        if (array == null || array.Length == 0)
        {
            mBytes.Add(0);
            return;
        }

        // The count is a single byte, so only lengths up to 255 round-trip.
        mBytes.Add((byte)array.Length);
        for (int i = 0; i < array.Length; i++) { WriteInt(array[i]); }; // запись массива :)
    }

    /// <summary>
    /// Запись массива float. Длина не должна превышать 255. Если null или пустой массив - запишется 0
    /// </summary>
    /// <param name="array"></param>
    public void WriteFloatArray(float[] array)
    {
        if (array == null || array.Length == 0)
        {
            mBytes.Add(0);
            return;
        }

        mBytes.Add((byte)array.Length);
        for (int i = 0; i < array.Length; i++) { WriteFloat(array[i]); }; // запись массива :)
    }

    /// <summary>
    /// Запись массива данных string (Новых строчек). Длина массива не должна превышать 255. Если null или пустой массив - запишется 0
    /// </summary>
    /// <param name="array"></param>
    public void WriteStringArray(string[] array)
    {
        if (array == null || array.Length == 0)
        {
            mBytes.Add(0);
            return;
        }

        mBytes.Add((byte)array.Length);
        for (int i = 0; i < array.Length; i++) { WriteString(array[i]); }; // запись массива :)
    }
}
