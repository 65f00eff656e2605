using UnityEngine;
using Alexandria.ItemAPI;

namespace CyroTor.Resources
{
    /// <summary>
    /// Bullet templates shared by the items. Like the sprite classes, each template is built once
    /// by Init and read through a static field afterwards.
    /// </summary>
    public class Projectiles
    {
        /// <summary>
        /// Builds every template. Must run before any item fires one, since the fields stay null
        /// until then.
        /// </summary>
        internal static void Init()
        {
            Dark_Violet.Init();
        }

        /// <summary>
        /// The bullets the Violence Bandana (Violent_Cloth) fires on a dodge roll.
        /// </summary>
        public class Dark_Violet
        {
            /// <summary>
            /// A plain copy of the first bullet of gun 56, with no art or damage changes. Items
            /// spawn clones of its gameObject and never fire it directly.
            /// </summary>
            public static Projectile SmallBulletBullet;

            /// <summary>
            /// Copies the base bullet, the same way Snark57 builds its own. The copy is kept
            /// inactive as a fake prefab, so it stays a template and survives scene loads.
            /// </summary>
            internal static void Init()
            {
                SmallBulletBullet = UnityEngine.Object.Instantiate<Projectile>((PickupObjectDatabase.GetById(56) as Gun).DefaultModule.projectiles[0]);
                SmallBulletBullet.gameObject.SetActive(false);
                FakePrefab.MarkAsFakePrefab(SmallBulletBullet.gameObject);
                UnityEngine.Object.DontDestroyOnLoad(SmallBulletBullet.gameObject);
            }
        }

    }
}
