// Stand-in for BoneLib's BoneMenu, the game's in-game mod menu: it keeps the categories and
// toggles it shows; Toggle does what the player's click does.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BoneLib.BoneMenu
{
    public static class MenuManager
    {
        public static readonly List<MenuCategory> Categories = new List<MenuCategory>();

        public static MenuCategory CreateCategory(string name, Color color)
        {
            Categories.Add(new MenuCategory());
            return Categories[Categories.Count - 1];
        }
    }

    public class MenuCategory
    {
        public readonly List<BoolElement> Elements = new List<BoolElement>();

        public void CreateBoolElement(string name, Color color, bool value, Action<bool> callback)
        {
            Elements.Add(new BoolElement { Name = name, Value = value, callback = callback });
        }
    }

    public class BoolElement
    {
        public string Name;
        public bool Value;
        internal Action<bool> callback;

        public void Toggle()
        {
            Value = !Value;
            callback(Value);
        }
    }
}
