/*
 * Constant metadata for the mod, whose Name, Version, Author and DownloadLink feed the MelonInfo
 * attribute.
 */
namespace AnyMagazine
{
    public static class BuildInfo
    {
        public const string Name = "AnyMagazine";
        public const string Description = "Insert any magazines into many guns!";
        public const string Author = "Torvenix";
        public const string Company = null;
        public const string Version = "1.0.0";
        /// <summary>
        /// A null link is passed to MelonInfo as it stands.
        /// </summary>
        public const string DownloadLink = null;
    }
}
