// Does the host's part: the loader loading the mod, the game inserting magazines into a held gun,
// and the player's click in the menu.
using System;
using System.Linq;
using System.Reflection;
using BoneLib.BoneMenu;
using HarmonyLib;
using MelonLoader;
using SLZ.Interaction;
using SLZ.Marrow;
using SLZ.Marrow.Interaction;
using SLZ.Props.Weapons;
using SLZ.Rig;

// The MelonInfo attribute gives the mod's type, name, version and author, and PatchAll applies the
// mod's patches before the mod is created, as the loader does.
var assembly = typeof(AnyMagazine.AnyMagazine).Assembly;
var info = assembly.GetCustomAttribute<MelonInfoAttribute>();
Console.WriteLine($"Loading {info.Name} {info.Version} by {info.Author}");
new Harmony(info.Name).PatchAll(assembly);
((MelonMod)Activator.CreateInstance(info.SystemType)).OnInitializeMelon();

var gun = new Gun();
var host = new InteractableHost();
// The host has one hand, so GetLastHand returns it, and its slot holds the socket's own gun.
host._hands.Add(new Hand { manager = new RigManager { name = "[RigManager (Blank)]" }, Controller = new BaseController { thumbStickPressed = true }, slot = new InventorySlotReceiver { gun = gun } });
var socket = new AmmoSocket { platform = "pistol", gun = gun, host = host };

Insert("rifle", "5.56mm");
// Categories is static and grows with each creation, so Last is the one made during the
// initialisation above.
var toggles = MenuManager.Categories.Last().Elements;
foreach (var toggle in toggles)
    Console.WriteLine($"Menu: [{(toggle.Value ? "x" : " ")}] {toggle.Name}");
toggles[0].Toggle();
Console.WriteLine($"Player turned \"{toggles[0].Name}\" off");
Insert("shotgun", "12 gauge");
toggles[0].Toggle(); // and on again, so the next start begins as this one

void Insert(string platform, string cartridge)
{
    var state = new MagazineState { magazineData = new MagazineData { name = platform + " magazine", platform = platform }, cartridgeData = new CartridgeData { name = cartridge } };
    var plug = new AmmoPlug { host = host, magazine = new Magazine { grip = new Grip { name = platform + " grip" }, magazineState = state } };
    // Same order as the game: OnPlugEnter sets _lastSocket only when it takes the plug, and only
    // then does insertion complete.
    plug.Awake();
    socket.OnPlugEnter(plug);
    bool accepted = plug._lastSocket == socket;
    if (accepted)
        plug.OnPlugInsertComplete();
    Console.WriteLine($"{platform} magazine {(accepted ? "accepted" : "refused")}; socket platform: {socket.platform}");
    // The defaults and the proxy grip stay null until something sets them.
    Console.WriteLine($"  gun defaults: {gun.defaultMagazine?.name}, {gun.defaultCartridge?.name}; receiver offers: {gun._AmmoInventory.ammoReceiver.cartridge?.name}; proxy grip: {plug.proxyGrip?.name}");
}
