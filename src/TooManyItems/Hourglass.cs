/*
 * Implements a lunar equipment that, when used on the server, makes the user pay a share of
 * current health and gives every body on the user's team a timed buff; when that buff runs out,
 * the body is healed by a share of its max health. Init builds the equipment and buff definitions,
 * registers their text, adds both to the game's content and then installs two hooks. One hook
 * swaps in OnUse for this equipment, and the other heals when the buff ends. The health cost and
 * heal amount are read from config each time they apply, while the description text is built once,
 * during Init.
 */
using RoR2;
using R2API;
using UnityEngine.Networking;
using BepInEx.Configuration;
using UnityEngine;
using System.Collections.Generic;

namespace TooManyItems {
  class Hourglass {
    /// <summary>
    /// Created when the class is first used; it tints the self-damage numbers that OnUse produces.
    /// </summary>
    public static DamageColorIndex damageColor = DamageColorAPI.RegisterDamageColor(new Color(0.93f, 0.95f, 0.89f, 1f));

    public static EquipmentDef equipmentDef;
    public static BuffDef hourglassTimer;

    // config options
    public static ConfigurableValue<float> currentHealthCost = new ConfigurableValue<float>(
      "Equipment: Hourglass",
      "Current Health Cost",
      60f,
      "Percentage of current health that this item costs to use.",
      new List<string> {
        "ITEM_HOURGLASS_DESC"
      }
    );
    public static ConfigurableValue<float> healingDelay = new ConfigurableValue<float>(
      "Equipment: Hourglass",
      "Healing Delay",
      3f,
      "Amount of delay in seconds before healing is applied.",
      new List<string> {
        "ITEM_HOURGLASS_DESC"
      }
    );
    public static ConfigurableValue<float> healingAmount = new ConfigurableValue<float>(
      "Equipment: Hourglass",
      "Healing Amount",
      120f,
      "Percent of their max health all allies receive as healing.",
      new List<string> {
        "ITEM_HOURGLASS_DESC"
      }
    );
    public static ConfigurableValue<int> equipCooldown = new ConfigurableValue<int>(
      "Equipment: Hourglass",
      "Cooldown",
      65,
      "Equipment cooldown.",
      new List<string> {
        "ITEM_HOURGLASS_DESC"
      }
    );

    /// <summary>
    /// Both definitions must exist before they are passed to ItemAPI.Add and
    /// ContentAddition.AddBuffDef, so the Generate calls come first.
    /// </summary>
    internal static void Init() {
      GenerateEquipment();
      GenerateBuff();
      AddTokens();
      ItemDisplayRuleDict displayRules = new ItemDisplayRuleDict(null);
      CustomEquipment customEquipment = new CustomEquipment(equipmentDef, displayRules);
      ItemAPI.Add(customEquipment);
      ContentAddition.AddBuffDef(hourglassTimer);
      Hooks();
    }

    private static void GenerateEquipment() {
      equipmentDef = ScriptableObject.CreateInstance<EquipmentDef>();
      equipmentDef.name = "HOURGLASS";
      equipmentDef.nameToken = "HOURGLASS_NAME";
      equipmentDef.pickupToken = "HOURGLASS_PICKUP";
      equipmentDef.descriptionToken = "HOURGLASS_DESCRIPTION";
      equipmentDef.loreToken = "HOURGLASS_LORE";
      equipmentDef.pickupIconSprite = TooManyItems.MainAssets.LoadAsset<Sprite>("Hourglass.png");
      equipmentDef.pickupModelPrefab = TooManyItems.MainAssets.LoadAsset<GameObject>("Hourglass.prefab");
      equipmentDef.isLunar = true;
      equipmentDef.colorIndex = ColorCatalog.ColorIndex.LunarItem;
      equipmentDef.appearsInMultiPlayer = true;
      equipmentDef.appearsInSinglePlayer = true;
      equipmentDef.canBeRandomlyTriggered = true;
      equipmentDef.enigmaCompatible = true;
      equipmentDef.canDrop = true;
      equipmentDef.cooldown = equipCooldown;
    }

    private static void GenerateBuff() {
      hourglassTimer = ScriptableObject.CreateInstance<BuffDef>();
      hourglassTimer.name = "Heal Timer";
      hourglassTimer.iconSprite = TooManyItems.MainAssets.LoadAsset<Sprite>("HealTimer.png");
      // With stacking off, a body holds at most one stack, so it gets a single heal when the buff
      // ends.
      hourglassTimer.canStack = false;
      hourglassTimer.isHidden = false;
      hourglassTimer.isDebuff = false;
      hourglassTimer.isCooldown = true;
    }

    public static void Hooks() {
      // Only the server applies the effect. Clients, and any other equipment, fall through to the
      // game's own action.
      On.RoR2.EquipmentSlot.PerformEquipmentAction += (orig, self, equipDef) => {
        //server session
        if (NetworkServer.active) {
          if (equipDef == equipmentDef) {
            return OnUse(self);
          }

          return orig(self, equipDef);
        }

        return orig(self, equipDef);
      };
      On.RoR2.CharacterBody.OnBuffFinalStackLost += (orig, self, buffDef) => {
        // The original handler runs first, and the heal follows only for this buff. For example,
        // with healingAmount at 120, HealFraction(1.2) heals 120% of max health.
        orig(self, buffDef);
        if (buffDef == hourglassTimer) {
          self.healthComponent.HealFraction(healingAmount.Value / 100f, default(ProcChainMask));
        }
      };
    }

    private static bool OnUse(EquipmentSlot slot) {
      CharacterBody body = slot.characterBody;
      // The cost scales with current health, not max health. For example, at 500 health with a
      // cost of 60, the user takes 300 damage, and BypassArmor keeps armor from reducing it.
      body.healthComponent.TakeDamage(new DamageInfo {
        damage = body.healthComponent.health * currentHealthCost.Value / 100f,
        damageColorIndex = damageColor,
        damageType = DamageType.BypassArmor
      });
      // Every live body is checked, so the user, who is on its own team, also gets the buff and
      // later the heal.
      foreach (CharacterBody member in CharacterBody.readOnlyInstancesList) {
        if (member.teamComponent.teamIndex == body.teamComponent.teamIndex) {
          member.AddTimedBuff(hourglassTimer, healingDelay.Value);
        }
      }
      // Returning true tells the game the activation succeeded, so the cooldown applies.
      return true;
    }

    private static void AddTokens() {
      LanguageAPI.Add("HOURGLASS", "Hourglass");
      LanguageAPI.Add("HOURGLASS_NAME", "Hourglass");
      LanguageAPI.Add("HOURGLASS_PICKUP", $"<style=cDeath>Activate this item at the cost of your current health.</style> After a delay, massively heal yourself and all allies.");
      // The numbers are baked into the text at Init, so this description shows the config values
      // from that moment.
      string description = $"<style=cDeath>Pay {currentHealthCost.Value}% of your current health to activate this item.</style> " +
        $"After a <style=cIsUtility>{healingDelay.Value}</style> second delay, " +
        $"heal yourself and all allies for <style=cIsHealth>{healingAmount.Value}%</style> of their max health.";
      LanguageAPI.Add("HOURGLASS_DESCRIPTION", description);
      string lore = "";
      LanguageAPI.Add("HOURGLASS_LORE", lore);
    }
  }
}
