// Stand-in for FairyGUI.UIObjectFactory: makes UI objects by type, using the classes the game registers for items and loaders.
using System;
using System.Collections.Generic;

namespace FairyGUI
{
    public enum ObjectType
    {
        Graph,
        Loader,
        Group,
        Text,
        Component,
        List,
        Button,
        ProgressBar,
        Slider
    }

    public static class UIObjectFactory
    {
        static readonly Dictionary<string, Type> _packageItemExtensions = new Dictionary<string, Type>();
        static Type _loaderType;

        /// <summary>Objects made from the item at url are of this class from now on; a null url is ignored.</summary>
        public static void SetPackageItemExtension(string url, Type type)
        {
            if (url != null)
                _packageItemExtensions[url] = type;
        }

        public static void SetLoaderExtension(Type type)
        {
            _loaderType = type;
        }

        internal static GObject NewExtension(string url)
        {
            return _packageItemExtensions.TryGetValue(url, out var type) ? (GObject)Activator.CreateInstance(type) : null;
        }

        public static GObject NewObject(ObjectType type)
        {
            switch (type)
            {
                case ObjectType.Graph: return new GGraph();
                case ObjectType.Loader: return _loaderType != null ? (GObject)Activator.CreateInstance(_loaderType) : new GLoader();
                case ObjectType.Group: return new GGroup();
                case ObjectType.Text: return new GTextField();
                case ObjectType.List: return new GList();
                case ObjectType.Button: return new GButton();
                case ObjectType.ProgressBar: return new GProgressBar();
                case ObjectType.Slider: return new GSlider();
                default: return new GComponent();
            }
        }
    }
}
