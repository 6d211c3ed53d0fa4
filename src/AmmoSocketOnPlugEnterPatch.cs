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
        /// Holds a single value shared by all sockets, so it stays correct only while Prefix and
        /// Postfix run in pairs for one socket at a time.
        /// </summary>
        private static string _prevplatform = "";

        static void Prefix(SLZ.Interaction.AmmoSocket __instance, SLZ.Interaction.Plug plug)
        {
            if (!Prefs.Enabled)
                return;

            var ammoplug = plug.TryCast<SLZ.Interaction.AmmoPlug>();
            if (ammoplug != null && ammoplug.magazine != null && ammoplug.magazine.magazineState != null)
            {
                // The socket briefly takes the magazine's platform so the platform check inside
                // OnPlugEnter accepts it.
                _prevplatform = __instance.platform;
                __instance.platform = ammoplug.magazine.magazineState.magazineData.platform;
            }
        }

        static void Postfix(SLZ.Interaction.AmmoSocket __instance, SLZ.Interaction.Plug plug)
        {
            if (!Prefs.Enabled)
                return;

            // If Enabled changes between Prefix and Postfix, the saved platform is not restored or
            // is taken from an older call.
            __instance.platform = _prevplatform;
        }
    }
}
