/*
 * Harmony prefix that runs before AmmoPlug.OnPlugInsertComplete and copies the inserted magazine's
 * magazine data and cartridge data onto the receiving gun's defaultMagazine and defaultCartridge.
 * Either copy is made only when its own preference is on. The copy also needs the last hand on the
 * plug's host to press its thumbstick, unless HoldThumbstick is off. FindLocalHand picks a hand on
 * the socket's host so that its slot can be removed from, then re-added to, the gun's inventory
 * ammo receiver around the change.
 */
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
    [HarmonyPatch(typeof(SLZ.Interaction.AmmoPlug), nameof(SLZ.Interaction.AmmoPlug.OnPlugInsertComplete))]
    public static class AmmoPlugOnPlugInsertCompletePatch
    {
        /// <summary>
        /// Returns the first hand whose rig manager is named exactly "[RigManager (Blank)]", or
        /// null if none matches.
        /// </summary>
        static SLZ.Interaction.Hand FindLocalHand(InteractableHost host)
        {
            foreach (var hand in host._hands)
                if (hand.manager.name.Equals("[RigManager (Blank)]"))
                    return hand;
            return null;
        }

        static void Prefix(SLZ.Interaction.AmmoPlug __instance)
        {
            // Exits when the mod is off or neither magazine nor cartridge would be applied.
            if (!Prefs.Enabled || (!Prefs.ApplyMagazine && !Prefs.ApplyCartridge))
                return;

            Hand gunHand = __instance.host.GetLastHand();
            if (gunHand != null && (gunHand.Controller.GetThumbStick() || !Prefs.HoldThumbstick))
            {
                var ammosocket = __instance._lastSocket.TryCast<AmmoSocket>();
                if (ammosocket != null && __instance.magazine != null && __instance.magazine.magazineState != null
                    && ammosocket.gun != null && ammosocket.host != null)
                {
                    Hand localHand = FindLocalHand(ammosocket.host); // Refresh bullets / loaded ammo
                    Gun gun = ammosocket.gun;
                    InventoryAmmoReceiver receiver = gun._AmmoInventory.ammoReceiver;

                    // Removing the slot before the defaults change, then re-adding it afterwards,
                    // makes the receiver see the new defaults.
                    if (localHand != null && localHand.slot != null)
                        receiver.OnHandItemSlotRemoved(localHand.slot);
                    if (Prefs.ApplyMagazine)
                        gun.defaultMagazine = __instance.magazine.magazineState.magazineData;
                    if (Prefs.ApplyCartridge)
                        gun.defaultCartridge = __instance.magazine.magazineState.cartridgeData;
                    if (localHand != null && localHand.slot != null)
                        receiver.OnHandItemSlot(localHand.slot);
                }
            }
        }
    }
}
