// The host's part, as the game does it: BepInEx loads the plug-in from its file, Unity starts it,
// then the game starts its GameManager. What the plug-in logs goes to the console.
using System;
using System.IO;
using BepInEx.Bootstrap;
using UnityEngine;

Chainloader.LoadPlugins(Path.Combine(AppContext.BaseDirectory, "ItemPack0.dll"));
Engine.Step();
new GameObject("GameManager").AddComponent<GameManager>();
Engine.Step();
