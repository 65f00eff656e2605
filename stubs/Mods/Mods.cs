// Stand-in for the namespaces of MonoMod and of other mods that the plug-in names in using
// directives (MonoMod.RuntimeDetour, ItemAPI, MarsItemShared, ChaosBulletHell), and for the
// other mod's Entombed Comradery synergy (CustomSynergies.Synergies). Only what is named.
namespace MonoMod.RuntimeDetour.HookGen { internal static class Namespace { } }
namespace ItemAPI { internal static class Namespace { } }
namespace MarsItemShared { internal static class Namespace { } }
namespace ChaosBulletHell { internal static class Namespace { } }

namespace CustomSynergies.Synergies
{
    public class Synergies
    {
        /// <summary>
        /// The other mod's synergy: its bonus type, which that mod gives its synergy entry.
        /// </summary>
        public static class EntombedComradery
        {
            public static CustomSynergyType CustomTypeID = ETGModCompatibility.ExtendEnum<CustomSynergyType>("CustomSynergies", "ENTOMBEDCOMRADERY");
        }
    }
}
