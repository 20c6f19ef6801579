using System;
using System.Collections.Generic;
using UnityEngine;

namespace YGLanguage
{
    /// <summary>
    /// The texts of every language, loaded from the "texts" resource: a tab-separated table whose
    /// first row names the languages after the key column, one key a row after it.
    /// </summary>
    public class TextDatabase
    {
        public delegate void BasicDelegate();

        private static TextDatabase instance;
        private Dictionary<string, Dictionary<Internal_Language, string>> texts = new Dictionary<string, Dictionary<Internal_Language, string>>();

        public static TextDatabase GetInstance()
        {
            if (instance == null)
            {
                instance = new TextDatabase();
            }
            return instance;
        }

        public void Init()
        {
            string[] rows = Resources.Load<TextAsset>("texts").text.Replace("\r", "").Split('\n');
            string[] languages = rows[0].Split('\t');
            texts = new Dictionary<string, Dictionary<Internal_Language, string>>();
            for (int i = 1; i < rows.Length; i++)
            {
                string[] cells = rows[i].Split('\t');
                if (cells[0].Length == 0)
                {
                    continue;
                }
                texts[cells[0]] = new Dictionary<Internal_Language, string>();
                for (int j = 1; j < cells.Length && j < languages.Length; j++)
                {
                    texts[cells[0]][(Internal_Language)Enum.Parse(typeof(Internal_Language), languages[j])] = cells[j];
                }
            }
        }

        /// <summary>
        /// The key's text in the language, or its English text where it has none in it, or the key
        /// itself where it is not in the table.
        /// </summary>
        public string GetText(string key, Internal_Language language)
        {
            Dictionary<Internal_Language, string> row;
            if (!texts.TryGetValue(key, out row))
            {
                return key;
            }
            string text;
            if (row.TryGetValue(language, out text) || row.TryGetValue(Internal_Language.English, out text))
            {
                return text;
            }
            return key;
        }
    }
}
