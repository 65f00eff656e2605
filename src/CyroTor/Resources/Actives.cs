/*
 * Loads the images for five active items into one shared sprite collection, ItemPack0.SpriteSet,
 * and keeps the numeric sprite IDs that the collection reports. Actives.Init is the single entry
 * point. It runs each nested class's Init in turn. Each of those registers image paths under name
 * keys and then asks the collection for each key's ID. Every image is described by three members:
 * a path constant, a name constant used as the lookup key, and a static int filled in at load
 * time. Those ints read as 0 until Init has run, so code that uses them must run after it.
 */
using BepInEx;
using MonoMod.RuntimeDetour;
using UnityEngine;
using HarmonyLib;
using System.Reflection.Emit;
using static Alexandria.ItemAPI.SpriteBuilder;

namespace CyroTor.Resources
{
    /// <summary>
    /// Groups the per-item sprite tables under one Init call. It has no state of its own beyond the
    /// static fields of the nested classes.
    /// </summary>
    public class Actives
    {
        /// <summary>
        /// Every nested Init adds to the same ItemPack0.SpriteSet, so that collection must exist
        /// before this runs. The order of the five calls sets the order in which each table's
        /// images reach the collection. Calling this a second time would repeat every
        /// AddSpriteToCollection call for every name.
        /// </summary>
        internal static void Init()
        {
            // Charm_Vial registers 13 images: one icon, seven throw frames and five smash frames.
            Charm_Vial.Init();
            Travel_Chest.Init();
            // Travel_Chest and Jammed_Bracelet each register a single icon image.
            Jammed_Bracelet.Init();
            // Nexeye registers 20 frames (10 idle, 10 orbital) and Piko_Pip 36 idle frames. That
            // brings the total from these five calls to 71 sprites.
            Nexeye.Init();
            // Runs last, so once it returns every ID field in this file has been assigned.
            Piko_Pip.Init();
        }

        /// <summary>
        /// Sprite table for the charm vial: an icon plus two numbered frame sequences, throw frames
        /// 1 to 7 and smash frames 1 to 5. Each constant's numeric suffix matches the three-digit
        /// suffix in its file and sprite name; for example, ThrowPath3 and ThrowName3 both end in
        /// _003.
        /// </summary>
        public class Charm_Vial
        {
            public const string FoyerPath1 = "Resources/Actives/Charm_Vial/Icon/charm_vial_charselect_001";
            public const string FoyerName1 = "rxmi0:charm_vial_charselect_001";
            public static int FoyerID1;
            /// <summary>
            /// IconPath is the image location given to AddSpriteToCollection, and IconName is the
            /// key the image is stored and looked up under. The two can differ, as in Travel_Chest,
            /// and only the name is used by GetSpriteIdByName.
            /// </summary>
            public const string IconPath = "Resources/Actives/Charm_Vial/Icon/charm_vial_icon";
            public const string IconName = "rxmi0:charm_vial_icon";
            /// <summary>
            /// Holds the ID resolved for IconName. As an unassigned static int it is 0 until Init
            /// runs.
            /// </summary>
            public static int IconID;
            /// <summary>
            /// Throw frames are seven path/name/ID triples numbered 001 to 007, and each ThrowIDn
            /// is filled from ThrowNamen. Adding an eighth frame needs a new path, name and ID
            /// field, plus one add line and one lookup line in Init.
            /// </summary>
            public const string ThrowPath1 = "Resources/Actives/Charm_Vial/Anim/Throw/charm_vial_throw_001";
            public const string ThrowName1 = "rxmi0:charm_vial_throw_001";
            public static int ThrowID1;
            public const string ThrowPath2 = "Resources/Actives/Charm_Vial/Anim/Throw/charm_vial_throw_002";
            public const string ThrowName2 = "rxmi0:charm_vial_throw_002";
            public static int ThrowID2;
            public const string ThrowPath3 = "Resources/Actives/Charm_Vial/Anim/Throw/charm_vial_throw_003";
            public const string ThrowName3 = "rxmi0:charm_vial_throw_003";
            public static int ThrowID3;
            public const string ThrowPath4 = "Resources/Actives/Charm_Vial/Anim/Throw/charm_vial_throw_004";
            public const string ThrowName4 = "rxmi0:charm_vial_throw_004";
            public static int ThrowID4;
            public const string ThrowPath5 = "Resources/Actives/Charm_Vial/Anim/Throw/charm_vial_throw_005";
            public const string ThrowName5 = "rxmi0:charm_vial_throw_005";
            public static int ThrowID5;
            public const string ThrowPath6 = "Resources/Actives/Charm_Vial/Anim/Throw/charm_vial_throw_006";
            public const string ThrowName6 = "rxmi0:charm_vial_throw_006";
            public static int ThrowID6;
            public const string ThrowPath7 = "Resources/Actives/Charm_Vial/Anim/Throw/charm_vial_throw_007";
            public const string ThrowName7 = "rxmi0:charm_vial_throw_007";
            public static int ThrowID7;
            /// <summary>
            /// The smash frames sit in the Anim/Land folder while their names say smash. Lookups go
            /// by name, so the folder has no effect on which field gets which ID. There are five
            /// frames, 001 to 005.
            /// </summary>
            public const string SmashPath1 = "Resources/Actives/Charm_Vial/Anim/Land/charm_vial_smash_001";
            public const string SmashName1 = "rxmi0:charm_vial_smash_001";
            public static int SmashID1;
            public const string SmashPath2 = "Resources/Actives/Charm_Vial/Anim/Land/charm_vial_smash_002";
            public const string SmashName2 = "rxmi0:charm_vial_smash_002";
            public static int SmashID2;
            public const string SmashPath3 = "Resources/Actives/Charm_Vial/Anim/Land/charm_vial_smash_003";
            public const string SmashName3 = "rxmi0:charm_vial_smash_003";
            public static int SmashID3;
            public const string SmashPath4 = "Resources/Actives/Charm_Vial/Anim/Land/charm_vial_smash_004";
            public const string SmashName4 = "rxmi0:charm_vial_smash_004";
            public static int SmashID4;
            public const string SmashPath5 = "Resources/Actives/Charm_Vial/Anim/Land/charm_vial_smash_005";
            public const string SmashName5 = "rxmi0:charm_vial_smash_005";
            public static int SmashID5;

            /// <summary>
            /// Registers all 13 images first, then resolves all 13 IDs. Each lookup must come after
            /// the add for the same name, because the ID is read back from the collection by that
            /// name. Moving a lookup above its add would ask ItemPack0.SpriteSet for a name not yet
            /// added.
            /// </summary>
            internal static void Init()
            {
                // Each call takes the image path, the shared target collection and the key name.
                // The name passed here must be identical to the one later passed to
                // GetSpriteIdByName, which is why both calls use the same constant.
                AddSpriteToCollection(IconPath, ItemPack0.SpriteSet, IconName);
                AddSpriteToCollection(ThrowPath1, ItemPack0.SpriteSet, ThrowName1);
                AddSpriteToCollection(ThrowPath2, ItemPack0.SpriteSet, ThrowName2);
                AddSpriteToCollection(ThrowPath3, ItemPack0.SpriteSet, ThrowName3);
                AddSpriteToCollection(ThrowPath4, ItemPack0.SpriteSet, ThrowName4);
                AddSpriteToCollection(ThrowPath5, ItemPack0.SpriteSet, ThrowName5);
                AddSpriteToCollection(ThrowPath6, ItemPack0.SpriteSet, ThrowName6);
                AddSpriteToCollection(ThrowPath7, ItemPack0.SpriteSet, ThrowName7);
                AddSpriteToCollection(SmashPath1, ItemPack0.SpriteSet, SmashName1);
                AddSpriteToCollection(SmashPath2, ItemPack0.SpriteSet, SmashName2);
                AddSpriteToCollection(SmashPath3, ItemPack0.SpriteSet, SmashName3);
                AddSpriteToCollection(SmashPath4, ItemPack0.SpriteSet, SmashName4);
                AddSpriteToCollection(SmashPath5, ItemPack0.SpriteSet, SmashName5);
                // Storing the IDs in static fields lets other code read them without repeating the
                // name lookup. They refer to entries in ItemPack0.SpriteSet, the collection they
                // were read from.
                IconID = ItemPack0.SpriteSet.GetSpriteIdByName(IconName);
                // ThrowID1 through ThrowID7 are read in frame order, so ThrowID1 pairs with throw
                // frame 001 and ThrowID7 with frame 007.
                ThrowID1 = ItemPack0.SpriteSet.GetSpriteIdByName(ThrowName1);
                ThrowID2 = ItemPack0.SpriteSet.GetSpriteIdByName(ThrowName2);
                ThrowID3 = ItemPack0.SpriteSet.GetSpriteIdByName(ThrowName3);
                ThrowID4 = ItemPack0.SpriteSet.GetSpriteIdByName(ThrowName4);
                ThrowID5 = ItemPack0.SpriteSet.GetSpriteIdByName(ThrowName5);
                ThrowID6 = ItemPack0.SpriteSet.GetSpriteIdByName(ThrowName6);
                ThrowID7 = ItemPack0.SpriteSet.GetSpriteIdByName(ThrowName7);
                // The smash IDs are resolved after the throw IDs. The order of lookups among
                // themselves does not matter, because every add above has already run.
                SmashID1 = ItemPack0.SpriteSet.GetSpriteIdByName(SmashName1);
                SmashID2 = ItemPack0.SpriteSet.GetSpriteIdByName(SmashName2);
                SmashID3 = ItemPack0.SpriteSet.GetSpriteIdByName(SmashName3);
                SmashID4 = ItemPack0.SpriteSet.GetSpriteIdByName(SmashName4);
                // Last lookup in this table; SmashID5 pairs with smash frame 005.
                SmashID5 = ItemPack0.SpriteSet.GetSpriteIdByName(SmashName5);
            }
        }

        /// <summary>
        /// Sprite table for the travel chest: a single icon image.
        /// </summary>
        public class Travel_Chest
        {
            public const string FoyerPath1 = "Resources/Actives/Travel_Chest/Icon/tall_chest-by-artista_charselect_001";
            public const string FoyerName1 = "rxmi0:travel_chest_charselect_001";
            public static int FoyerID1;
            /// <summary>
            /// The file name in IconPath does not match IconName. The sprite is found by IconName,
            /// so any code that refers to this icon by name must use IconName and not the file
            /// name.
            /// </summary>
            public const string IconPath = "Resources/Actives/Travel_Chest/Icon/tall_chest-by-artista";
            public const string IconName = "rxmi0:travel_chest_icon";
            public static int IconID;

            /// <summary>
            /// Adds the one icon, then reads back its ID, in the same add-before-lookup order as
            /// Charm_Vial.Init.
            /// </summary>
            internal static void Init()
            {
                AddSpriteToCollection(IconPath, ItemPack0.SpriteSet, IconName);
                // IconID stays 0 until this line runs.
                IconID = ItemPack0.SpriteSet.GetSpriteIdByName(IconName);
            }
        }

        /// <summary>
        /// Sprite table for the jammed bracelet: a single icon, registered and resolved the same
        /// way as Travel_Chest.
        /// </summary>
        public class Jammed_Bracelet
        {
            public const string FoyerPath1 = "Resources/Actives/Jammed_Bracelet/Icon/jammed_bracelet_charselect_001";
            public const string FoyerName1 = "rxmi0:jammed_bracelet_charselect_001";
            public static int FoyerID1;
            public const string IconPath = "Resources/Actives/Jammed_Bracelet/Icon/jammed_bracelet_icon";
            public const string IconName = "rxmi0:jammed_bracelet_icon";
            public static int IconID;

            /// <summary>
            /// Two steps: add IconPath under IconName, then store the collection's ID for IconName
            /// in IconID. Swapping the two lines would perform the lookup before the name exists in
            /// the collection.
            /// </summary>
            internal static void Init()
            {
                AddSpriteToCollection(IconPath, ItemPack0.SpriteSet, IconName);
                IconID = ItemPack0.SpriteSet.GetSpriteIdByName(IconName);
            }
        }

        /// <summary>
        /// Sprite table for the nexeye: two ten-frame sequences, idle and orbital. The constants
        /// registered here include no IconPath.
        /// </summary>
        public class Nexeye
        {
            public const string FoyerPath1 = "Resources/Actives/Nexeye/Icon/nexeye_charselect_001";
            public const string FoyerName1 = "rxmi0:nexeye_charselect_001";
            public static int FoyerID1;
            /// <summary>
            /// Idle frames run from 001 to 010, and each IdleIDn is filled from IdleNamen.
            /// </summary>
            public const string IdlePath1 = "Resources/Actives/Nexeye/Anim/Idle/nexeye_idle_001";
            public const string IdleName1 = "rxmi0:nexeye_idle_001";
            public static int IdleID1;
            /// <summary>
            /// Every following idle triple repeats this pattern with only the suffix changing.
            /// </summary>
            public const string IdlePath2 = "Resources/Actives/Nexeye/Anim/Idle/nexeye_idle_002";
            public const string IdleName2 = "rxmi0:nexeye_idle_002";
            public static int IdleID2;
            public const string IdlePath3 = "Resources/Actives/Nexeye/Anim/Idle/nexeye_idle_003";
            public const string IdleName3 = "rxmi0:nexeye_idle_003";
            public static int IdleID3;
            public const string IdlePath4 = "Resources/Actives/Nexeye/Anim/Idle/nexeye_idle_004";
            public const string IdleName4 = "rxmi0:nexeye_idle_004";
            public static int IdleID4;
            public const string IdlePath5 = "Resources/Actives/Nexeye/Anim/Idle/nexeye_idle_005";
            public const string IdleName5 = "rxmi0:nexeye_idle_005";
            public static int IdleID5;
            public const string IdlePath6 = "Resources/Actives/Nexeye/Anim/Idle/nexeye_idle_006";
            public const string IdleName6 = "rxmi0:nexeye_idle_006";
            public static int IdleID6;
            public const string IdlePath7 = "Resources/Actives/Nexeye/Anim/Idle/nexeye_idle_007";
            public const string IdleName7 = "rxmi0:nexeye_idle_007";
            public static int IdleID7;
            public const string IdlePath8 = "Resources/Actives/Nexeye/Anim/Idle/nexeye_idle_008";
            public const string IdleName8 = "rxmi0:nexeye_idle_008";
            public static int IdleID8;
            public const string IdlePath9 = "Resources/Actives/Nexeye/Anim/Idle/nexeye_idle_009";
            public const string IdleName9 = "rxmi0:nexeye_idle_009";
            public static int IdleID9;
            public const string IdlePath10 = "Resources/Actives/Nexeye/Anim/Idle/nexeye_idle_010";
            public const string IdleName10 = "rxmi0:nexeye_idle_010";
            public static int IdleID10;
            /// <summary>
            /// The orbital frame paths use a different file stem from their names. As with
            /// Travel_Chest, only the OrbitalNamen keys are used for lookup. There are ten frames,
            /// 001 to 010.
            /// </summary>
            public const string OrbitalPath1 = "Resources/Actives/Nexeye/Anim/Orbital/nexeye_mini-by-artistb_orbital_001";
            public const string OrbitalName1 = "rxmi0:nexeye_orbital_001";
            public static int OrbitalID1;
            public const string OrbitalPath2 = "Resources/Actives/Nexeye/Anim/Orbital/nexeye_mini-by-artistb_orbital_002";
            public const string OrbitalName2 = "rxmi0:nexeye_orbital_002";
            public static int OrbitalID2;
            public const string OrbitalPath3 = "Resources/Actives/Nexeye/Anim/Orbital/nexeye_mini-by-artistb_orbital_003";
            public const string OrbitalName3 = "rxmi0:nexeye_orbital_003";
            public static int OrbitalID3;
            public const string OrbitalPath4 = "Resources/Actives/Nexeye/Anim/Orbital/nexeye_mini-by-artistb_orbital_004";
            public const string OrbitalName4 = "rxmi0:nexeye_orbital_004";
            public static int OrbitalID4;
            public const string OrbitalPath5 = "Resources/Actives/Nexeye/Anim/Orbital/nexeye_mini-by-artistb_orbital_005";
            public const string OrbitalName5 = "rxmi0:nexeye_orbital_005";
            public static int OrbitalID5;
            public const string OrbitalPath6 = "Resources/Actives/Nexeye/Anim/Orbital/nexeye_mini-by-artistb_orbital_006";
            public const string OrbitalName6 = "rxmi0:nexeye_orbital_006";
            public static int OrbitalID6;
            public const string OrbitalPath7 = "Resources/Actives/Nexeye/Anim/Orbital/nexeye_mini-by-artistb_orbital_007";
            public const string OrbitalName7 = "rxmi0:nexeye_orbital_007";
            public static int OrbitalID7;
            public const string OrbitalPath8 = "Resources/Actives/Nexeye/Anim/Orbital/nexeye_mini-by-artistb_orbital_008";
            public const string OrbitalName8 = "rxmi0:nexeye_orbital_008";
            public static int OrbitalID8;
            public const string OrbitalPath9 = "Resources/Actives/Nexeye/Anim/Orbital/nexeye_mini-by-artistb_orbital_009";
            public const string OrbitalName9 = "rxmi0:nexeye_orbital_009";
            public static int OrbitalID9;
            public const string OrbitalPath10 = "Resources/Actives/Nexeye/Anim/Orbital/nexeye_mini-by-artistb_orbital_010";
            public const string OrbitalName10 = "rxmi0:nexeye_orbital_010";
            public static int OrbitalID10;


            /// <summary>
            /// Unlike Charm_Vial.Init, this works in two blocks: all idle frames are added and
            /// resolved, then all orbital frames. Each block keeps add-before-lookup for its own
            /// names, so swapping the blocks would still give each field the ID for its own name.
            /// </summary>
            internal static void Init()
            {
                AddSpriteToCollection(IdlePath1, ItemPack0.SpriteSet, IdleName1);
                AddSpriteToCollection(IdlePath2, ItemPack0.SpriteSet, IdleName2);
                AddSpriteToCollection(IdlePath3, ItemPack0.SpriteSet, IdleName3);
                AddSpriteToCollection(IdlePath4, ItemPack0.SpriteSet, IdleName4);
                AddSpriteToCollection(IdlePath5, ItemPack0.SpriteSet, IdleName5);
                AddSpriteToCollection(IdlePath6, ItemPack0.SpriteSet, IdleName6);
                AddSpriteToCollection(IdlePath7, ItemPack0.SpriteSet, IdleName7);
                AddSpriteToCollection(IdlePath8, ItemPack0.SpriteSet, IdleName8);
                AddSpriteToCollection(IdlePath9, ItemPack0.SpriteSet, IdleName9);
                AddSpriteToCollection(IdlePath10, ItemPack0.SpriteSet, IdleName10);
                // Idle IDs are read only after all ten idle adds, so each name is already present.
                IdleID1 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName1);
                IdleID2 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName2);
                IdleID3 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName3);
                IdleID4 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName4);
                IdleID5 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName5);
                IdleID6 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName6);
                IdleID7 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName7);
                IdleID8 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName8);
                IdleID9 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName9);
                // IdleID10 is the last idle lookup; the orbital adds start only after it.
                IdleID10 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName10);

                // The orbital block applies the same add-then-resolve pattern to the ten orbital
                // triples.
                AddSpriteToCollection(OrbitalPath1, ItemPack0.SpriteSet, OrbitalName1);
                AddSpriteToCollection(OrbitalPath2, ItemPack0.SpriteSet, OrbitalName2);
                AddSpriteToCollection(OrbitalPath3, ItemPack0.SpriteSet, OrbitalName3);
                AddSpriteToCollection(OrbitalPath4, ItemPack0.SpriteSet, OrbitalName4);
                AddSpriteToCollection(OrbitalPath5, ItemPack0.SpriteSet, OrbitalName5);
                AddSpriteToCollection(OrbitalPath6, ItemPack0.SpriteSet, OrbitalName6);
                AddSpriteToCollection(OrbitalPath7, ItemPack0.SpriteSet, OrbitalName7);
                AddSpriteToCollection(OrbitalPath8, ItemPack0.SpriteSet, OrbitalName8);
                AddSpriteToCollection(OrbitalPath9, ItemPack0.SpriteSet, OrbitalName9);
                AddSpriteToCollection(OrbitalPath10, ItemPack0.SpriteSet, OrbitalName10);
                // OrbitalID1 to OrbitalID10 follow the same rule: each is 0 until its line runs,
                // then holds whatever the collection reports for its name.
                OrbitalID1 = ItemPack0.SpriteSet.GetSpriteIdByName(OrbitalName1);
                OrbitalID2 = ItemPack0.SpriteSet.GetSpriteIdByName(OrbitalName2);
                OrbitalID3 = ItemPack0.SpriteSet.GetSpriteIdByName(OrbitalName3);
                OrbitalID4 = ItemPack0.SpriteSet.GetSpriteIdByName(OrbitalName4);
                OrbitalID5 = ItemPack0.SpriteSet.GetSpriteIdByName(OrbitalName5);
                OrbitalID6 = ItemPack0.SpriteSet.GetSpriteIdByName(OrbitalName6);
                OrbitalID7 = ItemPack0.SpriteSet.GetSpriteIdByName(OrbitalName7);
                OrbitalID8 = ItemPack0.SpriteSet.GetSpriteIdByName(OrbitalName8);
                OrbitalID9 = ItemPack0.SpriteSet.GetSpriteIdByName(OrbitalName9);
                // Final Nexeye lookup; control then returns to Actives.Init, which moves on to
                // Piko_Pip.
                OrbitalID10 = ItemPack0.SpriteSet.GetSpriteIdByName(OrbitalName10);
            }
        }

        /// <summary>
        /// Sprite table for the piko pip: one idle sequence of 36 frames, 001 to 036. There is no
        /// IconPath constant.
        /// </summary>
        public class Piko_Pip
        {
            public const string FoyerPath1 = "Resources/Actives/Piko_Pip/Icon/piko_pip_charselect_001";
            public const string FoyerName1 = "rxmi0:piko_pip_charselect_001";
            public static int FoyerID1;
            /// <summary>
            /// Each idle triple follows the same pattern: IdlePathn is the image, IdleNamen is the
            /// lookup key and IdleIDn holds the resolved ID. The suffix n matches the zero-padded
            /// number in both strings; for example, IdleName12 ends in _012.
            /// </summary>
            public const string IdlePath1 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_001";
            public const string IdleName1 = "rxmi0:piko_pip_idle_001";
            public static int IdleID1;
            public const string IdlePath2 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_002";
            public const string IdleName2 = "rxmi0:piko_pip_idle_002";
            public static int IdleID2;
            public const string IdlePath3 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_003";
            public const string IdleName3 = "rxmi0:piko_pip_idle_003";
            public static int IdleID3;
            public const string IdlePath4 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_004";
            public const string IdleName4 = "rxmi0:piko_pip_idle_004";
            public static int IdleID4;
            public const string IdlePath5 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_005";
            public const string IdleName5 = "rxmi0:piko_pip_idle_005";
            public static int IdleID5;
            public const string IdlePath6 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_006";
            public const string IdleName6 = "rxmi0:piko_pip_idle_006";
            public static int IdleID6;
            public const string IdlePath7 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_007";
            public const string IdleName7 = "rxmi0:piko_pip_idle_007";
            public static int IdleID7;
            public const string IdlePath8 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_008";
            public const string IdleName8 = "rxmi0:piko_pip_idle_008";
            public static int IdleID8;
            public const string IdlePath9 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_009";
            public const string IdleName9 = "rxmi0:piko_pip_idle_009";
            public static int IdleID9;
            public const string IdlePath10 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_010";
            public const string IdleName10 = "rxmi0:piko_pip_idle_010";
            public static int IdleID10;
            public const string IdlePath11 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_011";
            public const string IdleName11 = "rxmi0:piko_pip_idle_011";
            public static int IdleID11;
            public const string IdlePath12 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_012";
            public const string IdleName12 = "rxmi0:piko_pip_idle_012";
            public static int IdleID12;
            public const string IdlePath13 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_013";
            public const string IdleName13 = "rxmi0:piko_pip_idle_013";
            public static int IdleID13;
            public const string IdlePath14 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_014";
            public const string IdleName14 = "rxmi0:piko_pip_idle_014";
            public static int IdleID14;
            public const string IdlePath15 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_015";
            public const string IdleName15 = "rxmi0:piko_pip_idle_015";
            public static int IdleID15;
            public const string IdlePath16 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_016";
            public const string IdleName16 = "rxmi0:piko_pip_idle_016";
            public static int IdleID16;
            public const string IdlePath17 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_017";
            public const string IdleName17 = "rxmi0:piko_pip_idle_017";
            public static int IdleID17;
            public const string IdlePath18 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_018";
            public const string IdleName18 = "rxmi0:piko_pip_idle_018";
            public static int IdleID18;
            public const string IdlePath19 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_019";
            public const string IdleName19 = "rxmi0:piko_pip_idle_019";
            public static int IdleID19;
            /// <summary>
            /// The frames continue past 020 up to 036, the longest sequence in this file.
            /// </summary>
            public const string IdlePath20 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_020";
            public const string IdleName20 = "rxmi0:piko_pip_idle_020";
            public static int IdleID20;
            public const string IdlePath21 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_021";
            public const string IdleName21 = "rxmi0:piko_pip_idle_021";
            public static int IdleID21;
            public const string IdlePath22 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_022";
            public const string IdleName22 = "rxmi0:piko_pip_idle_022";
            public static int IdleID22;
            public const string IdlePath23 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_023";
            public const string IdleName23 = "rxmi0:piko_pip_idle_023";
            public static int IdleID23;
            public const string IdlePath24 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_024";
            public const string IdleName24 = "rxmi0:piko_pip_idle_024";
            public static int IdleID24;
            public const string IdlePath25 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_025";
            public const string IdleName25 = "rxmi0:piko_pip_idle_025";
            public static int IdleID25;
            public const string IdlePath26 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_026";
            public const string IdleName26 = "rxmi0:piko_pip_idle_026";
            public static int IdleID26;
            public const string IdlePath27 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_027";
            public const string IdleName27 = "rxmi0:piko_pip_idle_027";
            public static int IdleID27;
            public const string IdlePath28 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_028";
            public const string IdleName28 = "rxmi0:piko_pip_idle_028";
            public static int IdleID28;
            public const string IdlePath29 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_029";
            public const string IdleName29 = "rxmi0:piko_pip_idle_029";
            public static int IdleID29;
            public const string IdlePath30 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_030";
            public const string IdleName30 = "rxmi0:piko_pip_idle_030";
            public static int IdleID30;
            public const string IdlePath31 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_031";
            public const string IdleName31 = "rxmi0:piko_pip_idle_031";
            public static int IdleID31;
            public const string IdlePath32 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_032";
            public const string IdleName32 = "rxmi0:piko_pip_idle_032";
            public static int IdleID32;
            public const string IdlePath33 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_033";
            public const string IdleName33 = "rxmi0:piko_pip_idle_033";
            public static int IdleID33;
            public const string IdlePath34 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_034";
            public const string IdleName34 = "rxmi0:piko_pip_idle_034";
            public static int IdleID34;
            public const string IdlePath35 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_035";
            public const string IdleName35 = "rxmi0:piko_pip_idle_035";
            public static int IdleID35;
            public const string IdlePath36 = "Resources/Actives/Piko_Pip/Anim/Idle/piko_pip_idle_036";
            public const string IdleName36 = "rxmi0:piko_pip_idle_036";
            public static int IdleID36;


            /// <summary>
            /// Registers all 36 frames, then resolves all 36 IDs. Because every add precedes every
            /// lookup, reordering lines inside either block still resolves each field from its own
            /// name. A lookup placed before the add block, however, would run before its name is in
            /// the collection.
            /// </summary>
            internal static void Init()
            {
                // The calls run in frame order 1 to 36, which is also the order in which they
                // reach ItemPack0.SpriteSet.
                AddSpriteToCollection(IdlePath1, ItemPack0.SpriteSet, IdleName1);
                AddSpriteToCollection(IdlePath2, ItemPack0.SpriteSet, IdleName2);
                AddSpriteToCollection(IdlePath3, ItemPack0.SpriteSet, IdleName3);
                AddSpriteToCollection(IdlePath4, ItemPack0.SpriteSet, IdleName4);
                AddSpriteToCollection(IdlePath5, ItemPack0.SpriteSet, IdleName5);
                AddSpriteToCollection(IdlePath6, ItemPack0.SpriteSet, IdleName6);
                AddSpriteToCollection(IdlePath7, ItemPack0.SpriteSet, IdleName7);
                AddSpriteToCollection(IdlePath8, ItemPack0.SpriteSet, IdleName8);
                AddSpriteToCollection(IdlePath9, ItemPack0.SpriteSet, IdleName9);
                AddSpriteToCollection(IdlePath10, ItemPack0.SpriteSet, IdleName10);
                AddSpriteToCollection(IdlePath11, ItemPack0.SpriteSet, IdleName11);
                AddSpriteToCollection(IdlePath12, ItemPack0.SpriteSet, IdleName12);
                AddSpriteToCollection(IdlePath13, ItemPack0.SpriteSet, IdleName13);
                AddSpriteToCollection(IdlePath14, ItemPack0.SpriteSet, IdleName14);
                AddSpriteToCollection(IdlePath15, ItemPack0.SpriteSet, IdleName15);
                AddSpriteToCollection(IdlePath16, ItemPack0.SpriteSet, IdleName16);
                AddSpriteToCollection(IdlePath17, ItemPack0.SpriteSet, IdleName17);
                AddSpriteToCollection(IdlePath18, ItemPack0.SpriteSet, IdleName18);
                // Frames 19 to 36 repeat the same call with only the suffix changing.
                AddSpriteToCollection(IdlePath19, ItemPack0.SpriteSet, IdleName19);
                AddSpriteToCollection(IdlePath20, ItemPack0.SpriteSet, IdleName20);
                AddSpriteToCollection(IdlePath21, ItemPack0.SpriteSet, IdleName21);
                AddSpriteToCollection(IdlePath22, ItemPack0.SpriteSet, IdleName22);
                AddSpriteToCollection(IdlePath23, ItemPack0.SpriteSet, IdleName23);
                AddSpriteToCollection(IdlePath24, ItemPack0.SpriteSet, IdleName24);
                AddSpriteToCollection(IdlePath25, ItemPack0.SpriteSet, IdleName25);
                AddSpriteToCollection(IdlePath26, ItemPack0.SpriteSet, IdleName26);
                AddSpriteToCollection(IdlePath27, ItemPack0.SpriteSet, IdleName27);
                AddSpriteToCollection(IdlePath28, ItemPack0.SpriteSet, IdleName28);
                AddSpriteToCollection(IdlePath29, ItemPack0.SpriteSet, IdleName29);
                AddSpriteToCollection(IdlePath30, ItemPack0.SpriteSet, IdleName30);
                AddSpriteToCollection(IdlePath31, ItemPack0.SpriteSet, IdleName31);
                AddSpriteToCollection(IdlePath32, ItemPack0.SpriteSet, IdleName32);
                AddSpriteToCollection(IdlePath33, ItemPack0.SpriteSet, IdleName33);
                AddSpriteToCollection(IdlePath34, ItemPack0.SpriteSet, IdleName34);
                AddSpriteToCollection(IdlePath35, ItemPack0.SpriteSet, IdleName35);
                AddSpriteToCollection(IdlePath36, ItemPack0.SpriteSet, IdleName36);
                // Lookups begin only after the last add, IdlePath36, so every name below is
                // already registered.
                IdleID1 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName1);
                IdleID2 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName2);
                IdleID3 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName3);
                IdleID4 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName4);
                IdleID5 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName5);
                IdleID6 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName6);
                IdleID7 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName7);
                IdleID8 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName8);
                IdleID9 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName9);
                IdleID10 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName10);
                IdleID11 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName11);
                IdleID12 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName12);
                IdleID13 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName13);
                IdleID14 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName14);
                IdleID15 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName15);
                IdleID16 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName16);
                IdleID17 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName17);
                IdleID18 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName18);
                // Each IdleIDn stays 0 until its own line here runs. If a call above throws, the
                // remaining lines do not run and those fields keep 0.
                IdleID19 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName19);
                IdleID20 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName20);
                IdleID21 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName21);
                IdleID22 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName22);
                IdleID23 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName23);
                IdleID24 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName24);
                IdleID25 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName25);
                IdleID26 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName26);
                IdleID27 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName27);
                IdleID28 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName28);
                IdleID29 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName29);
                IdleID30 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName30);
                IdleID31 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName31);
                IdleID32 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName32);
                IdleID33 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName33);
                IdleID34 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName34);
                IdleID35 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName35);
                // Last lookup in the file. Once it returns, all 36 Piko_Pip IDs and every other
                // table's IDs are set, since Piko_Pip.Init is the final call in Actives.Init.
                IdleID36 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName36);
            }
        }

    }
}
