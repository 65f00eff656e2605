/*
 * Checks the mod's start-up. A normal load writes the load line and registers every item under the
 * "torlavik:" prefix. A start whose save file holds invalid JSON logs the parse error with its
 * stack and writes no load line. The corrupt-save case runs inside a fresh start from
 * World.NextStart, and the save file is put back afterwards.
 */
using System.IO;
using System.Linq;
using CyroTor;
using UnityEngine;
using Xunit;

namespace ItemPack0.Tests
{
    public class LoadTests
    {
        [Fact]
        public void LoadingLogsTheLoadLineAndRegistersEveryItem()
        {
            Assert.Contains("<color=#CCCCCC>You have added </color><color=#CC0000>SelleVik' Item Pack 0</color><color=#CCCCCC> (1.1.0) to the Gungeon.</color>", World.LoadLog);
            string[] ids = { "charm_vial", "travel_chest", "jammed_bracelet", "nexeye", "piko_pip", "snark_57", "heart_chest", "realm_shard", "tarnisher_bag", "violent_cloth", "violet_guon_stone" };
            foreach (string id in ids)
            {
                PickupObject item = Gungeon.Game.Items["torlavik:" + id];
                Assert.NotNull(item);
                // Getting the same instance by id shows that the database holds the registered
                // item itself.
                Assert.Same(item, PickupObjectDatabase.GetById(item.PickupObjectId));
            }
        }

        [Fact]
        public void AFailingSetupStepLogsItsErrorAndNoLoadLine()
        {
            Assert.True(World.NextStart(LoadWithCorruptSave));
        }

        private static bool LoadWithCorruptSave()
        {
            string save = Path.Combine(Application.persistentDataPath, "zaltavik.flags.json");
            Directory.CreateDirectory(Application.persistentDataPath);
            // Keeps the previous contents, or null if there was no file, so the finally block can
            // restore or delete the file.
            string kept = File.Exists(save) ? File.ReadAllText(save) : null;
            File.WriteAllText(save, "not json");
            try
            {
                // The log is read during the start that loads the corrupt file. It must name the
                // JSON error and both setup frames on the stack.
                string log = World.LoadLog;
                Assert.DoesNotContain("You have added", log);
                Assert.Contains("'not json' is an invalid JSON literal", log);
                Assert.Contains("at November__23.SaveAPI.SaveAPIManager.Setup", log);
                Assert.Contains("at CyroTor.ItemPack0.GMStart", log);
                return true;
            }
            finally
            {
                // Restoring the file keeps later starts from reading the corrupt save.
                if (kept == null)
                    File.Delete(save);
                else
                    File.WriteAllText(save, kept);
            }
        }
    }
}
