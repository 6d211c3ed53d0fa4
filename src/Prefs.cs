/*
 * Keeps the mod's four on/off settings in a MelonPreferences category and exposes them as static
 * properties that the patches read. Each setter writes the value and saves the category to file at
 * once, so a change made in the menu persists. Initialize must run before any property is used,
 * because the entries stay null until then. It creates the entries, each defaulting to true, saves
 * them, and then tries to build the BoneMenu page.
 */
using MelonLoader;
using UnityEngine;
using BoneLib;

namespace AnyMagazine
{
    public static class Prefs
    {
        public static MelonPreferences_Category category;
        static MelonPreferences_Entry<bool> _Enabled;
        static MelonPreferences_Entry<bool> _HoldThumbstick;
        static MelonPreferences_Entry<bool> _ApplyMagazine;
        static MelonPreferences_Entry<bool> _ApplyCartridge;

        /// <summary>
        /// Every assignment saves the whole category, including assignments made from menu
        /// callbacks.
        /// </summary>
        public static bool Enabled { get { return _Enabled.Value; } set { _Enabled.Value = value; category.SaveToFile(false); } }
        public static bool HoldThumbstick { get { return _HoldThumbstick.Value; } set { _HoldThumbstick.Value = value; category.SaveToFile(false); } }
        public static bool ApplyMagazine { get { return _ApplyMagazine.Value; } set { _ApplyMagazine.Value = value; category.SaveToFile(false); } }
        public static bool ApplyCartridge { get { return _ApplyCartridge.Value; } set { _ApplyCartridge.Value = value; category.SaveToFile(false); } }

        public static void Initialize()
        {
            category = MelonPreferences.CreateCategory("AnyMagazine");
            _Enabled = category.CreateEntry("Enabled", true);
            _HoldThumbstick = category.CreateEntry("HoldThumbstick", true);
            _ApplyMagazine = category.CreateEntry("ApplyMagazine", true);
            _ApplyCartridge = category.CreateEntry("ApplyCartridge", true);
            // Saving right after creation writes any newly added entries to the file.
            category.SaveToFile(false);

            // An exception thrown while building the menu is caught and logged, so the preferences
            // stay usable without BoneLib's menu.
            try {
                CreateBoneMenu();
            } catch (System.Exception) {
                MelonLogger.Msg("BoneMenu Not Detected!");
            }
        }

        public static void CreateBoneMenu()
        {
            var menuCategory = BoneLib.BoneMenu.MenuManager.CreateCategory("AnyMagazine", Color.white);
            // Each toggle starts at the current saved value, and its callback goes through the
            // property setter, which saves the change.
            menuCategory.CreateBoolElement("Mod Enabled", Color.white, Enabled, delegate(bool v) { Enabled = v; });
            menuCategory.CreateBoolElement("Hold Thumbstick To Apply", Color.white, HoldThumbstick, delegate(bool v) { HoldThumbstick = v; });
            menuCategory.CreateBoolElement("Apply Magazine", Color.white, ApplyMagazine, delegate(bool v) { ApplyMagazine = v; });
            menuCategory.CreateBoolElement("Apply Cartridge", Color.white, ApplyCartridge, delegate(bool v) { ApplyCartridge = v; });
        }
    }
}
