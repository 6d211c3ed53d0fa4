/*
 * Registers the mod with MelonLoader using BuildInfo values.
 */
using HarmonyLib;
using MelonLoader;
using UnityEngine;
using AnyMagazine;

[assembly: MelonInfo(typeof(AnyMagazine.AnyMagazine), BuildInfo.Name, BuildInfo.Version, BuildInfo.Author, BuildInfo.DownloadLink)]

namespace AnyMagazine
{
    public class AnyMagazine : MelonMod
    {
        /// <summary>
        /// Sets up preferences and the optional menu.
        /// </summary>
        public override void OnInitializeMelon()
        {
            Prefs.Initialize();
        }
    }
}
