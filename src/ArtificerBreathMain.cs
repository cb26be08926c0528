/*
 * Patches Rain World game code through BepInEx so Artificer behaviour can be changed, with one
 * setting exposed in the Remix options menu. The constructor builds the options object, OnEnable
 * registers one On hook and two IL hooks, and the mods-init hook registers those options under the
 * plugin GUID. The IL patch for bubble grass reads the options' checkbox value each time the
 * patched code runs.
 */
using BepInEx;
using MoreSlugcats;
using UnityEngine;
using RWCustom;
using System;
using System.Runtime.CompilerServices;
using Random = UnityEngine.Random;
using OverseerHolograms;
using Menu.Remix.MixedUI;
using Color = UnityEngine.Color;
using System.Runtime;
using Menu.Remix;
using BepInEx.Logging;
using Mono.Cecil.Cil;
using System.Security.Permissions;
using MonoMod.Cil;

namespace ArtificerBreath
{
    [BepInPlugin(PLUGIN_GUID, PLUGIN_NAME, PLUGIN_VERSION)]
    public class ArtificerBreathMain : BaseUnityPlugin
    {
        public const string PLUGIN_GUID = "taldefen.artificerbreath";
        public const string PLUGIN_NAME = "Artificer Breath";
        public const string PLUGIN_VERSION = "1.2.0";
        /// <summary>
        /// Shared by the constructor, the mods-init registration and the bubble grass delegate; it
        /// stays null if construction throws.
        /// </summary>
        private ArtificerBreathOptions options;

        public ArtificerBreathMain()
        {
            try
            {
                options = new ArtificerBreathOptions(this, Logger);
            }
            catch (Exception ex)
            {
                Logger.LogError("Couldn't establish options" + ex.ToString());
            }
        }

        private void OnEnable()
        {
            On.RainWorld.OnModsInit += OnModsInit;
            IL.Player.PyroDeathThreshold += ChangePyroThreshold;
            IL.BubbleGrass.Update += SkipArtificerCheck;
        }
        private void OnModsInit(On.RainWorld.orig_OnModsInit orig, RainWorld self)
        {
            // The game's own mod initialisation runs first, then the options are registered.
            orig(self);

            try
            {
                MachineConnector.SetRegisteredOI(PLUGIN_GUID, options);
            }
            catch (Exception ex)
            {
                Logger.LogError("Failed to Initialize" + ex.ToString());
            }
        }
        private void ChangePyroThreshold(ILContext il)
        {
            ILCursor c = new(il);
            // Finds the first 0.65 float constant in PyroDeathThreshold.
            if (c.TryGotoNext(MoveType.Before, x => x.MatchLdcR4(0.65f)))
            {
                // That constant is replaced with 0, so the method loads 0 at that point instead of
                // 0.65.
                c.Next.Operand = 0f;
            }
            else
            {
                Logger.LogError(c.ToString());
            }
        }
        private void SkipArtificerCheck(ILContext il)
        {
            ILCursor c = new(il);
            if (c.TryGotoNext(x => x.MatchLdsfld<MoreSlugcatsEnums.SlugcatStatsName>("Artificer")))
            {

                if (c.TryGotoNext(MoveType.AfterLabel, x => x.MatchBrtrue(out _)))
                {
                    // The bool the branch would test is replaced by option && original, so with
                    // the checkbox off (the default) the value is false and brtrue never jumps
                    // there.
                    c.EmitDelegate<Func<bool, bool>>((orig) => options.bubbleGrassBurn.Value && orig);
                }
                else
                {
                    Logger.LogError("Could not find brtrue label" + c.ToString());
                }
            }
            else
            {
                Logger.LogError("Could not match Artificer name" + c.ToString());
            }
        }
    }
}
