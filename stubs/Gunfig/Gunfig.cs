// Stand-in for Gunfig (namespace Gunfiguration): a mod's page of options, saved under
// Application.persistentDataPath. A small working replacement written from its callers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Gunfiguration
{
    public class Gunfig
    {
        public enum Update { OnRestart, Immediate }

        private static readonly Dictionary<string, Gunfig> s_pages = new Dictionary<string, Gunfig>();
        private readonly string m_path;
        private readonly Dictionary<string, bool> m_saved;
        private readonly Dictionary<string, bool> m_values = new Dictionary<string, bool>();
        private readonly Dictionary<string, Update> m_updates = new Dictionary<string, Update>();

        private Gunfig(string modName)
        {
            m_path = Path.Combine(Application.persistentDataPath, "gunfig", Regex.Replace(modName, @"\[[^\]]*\]|[^\w' -]", "") + ".json");
            m_saved = File.Exists(m_path) ? JsonSerializer.Deserialize<Dictionary<string, bool>>(File.ReadAllText(m_path)) : new Dictionary<string, bool>();
        }

        /// <summary>
        /// The page with this (rich text) title, made on first use.
        /// </summary>
        public static Gunfig Get(string modName)
        {
            if (!s_pages.TryGetValue(modName, out Gunfig page))
                s_pages[modName] = page = new Gunfig(modName);
            return page;
        }

        /// <summary>
        /// Adds a toggle; it starts with its saved value, or the default when none is saved.
        /// </summary>
        public void AddToggle(string key, bool enabled = false, string label = null, Action<string, string> callback = null, Update updateType = Update.OnRestart)
        {
            m_values[key] = m_saved.TryGetValue(key, out bool saved) ? saved : enabled;
            m_updates[key] = updateType;
        }

        public bool Enabled(string key) => m_values[key];

        /// <summary>
        /// The player's choice in the menu: it is saved at once, and an OnRestart option takes
        /// effect at the next start.
        /// </summary>
        public void SetToggle(string key, bool enabled)
        {
            m_saved[key] = enabled;
            if (m_updates[key] == Update.Immediate)
                m_values[key] = enabled;
            Directory.CreateDirectory(Path.GetDirectoryName(m_path));
            File.WriteAllText(m_path, JsonSerializer.Serialize(m_saved));
        }
    }

    public static class GunfigHelpers
    {
        public static string WithColor(this string text, Color color) => $"[color #{ColorUtility.ToHtmlStringRGB(color)}]{text}[/color]";
    }
}
