// Stand-in for the framework's client services (COM.ClientServicePack): the log (to the platform
// log), the user profile (kept in config\UserProfile.xml beside the program:
// <UserProfile><Item Section="…" Key="…" Value="…"/></UserProfile>), the local base-info store
// (here: the folder "匹配声音" with one entry per sound file in ConfigSounds\) and sound playback.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Media;
using System.Xml.Linq;
using TORREBEX.WPF.Core;

namespace COM.ClientServicePack
{
    public static partial class logOperate
    {
        public static void LogInfo(string msg) { UcfContext.LogInfo(msg); }
        public static void LogWarn(string msg) { UcfContext.LogInfo(msg); }
        public static void LogError(string msg) { UcfContext.LogError(msg); }
    }

    public static partial class sqliteDbOperate
    {
        public static string UserProfilePath { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "config", "UserProfile.xml");

        private static XElement Load()
        {
            return File.Exists(UserProfilePath) ? XElement.Load(UserProfilePath) : new XElement("UserProfile");
        }

        private static XElement Find(XElement root, string section, string key)
        {
            return root.Elements("Item").FirstOrDefault(i => (string)i.Attribute("Section") == section && (string)i.Attribute("Key") == key);
        }

        /// <summary>The value saved under section/key; defaultValue when there is none.</summary>
        public static string ReadUserProfile(string section, string key, string defaultValue)
        {
            var item = Find(Load(), section, key);
            return item == null ? defaultValue : (string)item.Attribute("Value");
        }

        public static void WriteUserProfile(string section, string key, string value)
        {
            var root = Load();
            var item = Find(root, section, key);
            if (item == null)
                root.Add(item = new XElement("Item", new XAttribute("Section", section), new XAttribute("Key", key)));
            item.SetAttributeValue("Value", value);
            Directory.CreateDirectory(Path.GetDirectoryName(UserProfilePath));
            root.Save(UserProfilePath);
        }
    }

    /// <summary>One entry of the local base-info tree.</summary>
    public partial class LocalBaseInfo
    {
        public string HangItemCode { get; set; }
        public string HangItemName { get; set; }
        public string ParId { get; set; }
        public object Value { get; set; }
    }

    public static partial class LocalRepo
    {
        public static List<LocalBaseInfo> GetAllBaseInfo()
        {
            var list = new List<LocalBaseInfo> { new LocalBaseInfo { HangItemCode = "MatchSound", HangItemName = "匹配声音" } };
            if (Directory.Exists("ConfigSounds"))
                list.AddRange(Directory.GetFiles("ConfigSounds", "*.wav").Select(f => new LocalBaseInfo { HangItemCode = f, HangItemName = Path.GetFileNameWithoutExtension(f), ParId = "MatchSound", Value = Path.GetFileName(f) }));
            return list;
        }
    }

    public static partial class HXSound
    {
        private static SoundPlayer player;

        public static void PlaySound(string path)
        {
            player = new SoundPlayer(path);
            player.Play();
        }

        public static void StopSound()
        {
            if (player != null)
                player.Stop();
        }
    }
}
