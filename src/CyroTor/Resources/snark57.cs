/*
 * Holds sprite path and name constants for the Snark57 gun's foyer, icon and idle sprites, grouped
 * under nested classes.
 */
using Gungeon;
using UnityEngine;

using Alexandria.ItemAPI;
using Alexandria.BreakableAPI;

namespace CyroTor.Resources
{
    public class Guns
    {
		public class Snark57
		{
			public const string FoyerPath1 = "Resources/Guns/Snark57/Icon/snarkgun_charselect_001";
			public const string FoyerName1 = "rxmi0:snarkgun_charselect_001";
			public static int FoyerID1;

			public const string IconName1 = "rxmi0:snarkgun_icon_001";
			public const string IdleName1 = "rxmi0:snarkgun_idle_001";


		}

	}
}
