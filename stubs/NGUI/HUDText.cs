// Stands in for the UI widget library: floating texts over a point; keeps the newest ones (at most MaxCount) until their time runs out.
using System.Collections.Generic;
using UnityEngine;

public class HUDText : MonoBehaviour
{
    private class Entry
    {
        public string text;
        public Color color;
        public float stay;
        public float offsetX;
        public float fontSize;
    }

    public int MaxCount = 10;
    private List<Entry> entries = new List<Entry>();

    public void Add(string text, Color color, float stayDuration, float offsetX, float fontSize)
    {
        Entry e = new Entry();
        e.text = text;
        e.color = color;
        e.stay = stayDuration;
        e.offsetX = offsetX;
        e.fontSize = fontSize;
        entries.Add(e);
        while (MaxCount > 0 && entries.Count > MaxCount) entries.RemoveAt(0);
    }

    protected virtual void Update()
    {
        for (int i = entries.Count - 1; i >= 0; --i)
        {
            entries[i].stay -= Time.deltaTime;
            if (entries[i].stay <= 0f) entries.RemoveAt(i);
        }
    }
}
