/*
 * BepInEx plugin entry point that declares the mod's dependencies and applies all Harmony patches
 * on Start. It then waits for the game manager before building the sprite collection and running
 * each Init step in a fixed order. Later steps rely on earlier ones: the shop code reads the
 * Gunfig instance, and synergies and shops refer to the items. An exception anywhere aborts the
 * remaining steps and is written to the mod console.
 */
namespace CyroTor
{
    using RalreTec;          //<Gunfig
    using BepInEx;                 //Mod Info/Details : Plugin
    using MonoMod.RuntimeDetour;   //Mod Hook
    using HarmonyLib;              //Mod Patch
    using Alexandria.ItemAPI;      //API
    using UnityEngine;             //Color, GameObject
    
    using CyroTor.Items.Guns;
    using CyroTor.Items.Actives;
    using CyroTor.Items.Passives;
    using CyroTor.Items;
    using CyroTor.Resources;
    using November__23.SaveAPI;    //Save-Data API
    
    
    [BepInDependency("etgmodding.etg.mtgapi",         "1.9.2")]            //mtgapi(v1.9.2.5) (highestVersionTested-1.9.2.5)
    [BepInDependency("alexandria.etgmod.alexandria",  "0.5.14")]           //alexandria(v0.5.14)
    [BepInDependency("pretzel.etg.gunfig",            "1.2.0")]            //gunfig(v1.2.0)
    
    [BepInPlugin(GUID, NAME, VERSION)]                                     //BepInEx.dll(v5.4.10)
    
    public class ItemPack0 : BaseUnityPlugin
    {
        // Basic info
        public const string GUID              = "cyrotor__evrolio.etg.zaltaVik";
        public const string NAME              = "CyroTor' Item Pack 0";
        /// <summary>
        /// NAME is the BepInEx plugin name, while LOGNAME is shown in the console greeting and used
        /// as the Gunfig menu title.
        /// </summary>
        public const string LOGNAME           = "SelleVik' Item Pack 0";
        public const string VERSION           = "1.1.0";
        
        
        public const string TEXT_COLOR        = "#CCCCCC";
        /// <summary>
        /// Also parsed by GunfigConfig to tint the config menu title.
        /// </summary>
        public const string NAME_TEXT_COLOR   = "#CC0000";
        
        //old "spritepre"
        public static string pre0             = "torlavik";    //consistent - mainpart
        /// <summary>
        /// Prefixes the sprite collection name built in GMStart.
        /// </summary>
        public const string pre1              = "rxmi0:"; //shortened

        //Alt-Pres (new)
        public static string pre2             = "TORLAVIK_";   //mass-consistency argh
    
        //sprite collection
        public static tk2dSpriteCollectionData SpriteSet;
        
        
        public void Start()
        {
            // PatchAll applies every HarmonyPatch class in this assembly, including the roll
            // prefix tied to the Bullets, Bullets Everywhere synergy.
            new Harmony(GUID).PatchAll();
            // Defers the rest of setup until the GameManager exists; ShopManager, among others,
            // loads game assets.
            ETGModMainBehaviour.WaitForGameManagerStart(this.GMStart);
        }

        public void GMStart(GameManager manager)
        {
            try
            {
                /***SaveAPI Init***/
                SaveAPIManager.Setup("zaltavik");
                
                //Fake Prefab : Sprite Collection
                var prefab = new GameObject();
                FakePrefab.MarkAsFakePrefab(prefab);
                prefab.SetActive(false);

                // Stored in the static SpriteSet before any Init call below runs.
                ItemPack0.SpriteSet = SpriteBuilder.ConstructCollection(prefab, ItemPack0.pre1+"SpritesSet");
                
                
                //Icons 
                FoyerIcons.Init();
                
                
                //Resource Init
                Actives.Init();
                Passives.Init();
                Projectiles.Init();
                
                
                //GunfigConfig Init
                GunfigConfig.Init();
        
        
                //Item Init
                Charm_Vial.Init();
                Snark57.Init();
                Tarnisher_Bag.Init();
                Travel_Chest.Init();
                Violet_Guon_Stone.Init();
                Heart_Chest.Init();
                Nexeye.Init();
                Violent_Cloth.Init();
                Piko_Pip.Init();
                Jammed_Bracelet.Init();
                // Items are registered before Synergies.Init, which names them by console ID.
                Realm_Shard.Init();
                
                //FULL Synergy Init
                Synergies.Init();
                
                // Runs after GunfigConfig.Init, which creates the _Gunfig it reads, and after the
                // item Inits, whose item fields it hands to the shops.
                ShopManager.Init();
                
                // Reached only if every step above finished without throwing.
                Log(LOGNAME, VERSION, TEXT_COLOR, NAME_TEXT_COLOR);
            }
            catch (System.Exception e)
            {
                // Setup stops at the failed step, so later items, synergies and shop entries are
                // not registered for this session.
                ETGModConsole.Log(e.Message);
                ETGModConsole.Log(e.StackTrace);
                
                return;
            }
        }
        
        public static void Log(string name, string version, string color = "#FFFFFF", string namecolor = "#FFFFFF")
        {
            // Wraps the text in Unity rich-text color tags, with the name in namecolor and the
            // rest in color.
            ETGModConsole.Log($"<color={color}>You have added </color><color={namecolor}>{name}</color><color={color}> ({version}) to the Gungeon.</color>");
        }
    }
}
