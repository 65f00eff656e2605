using UnityEngine;

namespace November__23.Inheritable
{
    /// <summary>
    /// Active item with an orbital: a copy of OrbitalPrefab circles the holder while the item is
    /// held. With BreaksUponOwnerDamage the holder's first hit breaks the item, and the orbital
    /// goes with it.
    /// </summary>
    public class ActivePlayerOrbital : PlayerItem
    {
        public PlayerOrbital OrbitalPrefab;
        public bool BreaksUponOwnerDamage;
        protected GameObject m_orbitalInstance;

        public override void Pickup(PlayerController player)
        {
            base.Pickup(player);
            if (this.BreaksUponOwnerDamage)
                player.OnReceivedDamage += this.OwnerDamaged;

            this.m_orbitalInstance = UnityEngine.Object.Instantiate<GameObject>(this.OrbitalPrefab.gameObject, player.CenterPosition, Quaternion.identity);
            this.m_orbitalInstance.SetActive(true);
            this.m_orbitalInstance.GetComponent<PlayerOrbital>().Initialize(player);
        }

        public override void OnPreDrop(PlayerController user)
        {
            this.DestroyOrbital(user);
            base.OnPreDrop(user);
        }

        public override void OnDestroy()
        {
            // An item used up or broken while held is never dropped: run its drop hooks here, so
            // that its orbital and the handlers a subclass set on the holder go with it.
            if (this.LastOwner != null)
                this.OnPreDrop(this.LastOwner);
            base.OnDestroy();
        }

        private void DestroyOrbital(PlayerController owner)
        {
            owner.OnReceivedDamage -= this.OwnerDamaged;
            if (this.m_orbitalInstance != null)
                UnityEngine.Object.Destroy(this.m_orbitalInstance);
        }

        private void OwnerDamaged(PlayerController owner)
        {
            owner.RemoveActiveItem(this);
        }
    }
}
