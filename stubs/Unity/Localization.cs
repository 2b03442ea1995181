// Stand-in for Unity's Localization package: one string table, read from the game's data folder
// (Localization/StringTable.csv: a key column, then one column per locale), smart strings reduced to
// "{member}" placeholders filled from the string's arguments, and "{flag:when true|when false}" for a bool.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.Tables;

namespace UnityEngine.Localization.Tables
{
    public struct TableEntryReference
    {
        public string Key { get; set; }

        /// <summary>
        /// Keys are held by name only here; Unity's entry reference can also hold a numeric key id
        /// and converts from one.
        /// </summary>
        public static implicit operator TableEntryReference(string key) => new TableEntryReference { Key = key };
        public static implicit operator string(TableEntryReference reference) => reference.Key;

        public override string ToString() => Key;
    }
}

namespace UnityEngine.Localization
{
    public class Locale : ScriptableObject
    {
    }

    public abstract class LocalizedReference
    {
        [SerializeField] private TableEntryReference tableEntryReference;

        internal Action changed;

        public TableEntryReference TableEntryReference
        {
            get => tableEntryReference;
            set
            {
                tableEntryReference = value;
                changed?.Invoke();
            }
        }
    }

    [Serializable]
    public class LocalizedString : LocalizedReference
    {
        [field: SerializeField] public List<object> Arguments { get; set; } = new List<object>();

        /// <summary>The entry's text in the selected locale, its placeholders filled from the arguments.</summary>
        public string GetLocalizedString()
        {
            string key = TableEntryReference.Key;
            string text = string.IsNullOrEmpty(key) ? "" : StringTable.Get(key, LocalizationSettings.SelectedLocale);
            return Regex.Replace(text, @"\{(\w+)(?::([^{}]*))?\}", m =>
            {
                object value = Argument(m.Groups[1].Value);
                return value is bool flag && m.Groups[2].Success ? m.Groups[2].Value.Split('|')[flag ? 0 : 1] : value?.ToString() ?? m.Value;
            });
        }

        private object Argument(string member)
        {
            if (int.TryParse(member, out int index))
            {
                return index < Arguments.Count ? Arguments[index] : null;
            }
            foreach (var argument in Arguments.Where(a => a != null))
            {
                var flags = BindingFlags.Instance | BindingFlags.Public;
                var property = argument.GetType().GetProperty(member, flags);
                if (property != null)
                {
                    return property.GetValue(argument);
                }
                var field = argument.GetType().GetField(member, flags);
                if (field != null)
                {
                    return field.GetValue(argument);
                }
            }
            return null;
        }
    }

    [Serializable]
    public class LocalizedSprite : LocalizedReference
    {
    }

    internal static class StringTable
    {
        private static Dictionary<string, string[]> entries;
        internal static List<Locale> locales;

        internal static void Load()
        {
            if (entries != null)
            {
                return;
            }
            entries = new Dictionary<string, string[]>();
            locales = new List<Locale>();
            string path = Path.Combine(Application.dataPath, "Localization", "StringTable.csv");
            if (!File.Exists(path))
            {
                Debug.LogError("String table not found: " + path);
                return;
            }
            var rows = Parse(File.ReadAllText(path));
            foreach (var column in rows[0].Skip(1))
            {
                locales.Add(new Locale { name = column });
            }
            foreach (var row in rows.Skip(1).Where(r => r.Count > 0 && r[0] != ""))
            {
                entries[row[0]] = row.Skip(1).ToArray();
            }
        }

        internal static string Get(string key, Locale locale)
        {
            Load();
            int column = Math.Max(0, locales.IndexOf(locale));
            if (entries.TryGetValue(key, out var texts) && column < texts.Length)
            {
                return texts[column];
            }
            return "No translation found for '" + key + "'";
        }

        private static List<List<string>> Parse(string csv)
        {
            var rows = new List<List<string>> { new List<string>() };
            var cell = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < csv.Length; i++)
            {
                char c = csv[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < csv.Length && csv[i + 1] == '"')
                    {
                        cell.Append('"');
                        i++;
                    }
                    else if (c == '"')
                    {
                        quoted = false;
                    }
                    else
                    {
                        cell.Append(c);
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    rows[rows.Count - 1].Add(cell.ToString());
                    cell.Clear();
                }
                else if (c == '\n')
                {
                    rows[rows.Count - 1].Add(cell.ToString());
                    cell.Clear();
                    rows.Add(new List<string>());
                }
                else if (c != '\r')
                {
                    cell.Append(c);
                }
            }
            rows[rows.Count - 1].Add(cell.ToString());
            return rows;
        }
    }
}

namespace UnityEngine.Localization.Settings
{
    public class AvailableLocales
    {
        public List<Locale> Locales
        {
            get
            {
                StringTable.Load();
                return StringTable.locales;
            }
        }
    }

    public static class LocalizationSettings
    {
        private static Locale selectedLocale;
        internal static readonly List<Components.LocalizeStringEvent> active = new List<Components.LocalizeStringEvent>();

        /// <summary>
        /// Always already finished in this stub, so code that waits on it goes on at once; in Unity
        /// the operation loads the localization settings and locales asynchronously.
        /// </summary>
        public static AsyncOperation InitializationOperation => new AsyncOperation { isDone = true, progress = 1 };

        public static AvailableLocales AvailableLocales { get; } = new AvailableLocales();

        public static Locale SelectedLocale
        {
            // With no locale chosen, this stub falls back to the table's first locale column,
            // while Unity picks the starting locale through its startup locale selectors.
            get => selectedLocale ?? AvailableLocales.Locales.FirstOrDefault();
            set
            {
                selectedLocale = value;
                foreach (var e in active.ToList())
                {
                    e.RefreshString();
                }
            }
        }

        internal static void Reset()
        {
            selectedLocale = null;
            active.Clear();
        }
    }
}

namespace UnityEngine.Localization.Components
{
    public class LocalizedMonoBehaviour : MonoBehaviour
    {
    }

    public class UnityEventString : UnityEvent<string>
    {
    }

    public class LocalizeStringEvent : LocalizedMonoBehaviour
    {
        [field: SerializeField] public LocalizedString StringReference { get; set; } = new LocalizedString();

        [field: SerializeField] public UnityEventString OnUpdateString { get; set; } = new UnityEventString();

        private void OnEnable()
        {
            StringReference.changed = RefreshString;
            LocalizationSettings.active.Add(this);
            RefreshString();
        }

        private void OnDisable()
        {
            StringReference.changed = null;
            LocalizationSettings.active.Remove(this);
        }

        public void RefreshString()
        {
            OnUpdateString.Invoke(StringReference.GetLocalizedString());
        }
    }

    /// <summary>The sprite of a table entry: art is a blank placeholder, so only the entry is kept.</summary>
    public class LocalizeSpriteEvent : LocalizedMonoBehaviour
    {
        [field: SerializeField] public LocalizedSprite AssetReference { get; set; } = new LocalizedSprite();
    }
}
