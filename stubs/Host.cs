// A plain stand-in for the host: Unity, BepInEx, R2API, RoR2 and its hooks.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using RoR2;
using UnityEngine;
using Slot = RoR2.EquipmentSlot;
using Body = RoR2.CharacterBody;

namespace UnityEngine {
  public class Object {
    public string name;
  }
  public class MonoBehaviour : Object { }
  public class Sprite : Object { }
  public class GameObject : Object { }
  public class ScriptableObject : Object {
    public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
  }
  public struct Color {
    public Color(float r, float g, float b, float a) { }
  }
  public class AssetBundle {
    string path;
    public static AssetBundle LoadFromFile(string path) => new AssetBundle { path = path };
    /// <summary>
    /// This stub only looks for a file with the asset's name inside a folder at the bundle path and
    /// returns an empty object, whereas Unity loads the named asset from the bundle file itself.
    /// </summary>
    public T LoadAsset<T>(string name) where T : Object, new() => File.Exists(Path.Combine(path, name)) ? new T() : null;
  }
}

namespace UnityEngine.Networking {
  public static class NetworkServer {
    public static bool active;
  }
}

namespace BepInEx {
  public class BepInPlugin : Attribute {
    public string GUID;
    public BepInPlugin(string guid, string name, string version) => GUID = guid;
  }
  public abstract class BaseUnityPlugin : MonoBehaviour {
    public Configuration.ConfigFile Config;
    protected BaseUnityPlugin() => Config = new Configuration.ConfigFile("BepInEx/config/" + ((BepInPlugin)Attribute.GetCustomAttribute(GetType(), typeof(BepInPlugin))).GUID + ".cfg");
  }
}

namespace BepInEx.Configuration {
  public class ConfigEntry<T> {
    public T Value;
  }
  public class ConfigFile {
    string text;
    public ConfigFile(string path) => text = File.Exists(path) ? File.ReadAllText(path) : "";
    /// <summary>
    /// This stub only reads a matching key line from a file that already exists and never writes
    /// the file, unlike BepInEx, which saves the defaults to the config file.
    /// </summary>
    public ConfigEntry<T> Bind<T>(string section, string key, T defaultValue, string description) {
      Match match = Regex.Match(text, "^\\[" + Regex.Escape(section) + "][^\\[]*?^" + Regex.Escape(key) + " *=(.*)", RegexOptions.Multiline);
      return new ConfigEntry<T> { Value = match.Success ? (T)Convert.ChangeType(match.Groups[1].Value.Trim(), typeof(T), CultureInfo.InvariantCulture) : defaultValue };
    }
  }
}

namespace R2API {
  public static class DamageColorAPI {
    /// <summary>
    /// This stub always returns the default index, while R2API returns a newly registered index.
    /// </summary>
    public static DamageColorIndex RegisterDamageColor(Color color) => default;
  }
  public class ItemDisplayRuleDict {
    public ItemDisplayRuleDict(object defaultRules) { }
  }
  public class CustomEquipment {
    public EquipmentDef EquipmentDef;
    public CustomEquipment(EquipmentDef equipmentDef, ItemDisplayRuleDict rules) => EquipmentDef = equipmentDef;
  }
  public static class ItemAPI {
    public static List<CustomEquipment> equipments = new List<CustomEquipment>();
    public static void Add(CustomEquipment customEquipment) => equipments.Add(customEquipment);
  }
  public static class ContentAddition {
    public static void AddBuffDef(BuffDef buffDef) { }
  }
  public static class LanguageAPI {
    public static Dictionary<string, string> strings = new Dictionary<string, string>();
    public static void Add(string token, string text) => strings[token] = text;
  }
}

namespace RoR2 {
  public enum DamageColorIndex { }
  public enum DamageType { BypassArmor }
  public enum TeamIndex { Player, Monster }
  public struct ProcChainMask { }
  public static class ColorCatalog {
    public enum ColorIndex { LunarItem }
  }
  public class EquipmentDef : ScriptableObject {
    public string nameToken, pickupToken, descriptionToken, loreToken;
    public Sprite pickupIconSprite;
    public GameObject pickupModelPrefab;
    public bool isLunar, appearsInMultiPlayer, appearsInSinglePlayer, canBeRandomlyTriggered, enigmaCompatible, canDrop;
    public ColorCatalog.ColorIndex colorIndex;
    public float cooldown;
  }
  public class BuffDef : ScriptableObject {
    public Sprite iconSprite;
    public bool canStack, isHidden, isDebuff, isCooldown;
  }
  public class DamageInfo {
    public float damage;
    public DamageColorIndex damageColorIndex;
    public DamageType damageType;
  }
  public class HealthComponent {
    public float health, fullHealth;
    /// <summary>
    /// This stub subtracts the raw damage with no armor, barrier or death handling, unlike RoR2.
    /// </summary>
    public void TakeDamage(DamageInfo damageInfo) => health -= damageInfo.damage;
    public void HealFraction(float fraction, ProcChainMask procChainMask) => health = Math.Min(fullHealth, health + fraction * fullHealth);
  }
  public class TeamComponent {
    public TeamIndex teamIndex;
  }
  public class CharacterBody {
    public static List<CharacterBody> readOnlyInstancesList = new List<CharacterBody>();
    public HealthComponent healthComponent;
    public TeamComponent teamComponent;
    Dictionary<BuffDef, float> timedBuffs = new Dictionary<BuffDef, float>();
    public CharacterBody(TeamIndex teamIndex, float health, float fullHealth) {
      readOnlyInstancesList.Add(this);
      teamComponent = new TeamComponent { teamIndex = teamIndex };
      healthComponent = new HealthComponent { health = health, fullHealth = fullHealth };
    }
    /// <summary>
    /// This stub overwrites the duration of a buff that is already present, rather than adding a
    /// stack as RoR2 does.
    /// </summary>
    public void AddTimedBuff(BuffDef buffDef, float duration) => timedBuffs[buffDef] = duration;
    public void UpdateBuffs(float deltaTime) {
      foreach (BuffDef buffDef in new List<BuffDef>(timedBuffs.Keys)) {
        if ((timedBuffs[buffDef] -= deltaTime) <= 0f) {
          timedBuffs.Remove(buffDef);
          On.RoR2.CharacterBody.OnBuffFinalStackLost?.Invoke((self, buff) => { }, this, buffDef);
        }
      }
    }
  }
  public class EquipmentSlot {
    public CharacterBody characterBody;
    public bool PerformEquipmentAction(EquipmentDef equipmentDef) => On.RoR2.EquipmentSlot.PerformEquipmentAction?.Invoke((self, equipment) => false, this, equipmentDef) ?? false;
  }
}

namespace On.RoR2 {
  public static class EquipmentSlot {
    public static Func<Func<Slot, EquipmentDef, bool>, Slot, EquipmentDef, bool> PerformEquipmentAction;
  }
  public static class CharacterBody {
    public static Action<Action<Body, BuffDef>, Body, BuffDef> OnBuffFinalStackLost;
  }
}
