// Stand-in for the game, Unity and the Il2Cpp interop: only the types and fields that the mod and
// the example use, and the game's own behaviour that the patches rely on.
using System.Runtime.CompilerServices;
using Il2CppSystem.Collections.Generic;
using SLZ.Marrow;
using SLZ.Marrow.Interaction;
using SLZ.Props.Weapons;
using SLZ.Rig;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    public struct Color
    {
        /// <summary>
        /// Gives default(Color), all four channels zero, whereas Unity's Color.white is (1, 1, 1,
        /// 1).
        /// </summary>
        public static Color white { get { return new Color(); } }
    }
}

namespace UnhollowerRuntimeLib
{
    public static class Il2CppObjectExtensions
    {
        public static T TryCast<T>(this object obj) where T : class { return obj as T; }
    }
}

namespace Il2CppSystem.Collections.Generic
{
    public class List<T> : System.Collections.Generic.List<T> { }
}

namespace SLZ.Marrow
{
    public class MagazineData : UnityEngine.Object
    {
        public string platform;
    }

    public class CartridgeData : UnityEngine.Object { }

    public class MagazineState
    {
        public MagazineData magazineData;
        public CartridgeData cartridgeData;
    }
}

namespace SLZ.Marrow.Interaction
{
    public class InventorySlotReceiver
    {
        public Gun gun;
    }

    public class InventoryAmmoReceiver
    {
        public CartridgeData cartridge;

        public void OnHandItemSlot(InventorySlotReceiver slot) { cartridge = slot.gun.defaultCartridge; }
        public void OnHandItemSlotRemoved(InventorySlotReceiver slot) { cartridge = null; }
    }
}

namespace SLZ.Rig
{
    public class RigManager : UnityEngine.Object { }

    public class BaseController
    {
        public bool thumbStickPressed;
        public bool GetThumbStick() { return thumbStickPressed; }
    }

    public class AmmoInventory
    {
        public InventoryAmmoReceiver ammoReceiver = new InventoryAmmoReceiver();
    }
}

namespace SLZ.Props.Weapons
{
    public class Gun
    {
        public MagazineData defaultMagazine;
        public CartridgeData defaultCartridge;
        public AmmoInventory _AmmoInventory = new AmmoInventory();
    }

    public class Magazine
    {
        public MagazineState magazineState;
        public SLZ.Interaction.Grip grip;
    }
}

namespace SLZ.Interaction
{
    public class Grip : UnityEngine.Object { }

    public class Hand
    {
        public RigManager manager;
        public BaseController Controller;
        public InventorySlotReceiver slot;
    }

    public class InteractableHost
    {
        public List<Hand> _hands = new List<Hand>();
        public Hand GetLastHand() { return _hands.Count > 0 ? _hands[_hands.Count - 1] : null; }
    }

    public class Socket { }

    public class Plug
    {
        public Socket _lastSocket;
    }

    public class AmmoPlug : Plug
    {
        public InteractableHost host;
        public Magazine magazine;
        public Grip proxyGrip;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Awake() { }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnPlugInsertComplete() { }
    }

    public class AmmoSocket : Socket
    {
        public string platform;
        public Gun gun;
        public InteractableHost host;

        // Accepts a magazine of the socket's own platform and leaves anything else as it was.
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void OnPlugEnter(Plug plug)
        {
            var state = (plug as AmmoPlug)?.magazine?.magazineState;
            if (state != null && state.magazineData.platform == platform)
                plug._lastSocket = this;
        }
    }
}
