// Stand-in for the game, Unity and BepInEx. Main loads each plugin as BepInEx does and enables it
// as Unity does.
using System.Reflection;
using BepInEx;
using BepInEx.Logging;
using Menu.Remix;
using Menu.Remix.MixedUI;
using MoreSlugcats;
using UnityEngine;

public class RainWorld
{
    public static void Main(string[] pluginPaths)
    {
        foreach (Type type in pluginPaths.SelectMany(path => Assembly.LoadFrom(path).GetTypes()).Where(type => type.IsDefined(typeof(BepInPlugin))))
        {
            type.GetMethod("OnEnable", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Activator.CreateInstance(type), null);
        }
        new RainWorld().OnModsInit();
        foreach ((string modId, OptionInterface options) in MachineConnector.registeredOIs)
        {
            Console.WriteLine($"Options of {modId}:");
            options.Initialize();
            Console.WriteLine(string.Join("\n", options.Tabs.SelectMany(tab => tab.items.Prepend(tab))));
        }
    }

    public void OnModsInit() => On.RainWorld.Invoke(self => { }, this);
}

public class Player
{
    public static float PyroDeathThreshold() => 0.65f;
}

public class BubbleGrass
{
    public MoreSlugcatsEnums.SlugcatStatsName holder;
    public bool underWater;
    public float oxygen;

    public void Update()
    {
        if (holder == MoreSlugcatsEnums.SlugcatStatsName.Artificer || underWater)
        {
            oxygen -= 0.1f;
        }
    }
}

namespace MoreSlugcats
{
    public static class MoreSlugcatsEnums
    {
        public record SlugcatStatsName(string value)
        {
            public static readonly SlugcatStatsName Artificer = new(nameof(Artificer));
        }
    }
}

namespace RWCustom
{
    public static class Custom { }
}

namespace OverseerHolograms
{
    public class OverseerHologram { }
}

namespace Menu.Remix
{
    public static class MachineConnector
    {
        public static readonly Dictionary<string, OptionInterface> registeredOIs = new();
        public static void SetRegisteredOI(string modId, OptionInterface options) => registeredOIs[modId] = options;
    }
}

namespace Menu.Remix.MixedUI
{
    public abstract class OptionInterface
    {
        public OpTab[] Tabs;
        public readonly ConfigHolder config = new();
        public abstract void Initialize();
    }

    public class ConfigHolder
    {
        public Configurable<T> Bind<T>(string key, T defaultValue) => new(key, defaultValue);
    }

    public record Configurable<T>(string key, T Value);

    public record OpTab(OptionInterface owner, string name)
    {
        internal readonly List<object> items = new();
        public void AddItems(params object[] elements) => items.AddRange(elements);
    }

    public record OpLabel(Vector2 pos, Vector2 size, string text, bool bigText)
    {
        public OpLabel(float posX, float posY, string text, bool bigText) : this(new Vector2(posX, posY), default, text, bigText)
        {
        }
    }

    public record OpCheckBox(Configurable<bool> config, float posX, float posY);
}

namespace UnityEngine
{
    public class MonoBehaviour { }

    /// <summary>
    /// This struct has no fields, unlike Unity's Color, which has r, g, b and a fields.
    /// </summary>
    public struct Color { }

    /// <summary>
    /// This class has no members, unlike Unity's Random, which offers value and Range.
    /// </summary>
    public static class Random { }

    public record struct Vector2(float x, float y);
}

namespace BepInEx
{
    public class BepInPlugin(string GUID, string Name, string Version) : Attribute
    {
        public readonly string GUID = GUID, Name = Name, Version = Version;
    }

    public abstract class BaseUnityPlugin : MonoBehaviour
    {
        protected BaseUnityPlugin() => Logger = new(GetType().GetCustomAttribute<BepInPlugin>().Name);
        public ManualLogSource Logger { get; }
    }
}

namespace BepInEx.Logging
{
    public class ManualLogSource(string sourceName)
    {
        /// <summary>
        /// Writes straight to the console, while BepInEx's ManualLogSource hands each entry to its
        /// registered log listeners.
        /// </summary>
        public void LogError(object data) => Console.WriteLine($"[Error: {sourceName}] {data}");
    }
}
