using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using BepInEx.Bootstrap;
using Dungeonator;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ItemPack0.Tests
{
    /// <summary>
    /// The game as the host runs it: the plug-in loaded once by the chain loader, started by
    /// Unity, set up when the GameManager starts. Saves go to a folder of this test run.
    /// </summary>
    public static class World
    {
        private static readonly Lazy<string> s_loadLog = new Lazy<string>(() => Capture(() =>
        {
            Chainloader.LoadPlugins(Path.Combine(AppContext.BaseDirectory, "ItemPack0.dll"));
            Engine.Step();
            new GameObject("GameManager").AddComponent<GameManager>();
            Engine.Step();
        }));

        [ModuleInitializer]
        internal static void UseOwnSaveFolder()
        {
            if (Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") != null)
                return;
            string folder = Path.Combine(Path.GetTempPath(), "itempack0-tests-" + Guid.NewGuid());
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", folder);
            AppDomain.CurrentDomain.ProcessExit += (sender, e) =>
            {
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            };
        }

        /// <summary>
        /// What the console showed while the game started with the plug-in.
        /// </summary>
        public static string LoadLog => s_loadLog.Value;

        public static string Capture(Action action)
        {
            TextWriter console = Console.Out;
            var log = new StringWriter();
            Console.SetOut(log);
            try
            {
                action();
            }
            finally
            {
                Console.SetOut(console);
            }
            return log.ToString();
        }

        public static PlayerController NewPlayer()
        {
            Assert.NotNull(LoadLog);
            GameManager.Instance.IsFoyer = false;
            return new GameObject("player").AddComponent<PlayerController>();
        }

        /// <summary>
        /// A room with the given enemies that the player has just entered.
        /// </summary>
        public static RoomHandler EnterRoom(PlayerController player, params AIActor[] enemies)
        {
            var room = new RoomHandler();
            foreach (AIActor enemy in enemies)
                room.RegisterEnemy(enemy);
            room.OnEntered(player);
            return room;
        }

        public static AIActor NewEnemy(bool boss = false, bool subboss = false)
        {
            AIActor enemy = new GameObject("enemy").AddComponent<AIActor>();
            enemy.healthHaver.IsBoss = boss;
            enemy.healthHaver.IsSubboss = subboss;
            return enemy;
        }

        public static T Give<T>(PickupObject prefab, PlayerController player) where T : PickupObject
        {
            return (T)LootEngine.GivePrefabToPlayer(prefab.gameObject, player);
        }

        /// <summary>
        /// Runs a static method of these tests in a new copy of the game, the plug-in and the
        /// tests, as at the game's next start: only what was saved to disk carries over.
        /// </summary>
        public static T NextStart<T>(Func<T> body)
        {
            Assembly tests = new NextStartContext().LoadFromAssemblyPath(typeof(World).Assembly.Location);
            MethodInfo method = tests.GetType(body.Method.DeclaringType.FullName)
                .GetMethod(body.Method.Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            try
            {
                return (T)method.Invoke(null, null);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// Loads its own copies of the game, the plug-in and the tests; the rest is shared.
        /// </summary>
        private class NextStartContext : AssemblyLoadContext
        {
            public NextStartContext() : base("next start", true)
            {
            }

            protected override Assembly Load(AssemblyName name) => name.Name is "Stubs" or "ItemPack0" or "ItemPack0.Tests"
                ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
        }
    }
}
