/*
 * Collects text per font name and size so a font can rasterise those glyphs ahead of use, and
 * saves and loads that set as a text file with one "name size characters" line per entry. LoadFile
 * and Add fill the static cache, CacheFontCharacters asks each matching Font to put the cached
 * characters in its texture, and WriteFile writes the cache with each entry's characters sorted
 * and de-duplicated.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;

public class FontCharacters
{
    class CharacterCache
    {
        public string fontName;
        public int size;
        public StringBuilder sb;
    }

    static List<CharacterCache> caches = new List<CharacterCache>();

    public static void Add(string fontName, int fontSize, string text)
    {
        // Entries are keyed by exact font name and size; text is appended with repeats kept, and
        // WriteFile removes them later.
        CharacterCache c = caches.Find(x => x.fontName.Equals(fontName) && x.size == fontSize);
        if (null != c)
        {
            c.sb.Append(text);
        }
        else
        {
            c = new CharacterCache();
            c.fontName = fontName;
            c.size = fontSize;
            c.sb = new StringBuilder(text);
            caches.Add(c);
        }
    }

    public static void CacheFontCharacters(Font[] fonts)
    {
        Dictionary<string, Font> dict = new Dictionary<string, Font>();
        for (int i = 0; i < fonts.Length; ++i)
        {
            // Font names must be unique in the array, since Dictionary.Add throws on a repeated
            // key; cached entries for fonts not passed in are skipped.
            dict.Add(fonts[i].name, fonts[i]);
        }
        for (int i = 0; i < caches.Count; ++i)
        {
            Font font;
            if (dict.TryGetValue(caches[i].fontName, out font))
            {
                font.RequestCharactersInTexture(caches[i].sb.ToString(), caches[i].size);
            }
        }
    }

    public static void LoadFile()
    {
        // Reads from streamingAssets, while WriteFile writes to persistentDataPath.
        string path = Application.streamingAssetsPath + "/preload characters.txt";
        if (!File.Exists(path))
        {
            return;
        }

        string[] lines = File.ReadAllLines(path);
        for (int i = 0; i < lines.Length; ++i)
        {
            int index1 = 0;
            // Splits at the first two spaces, so a font name cannot contain a space while the text
            // after the second space may; "Arial 24 abc" gives name Arial, size 24 and text abc.
            int index2 = lines[i].IndexOf(' ');
            if (index2 < 0)
            {
                continue;
            }
            string fontName = lines[i].Substring(0, lines[i].IndexOf(' '));
            index1 = index2 + 1;
            index2 = lines[i].IndexOf(' ', index1);
            if (index2 < 0)
            {
                continue;
            }
            int fontSize = 0;
            if (!int.TryParse(lines[i].Substring(index1, index2 - index1), out fontSize))
            {
                continue;
            }
            Add(fontName, fontSize, lines[i].Substring(index2 + 1));
        }
    }

    public static void WriteFile()
    {
        string[] lines = new string[caches.Count];
        for (int i = 0; i < caches.Count; ++i)
        {
            // Sorting puts equal characters side by side, so one pass removes repeats. Line breaks
            // are also dropped so each entry stays on one line.
            List<char> list = new List<char>(caches[i].sb.ToString().ToCharArray());
            list.RemoveAll(x => x == '\r' || x == '\n');
            list.Sort();
            if (list.Count == 0)
            {
                continue;
            }
            char c = list[0];
            // Walks the sorted list keeping only the first of each run: "cabca" sorts to "aabcc"
            // and leaves "abc".
            for (int j = 1; j < list.Count; )
            {
                if (list[j] == c || list[j] == '\r' || list[j] == '\n')
                {
                    list.RemoveAt(j);
                }
                else
                {
                    c = list[j];
                    ++j;
                }
            }
            lines[i] = string.Format("{0} {1} {2}", caches[i].fontName, caches[i].size, new string(list.ToArray()));
        }

        File.WriteAllLines(Application.persistentDataPath + "/preload characters.txt", lines);
    }
}
