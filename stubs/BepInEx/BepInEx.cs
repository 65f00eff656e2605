// Stand-in for BepInEx 5, the host that loads the plug-in: the plug-in attributes, its base class
// and the chain loader. Not BepInEx's code.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using UnityEngine;

namespace BepInEx
{
    public abstract class BaseUnityPlugin : MonoBehaviour
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class BepInPlugin : Attribute
    {
        public BepInPlugin(string GUID, string Name, string Version) { this.GUID = GUID; this.Name = Name; this.Version = new Version(Version); }

        public string GUID { get; }
        public string Name { get; }
        public Version Version { get; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BepInDependency : Attribute
    {
        public BepInDependency(string DependencyGUID, string MinimumDependencyVersion) { this.DependencyGUID = DependencyGUID; MinimumVersion = new Version(MinimumDependencyVersion); }

        public string DependencyGUID { get; }
        public Version MinimumVersion { get; }
    }
}

namespace BepInEx.Bootstrap
{
    public static class Chainloader
    {
        private static GameObject s_manager;

        /// <summary>
        /// Loads the plug-in assembly at the path and adds each of its plug-in classes to the
        /// manager object, where Unity will start them.
        /// </summary>
        public static List<BaseUnityPlugin> LoadPlugins(string path)
        {
            AssemblyLoadContext context = AssemblyLoadContext.GetLoadContext(typeof(Chainloader).Assembly);
            string name = AssemblyName.GetAssemblyName(path).Name;
            Assembly assembly = context.Assemblies.FirstOrDefault(a => a.GetName().Name == name) ?? context.LoadFromAssemblyPath(path);
            if (!s_manager)
                s_manager = new GameObject("BepInEx_Manager");
            return assembly.GetTypes()
                .Where(t => typeof(BaseUnityPlugin).IsAssignableFrom(t) && t.GetCustomAttribute<BepInPlugin>() != null)
                .Select(t => (BaseUnityPlugin)s_manager.AddComponent(t)).ToList();
        }
    }
}
