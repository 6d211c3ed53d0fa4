/*
 * Runs the mod's Harmony patches over the stub game types and checks them through the same calls
 * the game makes. The constructor deletes the saved preferences and initialises the mod again, so
 * each test starts from defaults with a pistol socket whose only hand holds the test's gun. Insert
 * follows the game's order of Awake, OnPlugEnter and, only when the socket took the plug,
 * OnPlugInsertComplete.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using AnyMagazine;
using BoneLib.BoneMenu;
using HarmonyLib;
using MelonLoader;
using SLZ.Interaction;
using SLZ.Marrow;
using SLZ.Marrow.Interaction;
using SLZ.Props.Weapons;
using SLZ.Rig;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AnyMagazineTests
{
    static readonly Assembly Mod = typeof(Prefs).Assembly;
    readonly Gun gun = new Gun();
    readonly BaseController controller = new BaseController { thumbStickPressed = true };
    readonly AmmoSocket socket = new AmmoSocket { platform = "pistol", host = new InteractableHost() };

    /// <summary>
    /// Runs once for the class, while xUnit makes a new instance for each test, so the mod is
    /// patched only once.
    /// </summary>
    static AnyMagazineTests() { new Harmony("tests").PatchAll(Mod); }

    public AnyMagazineTests()
    {
        if (File.Exists(MelonPreferences.FilePath))
            File.Delete(MelonPreferences.FilePath);
        Load();
        socket.gun = gun;
        socket.host._hands.Add(new Hand { manager = new RigManager { name = "[RigManager (Blank)]" }, Controller = controller, slot = new InventorySlotReceiver { gun = gun } });
    }

    /// <summary>
    /// Creates the type named by the MelonInfo attribute and initialises it as the loader does,
    /// which adds another menu category each time.
    /// </summary>
    static void Load() { ((MelonMod)Activator.CreateInstance(Mod.GetCustomAttribute<MelonInfoAttribute>().SystemType)).OnInitializeMelon(); }

    /// <summary>
    /// Single throws if the latest category has no element of that name, or more than one.
    /// </summary>
    static BoolElement Toggle(string name) { return MenuManager.Categories.Last().Elements.Single(e => e.Name == name); }

    AmmoPlug Insert(MagazineState state)
    {
        var plug = new AmmoPlug { host = socket.host, magazine = new Magazine { grip = new Grip(), magazineState = state } };
        plug.Awake();
        socket.OnPlugEnter(plug);
        if (plug._lastSocket == socket)
            plug.OnPlugInsertComplete();
        return plug;
    }

    /// <summary>
    /// Its platform differs from the socket's pistol, so the stub's OnPlugEnter alone would refuse
    /// it.
    /// </summary>
    static MagazineState Rifle() { return new MagazineState { magazineData = new MagazineData { platform = "rifle" }, cartridgeData = new CartridgeData() }; }

    [Fact]
    public void LoadWritesDefaultsAndKeepsSavedValues()
    {
        // Written after the constructor's Load, so only the second Load reads it.
        File.WriteAllText(MelonPreferences.FilePath, "[AnyMagazine]\nApplyCartridge = false\n");
        Load();
        Assert.False(Prefs.ApplyCartridge);
        Assert.True(Prefs.ApplyMagazine);
        // This key was never in the file, so the defaults are written back by Load.
        Assert.Contains("HoldThumbstick = true", File.ReadAllText(MelonPreferences.FilePath));
    }

    [Fact]
    public void MenuToggleSetsTheSettingAndLastsAcrossARestart()
    {
        Toggle("Apply Magazine").Toggle();
        // A second Load stands in for a restart and reads the value the toggle's callback saved.
        Load();
        Assert.False(Prefs.ApplyMagazine);
        Assert.False(Toggle("Apply Magazine").Value);
    }

    class WithoutBoneLib : AssemblyLoadContext
    {
        /// <summary>
        /// Null falls back to the default context for every other assembly, while BoneLib fails as
        /// if it were missing; the mod loaded here has statics apart from the other tests.
        /// </summary>
        protected override Assembly Load(AssemblyName name) { return name.Name == "BoneLib" ? throw new FileNotFoundException() : null; }
    }

    [Fact]
    public void WithoutBoneLibTheMenuIsSkippedAndSettingsLoad()
    {
        var output = new StringWriter();
        Console.SetOut(output);
        new WithoutBoneLib().LoadFromAssemblyPath(Mod.Location).GetType("AnyMagazine.Prefs").GetMethod("Initialize").Invoke(null, null);
        // Trim drops the newline WriteLine adds, and Equal proves nothing else was written.
        Assert.Equal("BoneMenu Not Detected!", output.ToString().Trim());
    }

    [Fact]
    public void ForeignMagazineFitsWhileEnabledAndTheSocketKeepsItsPlatform()
    {
        Assert.Same(socket, Insert(Rifle())._lastSocket);
        Assert.Equal("pistol", socket.platform);
        Toggle("Mod Enabled").Toggle();
        Assert.Null(Insert(Rifle())._lastSocket);
    }

    [Fact]
    public void MagazineWithoutStateLeavesTheSocketsOwnPlatform()
    {
        socket.platform = "rifle";
        Insert(null);
        Assert.Equal("rifle", socket.platform);
    }

    [Fact]
    public void InsertedMagazineBecomesTheGunsDefaultAndTheReceiverOffersItsCartridge()
    {
        var state = Rifle();
        Insert(state);
        Assert.Same(state.magazineData, gun.defaultMagazine);
        Assert.Same(state.cartridgeData, gun.defaultCartridge);
        Assert.Same(state.cartridgeData, gun._AmmoInventory.ammoReceiver.cartridge);
    }

    [Theory]
    [InlineData(false, null, false, false)]
    [InlineData(false, "Hold Thumbstick To Apply", true, true)]
    [InlineData(true, "Apply Magazine", false, true)]
    [InlineData(true, "Apply Cartridge", true, false)]
    public void ThumbstickAndApplyFlagsDecideWhatIsApplied(bool pressed, string turnedOff, bool magazineApplied, bool cartridgeApplied)
    {
        controller.thumbStickPressed = pressed;
        if (turnedOff != null)
            Toggle(turnedOff).Toggle();
        var state = Insert(Rifle()).magazine.magazineState;
        Assert.Equal(magazineApplied, gun.defaultMagazine == state.magazineData);
        Assert.Equal(cartridgeApplied, gun.defaultCartridge == state.cartridgeData);
    }

    [Fact]
    public void SocketThatIsNotAnAmmoSocketChangesNothing()
    {
        // _lastSocket is set directly to a plain Socket, skipping OnPlugEnter.
        new AmmoPlug { host = socket.host, _lastSocket = new Socket(), magazine = new Magazine { magazineState = Rifle() } }.OnPlugInsertComplete();
        Assert.Null(gun.defaultMagazine);
    }

    [Fact]
    public void MagazineWithoutProxyGripGetsItsGripAndAnExistingOneIsKept()
    {
        var plug = Insert(Rifle());
        Assert.Same(plug.magazine.grip, plug.proxyGrip);
        var grip = plug.proxyGrip = new Grip();
        // A second Awake shows an existing proxy grip is not replaced.
        plug.Awake();
        Assert.Same(grip, plug.proxyGrip);
    }
}
