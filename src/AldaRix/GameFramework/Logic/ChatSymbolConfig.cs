/*
 * Replaces emoticon names in chat text with their image markup. On first use the emoticon list is
 * read once from the ChatBiaoQingVO config and cached for the life of the single shared instance.
 * FormatToHtml then scans the text from left to right, trying every emoticon at each position.
 */
using System.Collections.Generic;
using System.Text;
using AldaRix.Common;

namespace AldaRix.GameFramework.Logic
{
    /// <summary>
    /// The chat emoticons of Config/BiaoQing. The emoticon panel puts an emoticon's Name into the
    /// text; FormatToHtml turns each such name back into its image tag.
    /// </summary>
    public class ChatSymbolConfig
    {
        private static ChatSymbolConfig _Singleton;
        public static ChatSymbolConfig Singleton
        {
            get
            {
                if (_Singleton == null)
                {
                    _Singleton = new ChatSymbolConfig();
                }
                return _Singleton;
            }
        }

        /// <summary>
        /// The emoticons, longest name first, so that a name holding a shorter one wins.
        /// </summary>
        private List<ChatBiaoQingVO> m_Symbols;

        private List<ChatBiaoQingVO> Symbols
        {
            get
            {
                if (m_Symbols == null)
                {
                    m_Symbols = new List<ChatBiaoQingVO>();
                    DictionaryView<int, ChatBiaoQingVO> data = ConfigVO<ChatBiaoQingVO>.Instance.GetData();
                    if (data != null)
                    {
                        foreach (var item in data)
                        {
                            // Entries with empty names are left out. An empty name would match at
                            // every position without moving p forward, and FormatToHtml would
                            // never end.
                            if (item.Value != null && !string.IsNullOrEmpty(item.Value.Name))
                            {
                                m_Symbols.Add(item.Value);
                            }
                        }
                    }
                    m_Symbols.Sort((a, b) => b.Name.Length.CompareTo(a.Name.Length));
                }
                return m_Symbols;
            }
        }

        public string FormatToHtml(string text)
        {
            // Null or empty text is returned unchanged.
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }
            List<ChatBiaoQingVO> symbols = Symbols;
            StringBuilder sb = new StringBuilder(text.Length);
            int p = 0;
            while (p < text.Length)
            {
                ChatBiaoQingVO found = null;
                for (int i = 0; i < symbols.Count; i++)
                {
                    // This is an ordinal, case-sensitive comparison of the name against the text
                    // at p. A name longer than the text that remains cannot match.
                    if (string.CompareOrdinal(text, p, symbols[i].Name, 0, symbols[i].Name.Length) == 0)
                    {
                        found = symbols[i];
                        break;
                    }
                }
                if (found != null)
                {
                    sb.Append(found.GetHtmlStr());
                    // Example: with the names "/ab" and "/a", the text "x/abc" copies x, matches
                    // "/ab" at p 1 and jumps to p 4, then copies c.
                    p += found.Name.Length;
                }
                else
                {
                    sb.Append(text[p]);
                    p++;
                }
            }
            return sb.ToString();
        }
    }
}
