using static Alexandria.ItemAPI.SpriteBuilder;

namespace CyroTor.Resources
{
    /// <summary>
    /// Registers the foyer (character select) icon of every item. The paths, names and ID fields
    /// stay in each item's own resource class; this class only adds them and reads the IDs back.
    /// </summary>
    public class FoyerIcons
    {
        /// <summary>
        /// Adds all 11 foyer icons into ItemPack0.SpriteSet, then sets each FoyerID1. The set must
        /// already exist when this runs. The icons share the set with the item sprites, so their
        /// names must be unique there too.
        /// </summary>
        internal static void Init()
        {
            // Actives
            AddSpriteToCollection(Actives.Charm_Vial.FoyerPath1, ItemPack0.SpriteSet, Actives.Charm_Vial.FoyerName1);
            AddSpriteToCollection(Actives.Travel_Chest.FoyerPath1, ItemPack0.SpriteSet, Actives.Travel_Chest.FoyerName1);
            AddSpriteToCollection(Actives.Jammed_Bracelet.FoyerPath1, ItemPack0.SpriteSet, Actives.Jammed_Bracelet.FoyerName1);
            AddSpriteToCollection(Actives.Nexeye.FoyerPath1, ItemPack0.SpriteSet, Actives.Nexeye.FoyerName1);
            AddSpriteToCollection(Actives.Piko_Pip.FoyerPath1, ItemPack0.SpriteSet, Actives.Piko_Pip.FoyerName1);
            // Passives
            AddSpriteToCollection(Passives.Heart_Chest.FoyerPath1, ItemPack0.SpriteSet, Passives.Heart_Chest.FoyerName1);
            AddSpriteToCollection(Passives.Realm_Shard.FoyerPath1, ItemPack0.SpriteSet, Passives.Realm_Shard.FoyerName1);
            AddSpriteToCollection(Passives.Tarnisher_Bag.FoyerPath1, ItemPack0.SpriteSet, Passives.Tarnisher_Bag.FoyerName1);
            AddSpriteToCollection(Passives.Violent_Cloth.FoyerPath1, ItemPack0.SpriteSet, Passives.Violent_Cloth.FoyerName1);
            AddSpriteToCollection(Passives.Violet_Guon_Stone.FoyerPath1, ItemPack0.SpriteSet, Passives.Violet_Guon_Stone.FoyerName1);
            // Guns
            AddSpriteToCollection(Guns.Snark57.FoyerPath1, ItemPack0.SpriteSet, Guns.Snark57.FoyerName1);

            // The lookups stay below every add, as in Actives: each finds its icon only by the
            // name added above.
            Actives.Charm_Vial.FoyerID1 = ItemPack0.SpriteSet.GetSpriteIdByName(Actives.Charm_Vial.FoyerName1);
            Actives.Travel_Chest.FoyerID1 = ItemPack0.SpriteSet.GetSpriteIdByName(Actives.Travel_Chest.FoyerName1);
            Actives.Jammed_Bracelet.FoyerID1 = ItemPack0.SpriteSet.GetSpriteIdByName(Actives.Jammed_Bracelet.FoyerName1);
            Actives.Nexeye.FoyerID1 = ItemPack0.SpriteSet.GetSpriteIdByName(Actives.Nexeye.FoyerName1);
            Actives.Piko_Pip.FoyerID1 = ItemPack0.SpriteSet.GetSpriteIdByName(Actives.Piko_Pip.FoyerName1);
            Passives.Heart_Chest.FoyerID1 = ItemPack0.SpriteSet.GetSpriteIdByName(Passives.Heart_Chest.FoyerName1);
            Passives.Realm_Shard.FoyerID1 = ItemPack0.SpriteSet.GetSpriteIdByName(Passives.Realm_Shard.FoyerName1);
            Passives.Tarnisher_Bag.FoyerID1 = ItemPack0.SpriteSet.GetSpriteIdByName(Passives.Tarnisher_Bag.FoyerName1);
            Passives.Violent_Cloth.FoyerID1 = ItemPack0.SpriteSet.GetSpriteIdByName(Passives.Violent_Cloth.FoyerName1);
            Passives.Violet_Guon_Stone.FoyerID1 = ItemPack0.SpriteSet.GetSpriteIdByName(Passives.Violet_Guon_Stone.FoyerName1);
            Guns.Snark57.FoyerID1 = ItemPack0.SpriteSet.GetSpriteIdByName(Guns.Snark57.FoyerName1);
        }
    }
}
