using Il2CppSystem.Collections.Generic;
using MelonLoader;
using HarmonyLib;
using UnhollowerRuntimeLib;
using SLZ.Marrow;
using SLZ.Marrow.Interaction;
using SLZ.Props.Weapons;
using SLZ.Rig;
using SLZ.Interaction;

namespace AnyMagazine
{
    [HarmonyPatch(typeof(SLZ.Interaction.AmmoSocket), nameof(SLZ.Interaction.AmmoSocket.OnPlugEnter))]
    public static class AmmoSocketOnPlugEnterPatch
    {
        /// <summary>
        /// Saves the socket's platform in this call's own __state, which Postfix puts back.
        /// </summary>
        static void Prefix(SLZ.Interaction.AmmoSocket __instance, SLZ.Interaction.Plug plug, out string __state)
        {
            __state = null;
            if (!Prefs.Enabled)
                return;

            var ammoplug = plug.TryCast<SLZ.Interaction.AmmoPlug>();
            if (ammoplug != null && ammoplug.magazine != null && ammoplug.magazine.magazineState != null)
            {
                // The socket briefly takes the magazine's platform so the platform check inside
                // OnPlugEnter accepts it.
                __state = __instance.platform;
                __instance.platform = ammoplug.magazine.magazineState.magazineData.platform;
            }
        }

        static void Postfix(SLZ.Interaction.AmmoSocket __instance, SLZ.Interaction.Plug plug, string __state)
        {
            // Only a platform that this call's Prefix saved is put back.
            if (__state != null)
                __instance.platform = __state;
        }
    }
}
