/*
 * Keeps one count per integer key in a dictionary. Copy replaces the dictionary, and a null map
 * gives an empty one. AddTimes and UpdateTimes both set the given count, inserting the key when it
 * is new. GetBuyTimes returns 0 for a key it does not hold.
 */
using System.Collections.Generic;

public class ShenDianDataManager
{
	private Dictionary<int, int> BuyTimes = new Dictionary<int, int>();

	public ShenDianDataManager()
	{}

	public void Clear()
	{
		BuyTimes.Clear();
	}

	public void Copy(Dictionary<int, int> buyTimes)
	{
		if (null == buyTimes)
		{
			BuyTimes = new Dictionary<int, int>();
		}
		else
		{
			// Copying means later AddTimes calls do not change the caller's map.
			BuyTimes = new Dictionary<int, int>(buyTimes);
		}
	}

	public void AddTimes(int key, int times)
	{
		if (BuyTimes.ContainsKey(key))
		{
			BuyTimes[key] = times;
		}
		else
		{
			BuyTimes.Add(key, times);
		}
	}

	public void UpdateTimes(int key, int times)
	{
		if (BuyTimes.ContainsKey(key))
		{
			BuyTimes[key] = times;
		}
		else
		{
			BuyTimes.Add(key, times);
		}
	}

	public int GetBuyTimes(int key)
	{
		int times = 0;
		if (BuyTimes.TryGetValue(key, out times))
		{
			return times;
		}

		return 0;
	}

	public Dictionary<int, int>.Enumerator GetBuyTimesEnumerator()
	{
		return BuyTimes.GetEnumerator();
	}
}
