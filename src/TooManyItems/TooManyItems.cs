/*
 * Plugin entry point: Awake loads the bundle named assets beside the assembly, then sets instance
 * before Hourglass.Init so ConfigurableValue can bind through it.
 */
using BepInEx;
using System.IO;
using UnityEngine;

namespace TooManyItems {
  [BepInPlugin("TooManyItems", "TooManyItems", "1.0.0")]
  public class TooManyItems : BaseUnityPlugin {
    public static AssetBundle MainAssets;
    public static TooManyItems instance;

    public void Awake() {
      MainAssets = AssetBundle.LoadFromFile(Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), "assets"));
      instance = this;
      Hourglass.Init();
    }
  }
}
