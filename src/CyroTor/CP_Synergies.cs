/*
 * Registers the mod's item synergies, one per nested class. Each Init adds an entry keyed by a
 * shared prefix plus its keyName, listing required console IDs and sometimes optional ones. It
 * then creates a new CustomSynergyType, attaches it as the entry's bonus synergy, sets the display
 * name under the same key, and often adds stat modifiers that apply while the synergy is active.
 * Some classes keep their synergy type in a public keyID field for other code to test. The Harmony
 * prefix at the end reads one of these to skip the Downwell boots roll handler while that synergy
 * is active.
 */
namespace CyroTor
{
    using System.Collections.Generic;
    using HarmonyLib;
    using UnityEngine;
    using Alexandria.ItemAPI;

    public class Synergies
    {
        /// <summary>
        /// ItemPack0.GMStart calls this after its item Init calls, and each nested Init adds its
        /// own entry, so each runs once here.
        /// </summary>
        internal static void Init()
        {
            TravelHeart.Init();
            TarnishTravel.Init();
            BagOfHolding.Init();
            
            BulletsBulletsEverywhere.Init();
            
            SnarkyStash.Init();
            
            SnarkyPip.Init();
            SlipOfThePikoPip.Init();
        }
        
        public class TravelHeart
        {
            public static CustomSynergyType keyID;

            private static string name = "Traveler's Heart";
            private static string keyName = "DROPTRAVELCHESTDEBUFF";
            
            /// <summary>
            /// The static initializer joins the ID form of the shared prefix with the ID form of
            /// keyName, both upper-cased. The same key goes to CustomSynergies.Add and to the
            /// synergy string table, so the two must match for the name to show.
            /// </summary>
            private static string nameKey = ETGMod.ToID(CyroTor.ItemPack0.pre2).ToUpperInvariant() + ETGMod.ToID(keyName).ToUpperInvariant();

            public static void Init()
            {
                List<string> mandatoryIDs = new List<string>
                {
                    "torlavik:travel_chest",
                    "torlavik:heart_chest"
                };
                // Passing null for the optional list means only the two mandatory items decide
                // whether this synergy is active.
                AdvancedSynergyEntry entry = CustomSynergies.Add(nameKey, mandatoryIDs, null);

                // ExtendEnum makes a new CustomSynergyType value from the prefix and keyName.
                // Adding it to bonusSynergies is what lets code test for this synergy with
                // HasActiveBonusSynergy.
                CustomSynergyType synergyType = ETGModCompatibility.ExtendEnum<CustomSynergyType>(CyroTor.ItemPack0.pre2, keyName);
                entry.bonusSynergies.Add(synergyType);
                
                // Maps the key to the name shown for the synergy.
                ETGMod.Databases.Strings.Synergy.Set(nameKey, name);
                
                
                // Multiplicative, so the movement speed stat is scaled rather than raised: a speed
                // of 7 becomes about 8.33 (7 × 1.1904762).
                entry.statModifiers.Add(new StatModifier
                {
                    statToBoost = PlayerStats.StatType.MovementSpeed,
                    amount = 1.1904762f,
                    modifyType = StatModifier.ModifyMethod.MULTIPLICATIVE
                });
                
                // Additive: a flat 3 is added to whatever Coolness the player already has.
                entry.statModifiers.Add(new StatModifier
                {
                    statToBoost = PlayerStats.StatType.Coolness,
                    amount = 3.0f,
                    modifyType = StatModifier.ModifyMethod.ADDITIVE
                });
            }
        }
        
        public class TarnishTravel
        {
            public static CustomSynergyType keyID;

            private static string name = "Tarnished Traveler";
            private static string keyName = "DROPTARNISHERBAGDEBUFF";
            
            private static string nameKey = ETGMod.ToID(CyroTor.ItemPack0.pre2).ToUpperInvariant() + ETGMod.ToID(keyName).ToUpperInvariant();

            public static void Init()
            {
                List<string> mandatoryIDs = new List<string>
                {
                    "torlavik:tarnisher_bag",
                    "torlavik:travel_chest"
                };

                AdvancedSynergyEntry entry = CustomSynergies.Add(nameKey, mandatoryIDs, null);

                // keyName must differ between classes, since both the string key and the new enum
                // value are built from it.
                CustomSynergyType synergyType = ETGModCompatibility.ExtendEnum<CustomSynergyType>(CyroTor.ItemPack0.pre2, keyName);
                
                entry.bonusSynergies.Add(synergyType);
                
                ETGMod.Databases.Strings.Synergy.Set(nameKey, name);
                
                
                // Scales rate of fire by about 1.67, so a rate of 3 becomes 5.
                entry.statModifiers.Add(new StatModifier
                {
                    statToBoost = PlayerStats.StatType.RateOfFire,
                    amount = 1.6666666f,
                    modifyType = StatModifier.ModifyMethod.MULTIPLICATIVE
                });
    
                
                // Scales the reload speed stat by about 0.714, so a value of 1.4 becomes 1.0.
                entry.statModifiers.Add(new StatModifier
                {
                    statToBoost = PlayerStats.StatType.ReloadSpeed,
                    amount = 0.71428573f,
                    modifyType = StatModifier.ModifyMethod.MULTIPLICATIVE
                });
                
                entry.statModifiers.Add(new StatModifier
                {
                    statToBoost = PlayerStats.StatType.Coolness,
                    amount = 3.0f,
                    modifyType = StatModifier.ModifyMethod.ADDITIVE
                });
            }
        }
        
        public class BagOfHolding
        {
            public static CustomSynergyType keyID;

            private static string name = "Bag of Holding";
            private static string keyName = "TARNISHERBAGOFHOLDING";
            
            private static string nameKey = ETGMod.ToID(CyroTor.ItemPack0.pre2).ToUpperInvariant() + ETGMod.ToID(keyName).ToUpperInvariant();

            public static void Init()
            {
                List<string> mandatoryIDs = new List<string>
                {
                    "torlavik:tarnisher_bag",
                };
                
                
                // IDs with the torlavik: prefix, matching pre0, name this mod's items, while
                // unprefixed IDs name base-game items.
                List<string> optionalIDs = new List<string>
                {
                    "backpack",
                	"hidden_compartment",
                	"utility_belt",
                };
                
                AdvancedSynergyEntry entry = CustomSynergies.Add(nameKey, mandatoryIDs, optionalIDs);

                CustomSynergyType synergyType = ETGModCompatibility.ExtendEnum<CustomSynergyType>(CyroTor.ItemPack0.pre2, keyName);
                entry.bonusSynergies.Add(synergyType);
                ETGMod.Databases.Strings.Synergy.Set(nameKey, name);
                
                
                
                // Adds 6 to the additional item capacity stat while the synergy is active.
                entry.statModifiers.Add(new StatModifier
                {
                    statToBoost = PlayerStats.StatType.AdditionalItemCapacity,
                    amount = 6f,
                    modifyType = StatModifier.ModifyMethod.ADDITIVE
                });
            }
        }
        
        /// <summary>
        /// Registers no stat modifiers; its only effect comes through the DownwellBootsItem prefix
        /// below, which reads keyID.
        /// </summary>
        public class BulletsBulletsEverywhere
        {
            public static CustomSynergyType keyID;

            private static string name = "Bullets, Bullets Everywhere";
            private static string keyName = "VIOLENTCLOTHEXPANDEDBURST";
            
            private static string nameKey = ETGMod.ToID(CyroTor.ItemPack0.pre2).ToUpperInvariant() + ETGMod.ToID(keyName).ToUpperInvariant();

            public static void Init()
            {
                List<string> mandatoryIDs = new List<string>
                {
                    "torlavik:violent_cloth",
                    "gunboots"
                };
                AdvancedSynergyEntry entry = CustomSynergies.Add(nameKey, mandatoryIDs, null);

                // Kept in keyID rather than a local because the roll prefix tests for it.
                keyID = ETGModCompatibility.ExtendEnum<CustomSynergyType>(CyroTor.ItemPack0.pre2, keyName);
                entry.bonusSynergies.Add(keyID);
                ETGMod.Databases.Strings.Synergy.Set(nameKey, name);
            }
        }
        
        public class SnarkyStash
        {
            public static CustomSynergyType keyID;

            private static string name = "Snarky Stash";
            private static string keyName = "SNARKSTORAGE";
            private static string nameKey = ETGMod.ToID(CyroTor.ItemPack0.pre2).ToUpperInvariant() + ETGMod.ToID(keyName).ToUpperInvariant();
     
            public static void Init()
            {
                List<string> mandatoryIDs = new List<string>
                {
                    "torlavik:snark_57"
                };
                
                // Six optional IDs, two from this mod and four from the base game, checked
                // alongside the mandatory Snark item.
                List<string> optionalIDs = new List<string>
                {
                    "torlavik:travel_chest",
                    "torlavik:tarnisher_bag",
                	"utility_belt",
                	"backpack",
                	"loot_bag",
                	"resourceful_sack"
                };
               
                
                AdvancedSynergyEntry entry = CustomSynergies.Add(nameKey, mandatoryIDs, optionalIDs);
         
                // Sets to 4 the number of listed items a player must hold before this synergy can
                // activate, overwriting whatever count Add left on the entry.
                entry.NumberObjectsRequired = 4;
                
                keyID = ETGModCompatibility.ExtendEnum<CustomSynergyType>(CyroTor.ItemPack0.pre2, keyName);
                entry.bonusSynergies.Add(keyID);
                ETGMod.Databases.Strings.Synergy.Set(nameKey, name);
                
                // Multiplicative: a damage stat of 1.0 becomes 3.77 while active.
                entry.statModifiers.Add(new StatModifier
                {
                    statToBoost = PlayerStats.StatType.Damage,
                    amount = 3.77f,
                    modifyType = StatModifier.ModifyMethod.MULTIPLICATIVE
                });
                
                // Also multiplicative: a reload speed value of 1.0 becomes 0.32.
                entry.statModifiers.Add(new StatModifier
                {
                    statToBoost = PlayerStats.StatType.ReloadSpeed,
                    amount = 0.32f,
                    modifyType = StatModifier.ModifyMethod.MULTIPLICATIVE
                });
                
                // Additive, unlike the two entries above: a dodge-roll distance multiplier of 1.0
                // becomes 2.77.
                entry.statModifiers.Add(new StatModifier
                {
                    statToBoost = PlayerStats.StatType.DodgeRollDistanceMultiplier,
                    amount = 1.77f,
                    modifyType = StatModifier.ModifyMethod.ADDITIVE
                });
                
                // Adds 2 to the Health stat.
                entry.statModifiers.Add(new StatModifier
                {
                    statToBoost = PlayerStats.StatType.Health,
                    amount = 2f,
                    modifyType = StatModifier.ModifyMethod.ADDITIVE
                });
                
                // Both shadow-bullet chances are raised by the same additive 0.03.
                entry.statModifiers.Add(new StatModifier
                {
                    statToBoost = PlayerStats.StatType.ShadowBulletChance,
                    amount = 0.03f,
                    modifyType = StatModifier.ModifyMethod.ADDITIVE
                });
                
                entry.statModifiers.Add(new StatModifier
                {
                    statToBoost = PlayerStats.StatType.ExtremeShadowBulletChance,
                    amount = 0.03f,
                    modifyType = StatModifier.ModifyMethod.ADDITIVE
                });
            }
        }
        
        
        /// <summary>
        /// Registers no stat modifiers; keyID is public so other code can test for this synergy.
        /// </summary>
        public class SlipOfThePikoPip
        {
            public static CustomSynergyType keyID;

            private static string name = "Slip of the Pip";
            private static string keyName = "PIKOPIPSLIP";
            
            private static string nameKey = ETGMod.ToID(CyroTor.ItemPack0.pre2).ToUpperInvariant() + ETGMod.ToID(keyName).ToUpperInvariant();

            public static void Init()
			{
				List<string> mandatoryIDs = new List<string>
                {
					"torlavik:piko_pip"
				};
                
				List<string> optionalIDs = new List<string>
				{
					"backpack",
					"torlavik:tarnisher_bag",
               		"torlavik:travel_chest",
					"loot_bag",
					"battle_standard"
				};
               
				AdvancedSynergyEntry entry = CustomSynergies.Add(nameKey, mandatoryIDs, optionalIDs);
				
				keyID = ETGModCompatibility.ExtendEnum<CustomSynergyType>(CyroTor.ItemPack0.pre2, keyName);
                entry.bonusSynergies.Add(keyID);
                ETGMod.Databases.Strings.Synergy.Set(nameKey, name);
			}
		}
        
        
        public class SnarkyPip
        {
            public static CustomSynergyType keyID;

            private static string name = "Snarky Pip";
            private static string keyName = "SNARKYPIP";
            
            private static string nameKey = ETGMod.ToID(CyroTor.ItemPack0.pre2).ToUpperInvariant() + ETGMod.ToID(keyName).ToUpperInvariant();


		    public static void Init()
			{
				List<string> mandatoryIDs = new List<string> 
				{
					"torlavik:snark_57"
				};
                
				List<string> optionalIDs = new List<string>
				{
					"torlavik:piko_pip"
				};

				// Unlike the other entries, this passes a fourth argument of true to
				// CustomSynergies.Add.
				AdvancedSynergyEntry entry = CustomSynergies.Add(nameKey, mandatoryIDs, optionalIDs, true);
				
				keyID = ETGModCompatibility.ExtendEnum<CustomSynergyType>(CyroTor.ItemPack0.pre2, keyName);
                entry.bonusSynergies.Add(keyID);
                ETGMod.Databases.Strings.Synergy.Set(nameKey, name);
                
                
                // Multiplicative, so Coolness is scaled: a Coolness of 3 becomes 6.66, while a
                // Coolness of 0 stays 0.
                entry.statModifiers.Add(new StatModifier
                {
                    statToBoost = PlayerStats.StatType.Coolness,
                    amount = 2.22f,
                    modifyType = StatModifier.ModifyMethod.MULTIPLICATIVE
                });
				
                // Additive: a dodge-roll distance multiplier of 1.0 becomes 1.73.
                entry.statModifiers.Add(new StatModifier
                {
                    statToBoost = PlayerStats.StatType.DodgeRollDistanceMultiplier,
                    amount = 0.73f,
                    modifyType = StatModifier.ModifyMethod.ADDITIVE
                });
				
                // Adds 5 to the blanks granted per floor.
                entry.statModifiers.Add(new StatModifier
                {
                    statToBoost = PlayerStats.StatType.AdditionalBlanksPerFloor,
                    amount = 5f,
                    modifyType = StatModifier.ModifyMethod.ADDITIVE
                });
				
				
                // Shadow-bullet chance rises by 0.07 here and the extreme chance by 0.02 below.
                entry.statModifiers.Add(new StatModifier
                {
                    statToBoost = PlayerStats.StatType.ShadowBulletChance,
                    amount = 0.07f,
                    modifyType = StatModifier.ModifyMethod.ADDITIVE
                });
                
                entry.statModifiers.Add(new StatModifier
                {
                    statToBoost = PlayerStats.StatType.ExtremeShadowBulletChance,
                    amount = 0.02f,
                    modifyType = StatModifier.ModifyMethod.ADDITIVE
                });
			}
		}
	}
    
    //DownwellBootsItem patch - should be complemetary with 'bulletsbulletseverywhere'
    [HarmonyPatch(typeof(DownwellBootsItem), "OnRollStarted")]
    internal static class DownwellBootsItemOnRollStartedPatch
    {
        /// <summary>
        /// Harmony prefix applied by the PatchAll call in ItemPack0.Start. Returning false skips
        /// DownwellBootsItem.OnRollStarted for that roll, and returning true lets it run as usual.
        /// Harmony binds __instance and the other parameters by name, so they must match the
        /// patched method.
        /// </summary>
        private static bool Prefix(DownwellBootsItem __instance, PlayerController sourcePlayer, Vector2 dirVec)
        {
            if (sourcePlayer.HasActiveBonusSynergy(Synergies.BulletsBulletsEverywhere.keyID))
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }
}
