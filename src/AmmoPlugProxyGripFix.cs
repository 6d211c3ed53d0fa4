/*
 * Harmony prefix on AmmoPlug.Awake, so the original Awake already sees the filled proxy grip.
 */
using Il2CppSystem.Collections.Generic;
using MelonLoader;
using HarmonyLib;
using UnhollowerRuntimeLib;
using SLZ.Marrow;
using SLZ.Marrow.Interaction;
using SLZ.Props.Weapons;
using SLZ.Interaction;
using SLZ.Rig;

namespace AnyMagazine
{
    [HarmonyPatch(typeof(SLZ.Interaction.AmmoPlug), nameof(SLZ.Interaction.AmmoPlug.Awake))]
    public static class AmmoPlugProxyGripFix
    {
        static void Prefix(SLZ.Interaction.AmmoPlug __instance)
        {
            // An existing proxyGrip is kept, and only an empty one takes the magazine's grip.
            if (__instance.proxyGrip == null && __instance.magazine.grip != null)
                __instance.proxyGrip = __instance.magazine.grip;
        }
    }
}
