// Stand-in for MelonLoader, the loader that runs the mod in the game: only what the mod and the
// example use. Preferences persist as TOML in UserData/MelonPreferences.cfg.
using System;
using System.Collections.Generic;
using System.IO;
using Tomlet;
using Tomlet.Models;

namespace MelonLoader
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class MelonInfoAttribute : Attribute
    {
        public Type SystemType;
        public string Name, Version, Author;

        /// <summary>
        /// downloadLink is accepted but not kept, while MelonLoader's attribute stores it as
        /// DownloadLink.
        /// </summary>
        public MelonInfoAttribute(Type type, string name, string version, string author, string downloadLink = null)
        {
            (SystemType, Name, Version, Author) = (type, name, version, author);
        }
    }

    public abstract class MelonMod
    {
        public virtual void OnInitializeMelon() { }
    }

    public static class MelonLogger
    {
        /// <summary>
        /// Writes the text as given, while MelonLoader's logger also prefixes a timestamp and the
        /// mod's name.
        /// </summary>
        public static void Msg(string txt) { Console.WriteLine(txt); }
    }

    public static class MelonPreferences
    {
        public static readonly string FilePath = Path.Combine("UserData", "MelonPreferences.cfg");

        // Reads the file afresh, as a new session does.
        public static MelonPreferences_Category CreateCategory(string identifier)
        {
            return new MelonPreferences_Category(identifier, File.Exists(FilePath) ? TomlParser.ParseFile(FilePath) : TomlDocument.CreateEmpty());
        }
    }

    public class MelonPreferences_Category
    {
        readonly TomlDocument document;
        readonly TomlTable table;
        readonly List<Action> entries = new List<Action>();

        public MelonPreferences_Category(string identifier, TomlDocument document)
        {
            this.document = document;
            table = document.ContainsKey(identifier) ? document.GetSubTable(identifier) : new TomlTable();
            document.Entries[identifier] = table;
        }

        public MelonPreferences_Entry<T> CreateEntry<T>(string identifier, T default_value)
        {
            var entry = new MelonPreferences_Entry<T> { Value = table.ContainsKey(identifier) ? TomletMain.To<T>(table.GetValue(identifier)) : default_value };
            entries.Add(() => table.Entries[identifier] = TomletMain.ValueFrom(entry.Value));
            return entry;
        }

        public void SaveToFile(bool printmsg = true)
        {
            entries.ForEach(save => save());
            Directory.CreateDirectory(Path.GetDirectoryName(MelonPreferences.FilePath));
            File.WriteAllText(MelonPreferences.FilePath, document.SerializedValue);
        }
    }

    public class MelonPreferences_Entry<T>
    {
        public T Value;
    }
}
