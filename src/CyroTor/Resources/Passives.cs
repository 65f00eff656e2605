using static Alexandria.ItemAPI.SpriteBuilder;

namespace CyroTor.Resources
{
    /// <summary>
    /// Sprite paths, names and IDs for the five passive items. Like Actives, every sprite goes into
    /// ItemPack0.SpriteSet and is looked up by name alone, so each "rxmi0:" name here must differ
    /// from every name in Actives, Guns and FoyerIcons too.
    /// </summary>
    public class Passives
    {
        /// <summary>
        /// Registers the art for all five items. ItemPack0.SpriteSet must already exist when this
        /// runs. In total 25 sprites are added: 1 + 12 + 9 + 1 + 2. The foyer icons are not among
        /// them; FoyerIcons.Init adds those.
        /// </summary>
        internal static void Init()
        {
            Heart_Chest.Init();
            Realm_Shard.Init();
            Tarnisher_Bag.Init();
            Violent_Cloth.Init();
            Violet_Guon_Stone.Init();
        }

        /// <summary>
        /// Heart_Chest registers only its icon.
        /// </summary>
        public class Heart_Chest
        {
            public const string FoyerPath1 = "Resources/Passives/Heart_Chest/Icon/heart_chest_charselect_001";
            public const string FoyerName1 = "rxmi0:heart_chest_charselect_001";
            public static int FoyerID1;
            public const string IconPath = "Resources/Passives/Heart_Chest/Icon/heart_chest_icon";
            public const string IconName = "rxmi0:heart_chest_icon";
            /// <summary>
            /// Holds 0 until Passives.Init has run, like every ID field in these classes.
            /// </summary>
            public static int IconID;

            internal static void Init()
            {
                AddSpriteToCollection(IconPath, ItemPack0.SpriteSet, IconName);
                IconID = ItemPack0.SpriteSet.GetSpriteIdByName(IconName);
            }
        }

        /// <summary>
        /// Realm_Shard registers its icon here and its eleven stat icons in Stat_Buff, 12 sprites
        /// in all.
        /// </summary>
        public class Realm_Shard
        {
            public const string FoyerPath1 = "Resources/Passives/Realm_Shard/Icon/realm_shard_charselect_001";
            public const string FoyerName1 = "rxmi0:realm_shard_charselect_001";
            public static int FoyerID1;
            public const string IconPath = "Resources/Passives/Realm_Shard/Icon/realm_shard_icon";
            public const string IconName = "rxmi0:realm_shard_icon";
            public static int IconID;

            /// <summary>
            /// One icon per stat the shard can boost, plus None, shown over the holder when the
            /// boost changes. Each is a single frame, numbered 001 like the animation frames.
            /// </summary>
            public class Stat_Buff
            {
                public const string NonePath1 = "Resources/Passives/Realm_Shard/Stat_Buff/realm_shard_buff_none_001";
                public const string NoneName1 = "rxmi0:realm_shard_buff_none_001";
                public static int NoneID1;
                public const string CursePath1 = "Resources/Passives/Realm_Shard/Stat_Buff/realm_shard_buff_curse_001";
                public const string CurseName1 = "rxmi0:realm_shard_buff_curse_001";
                public static int CurseID1;
                public const string ThrownGunDamagePath1 = "Resources/Passives/Realm_Shard/Stat_Buff/realm_shard_buff_thrown_gun_damage_001";
                public const string ThrownGunDamageName1 = "rxmi0:realm_shard_buff_thrown_gun_damage_001";
                public static int ThrownGunDamageID1;
                public const string CoolnessPath1 = "Resources/Passives/Realm_Shard/Stat_Buff/realm_shard_buff_coolness_001";
                public const string CoolnessName1 = "rxmi0:realm_shard_buff_coolness_001";
                public static int CoolnessID1;
                public const string ExShadowBulletPath1 = "Resources/Passives/Realm_Shard/Stat_Buff/realm_shard_buff_ex_shadow_bullet_001";
                public const string ExShadowBulletName1 = "rxmi0:realm_shard_buff_ex_shadow_bullet_001";
                public static int ExShadowBulletID1;
                public const string ReloadSpeedPath1 = "Resources/Passives/Realm_Shard/Stat_Buff/realm_shard_buff_reload_speed_001";
                public const string ReloadSpeedName1 = "rxmi0:realm_shard_buff_reload_speed_001";
                public static int ReloadSpeedID1;
                public const string RangePath1 = "Resources/Passives/Realm_Shard/Stat_Buff/realm_shard_buff_range_001";
                public const string RangeName1 = "rxmi0:realm_shard_buff_range_001";
                public static int RangeID1;
                public const string BouncesPath1 = "Resources/Passives/Realm_Shard/Stat_Buff/realm_shard_buff_bounces_001";
                public const string BouncesName1 = "rxmi0:realm_shard_buff_bounces_001";
                public static int BouncesID1;
                public const string PiercesPath1 = "Resources/Passives/Realm_Shard/Stat_Buff/realm_shard_buff_pierces_001";
                public const string PiercesName1 = "rxmi0:realm_shard_buff_pierces_001";
                public static int PiercesID1;
                public const string FireRatePath1 = "Resources/Passives/Realm_Shard/Stat_Buff/realm_shard_buff_fire_rate_001";
                public const string FireRateName1 = "rxmi0:realm_shard_buff_fire_rate_001";
                public static int FireRateID1;
                public const string DamagePath1 = "Resources/Passives/Realm_Shard/Stat_Buff/realm_shard_buff_damage_001";
                public const string DamageName1 = "rxmi0:realm_shard_buff_damage_001";
                public static int DamageID1;

                /// <summary>
                /// Adds all 11 stat icons, then reads back their IDs.
                /// </summary>
                internal static void Init()
                {
                    AddSpriteToCollection(NonePath1, ItemPack0.SpriteSet, NoneName1);
                    AddSpriteToCollection(CursePath1, ItemPack0.SpriteSet, CurseName1);
                    AddSpriteToCollection(ThrownGunDamagePath1, ItemPack0.SpriteSet, ThrownGunDamageName1);
                    AddSpriteToCollection(CoolnessPath1, ItemPack0.SpriteSet, CoolnessName1);
                    AddSpriteToCollection(ExShadowBulletPath1, ItemPack0.SpriteSet, ExShadowBulletName1);
                    AddSpriteToCollection(ReloadSpeedPath1, ItemPack0.SpriteSet, ReloadSpeedName1);
                    AddSpriteToCollection(RangePath1, ItemPack0.SpriteSet, RangeName1);
                    AddSpriteToCollection(BouncesPath1, ItemPack0.SpriteSet, BouncesName1);
                    AddSpriteToCollection(PiercesPath1, ItemPack0.SpriteSet, PiercesName1);
                    AddSpriteToCollection(FireRatePath1, ItemPack0.SpriteSet, FireRateName1);
                    AddSpriteToCollection(DamagePath1, ItemPack0.SpriteSet, DamageName1);
                    // Lookups stay below the adds, as in Actives.
                    NoneID1 = ItemPack0.SpriteSet.GetSpriteIdByName(NoneName1);
                    CurseID1 = ItemPack0.SpriteSet.GetSpriteIdByName(CurseName1);
                    ThrownGunDamageID1 = ItemPack0.SpriteSet.GetSpriteIdByName(ThrownGunDamageName1);
                    CoolnessID1 = ItemPack0.SpriteSet.GetSpriteIdByName(CoolnessName1);
                    ExShadowBulletID1 = ItemPack0.SpriteSet.GetSpriteIdByName(ExShadowBulletName1);
                    ReloadSpeedID1 = ItemPack0.SpriteSet.GetSpriteIdByName(ReloadSpeedName1);
                    RangeID1 = ItemPack0.SpriteSet.GetSpriteIdByName(RangeName1);
                    BouncesID1 = ItemPack0.SpriteSet.GetSpriteIdByName(BouncesName1);
                    PiercesID1 = ItemPack0.SpriteSet.GetSpriteIdByName(PiercesName1);
                    FireRateID1 = ItemPack0.SpriteSet.GetSpriteIdByName(FireRateName1);
                    DamageID1 = ItemPack0.SpriteSet.GetSpriteIdByName(DamageName1);
                }
            }

            /// <summary>
            /// Adds the icon and reads back its ID, then lets Stat_Buff do the same for the stat
            /// icons.
            /// </summary>
            internal static void Init()
            {
                AddSpriteToCollection(IconPath, ItemPack0.SpriteSet, IconName);
                IconID = ItemPack0.SpriteSet.GetSpriteIdByName(IconName);

                Stat_Buff.Init();
            }
        }

        /// <summary>
        /// Tarnisher_Bag registers its icon and eight worn frames, 9 sprites in all. Its art lives
        /// in the Tarnisher_Knapsack folder, after the item's shown name.
        /// </summary>
        public class Tarnisher_Bag
        {
            public const string FoyerPath1 = "Resources/Passives/Tarnisher_Knapsack/Icon/tarnisher_knapsack_charselect_001";
            public const string FoyerName1 = "rxmi0:tarnisher_bag_charselect_001";
            public static int FoyerID1;
            public const string IconPath = "Resources/Passives/Tarnisher_Knapsack/Icon/tarnisher_knapsack_icon";
            public const string IconName = "rxmi0:tarnisher_bag_icon";
            public static int IconID;
            /// <summary>
            /// The worn frames, one per facing, in the order the item passes them to SetSpriteIDs:
            /// up, down, left, right, up-left, up-right, down-left, down-right. These paths must
            /// match the spritePaths list in Items/Passives/Tarnisher_Bag.cs. The file names carry
            /// the artist's credit, which the names leave out.
            /// </summary>
            public const string EquipPath1 = "Resources/Passives/Tarnisher_Knapsack/Equip/tarnisherbag-by-fenritro_001";
            public const string EquipName1 = "rxmi0:tarnisher_bag_equip_001";
            public static int EquipID1;
            public const string EquipPath2 = "Resources/Passives/Tarnisher_Knapsack/Equip/tarnisherbag-by-fenritro_002";
            public const string EquipName2 = "rxmi0:tarnisher_bag_equip_002";
            public static int EquipID2;
            public const string EquipPath3 = "Resources/Passives/Tarnisher_Knapsack/Equip/tarnisherbag-by-fenritro_003";
            public const string EquipName3 = "rxmi0:tarnisher_bag_equip_003";
            public static int EquipID3;
            public const string EquipPath4 = "Resources/Passives/Tarnisher_Knapsack/Equip/tarnisherbag-by-fenritro_004";
            public const string EquipName4 = "rxmi0:tarnisher_bag_equip_004";
            public static int EquipID4;
            public const string EquipPath5 = "Resources/Passives/Tarnisher_Knapsack/Equip/tarnisherbag-by-fenritro_005";
            public const string EquipName5 = "rxmi0:tarnisher_bag_equip_005";
            public static int EquipID5;
            public const string EquipPath6 = "Resources/Passives/Tarnisher_Knapsack/Equip/tarnisherbag-by-fenritro_006";
            public const string EquipName6 = "rxmi0:tarnisher_bag_equip_006";
            public static int EquipID6;
            public const string EquipPath7 = "Resources/Passives/Tarnisher_Knapsack/Equip/tarnisherbag-by-fenritro_007";
            public const string EquipName7 = "rxmi0:tarnisher_bag_equip_007";
            public static int EquipID7;
            public const string EquipPath8 = "Resources/Passives/Tarnisher_Knapsack/Equip/tarnisherbag-by-fenritro_008";
            public const string EquipName8 = "rxmi0:tarnisher_bag_equip_008";
            public static int EquipID8;

            /// <summary>
            /// Adds the icon and the eight worn frames, then reads back all nine IDs.
            /// </summary>
            internal static void Init()
            {
                AddSpriteToCollection(IconPath, ItemPack0.SpriteSet, IconName);
                AddSpriteToCollection(EquipPath1, ItemPack0.SpriteSet, EquipName1);
                AddSpriteToCollection(EquipPath2, ItemPack0.SpriteSet, EquipName2);
                AddSpriteToCollection(EquipPath3, ItemPack0.SpriteSet, EquipName3);
                AddSpriteToCollection(EquipPath4, ItemPack0.SpriteSet, EquipName4);
                AddSpriteToCollection(EquipPath5, ItemPack0.SpriteSet, EquipName5);
                AddSpriteToCollection(EquipPath6, ItemPack0.SpriteSet, EquipName6);
                AddSpriteToCollection(EquipPath7, ItemPack0.SpriteSet, EquipName7);
                AddSpriteToCollection(EquipPath8, ItemPack0.SpriteSet, EquipName8);
                IconID = ItemPack0.SpriteSet.GetSpriteIdByName(IconName);
                EquipID1 = ItemPack0.SpriteSet.GetSpriteIdByName(EquipName1);
                EquipID2 = ItemPack0.SpriteSet.GetSpriteIdByName(EquipName2);
                EquipID3 = ItemPack0.SpriteSet.GetSpriteIdByName(EquipName3);
                EquipID4 = ItemPack0.SpriteSet.GetSpriteIdByName(EquipName4);
                EquipID5 = ItemPack0.SpriteSet.GetSpriteIdByName(EquipName5);
                EquipID6 = ItemPack0.SpriteSet.GetSpriteIdByName(EquipName6);
                EquipID7 = ItemPack0.SpriteSet.GetSpriteIdByName(EquipName7);
                EquipID8 = ItemPack0.SpriteSet.GetSpriteIdByName(EquipName8);
            }
        }

        /// <summary>
        /// Violent_Cloth, the Violence Bandana, registers only its icon. Its bullet is in
        /// Projectiles.Dark_Violet.
        /// </summary>
        public class Violent_Cloth
        {
            public const string FoyerPath1 = "Resources/Passives/Violent_Cloth/Icon/violent_cloth_charselect_001";
            public const string FoyerName1 = "rxmi0:violent_cloth_charselect_001";
            public static int FoyerID1;
            public const string IconPath = "Resources/Passives/Violent_Cloth/Icon/violent_cloth_icon";
            public const string IconName = "rxmi0:violent_cloth_icon";
            public static int IconID;

            internal static void Init()
            {
                AddSpriteToCollection(IconPath, ItemPack0.SpriteSet, IconName);
                IconID = ItemPack0.SpriteSet.GetSpriteIdByName(IconName);
            }
        }

        /// <summary>
        /// Violet_Guon_Stone registers its icon and one idle frame for the orbital, 2 sprites.
        /// </summary>
        public class Violet_Guon_Stone
        {
            public const string FoyerPath1 = "Resources/Passives/Violet_Guon_Stone/Icon/violet_guon_stone_charselect_001";
            public const string FoyerName1 = "rxmi0:violet_guon_stone_charselect_001";
            public static int FoyerID1;
            public const string IconPath = "Resources/Passives/Violet_Guon_Stone/Icon/violet_guon_stone_icon";
            public const string IconName = "rxmi0:violet_guon_stone_icon";
            public static int IconID;
            public const string IdlePath1 = "Resources/Passives/Violet_Guon_Stone/Anim/Idle/violet_guon_stone_idle_001";
            public const string IdleName1 = "rxmi0:violet_guon_stone_idle_001";
            public static int IdleID1;

            internal static void Init()
            {
                AddSpriteToCollection(IconPath, ItemPack0.SpriteSet, IconName);
                AddSpriteToCollection(IdlePath1, ItemPack0.SpriteSet, IdleName1);
                IconID = ItemPack0.SpriteSet.GetSpriteIdByName(IconName);
                IdleID1 = ItemPack0.SpriteSet.GetSpriteIdByName(IdleName1);
            }
        }

    }
}
