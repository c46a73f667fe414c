/*
 * Tests the Hourglass against the stubs. The static constructor writes a config file and runs
 * Awake once, so all tests share one registered Hourglass along with the static server flag. The
 * tests check that config values reach the description and cooldown, that server use charges the
 * user and later heals its team, and that client use or other equipment returns false and changes
 * nothing.
 */
using R2API;
using RoR2;
using System.IO;
using UnityEngine.Networking;
using Xunit;

public class HourglassTests {
  static EquipmentDef hourglass;

  static HourglassTests() {
    Directory.CreateDirectory("BepInEx/config");
    File.WriteAllText("BepInEx/config/TooManyItems.cfg", "[Equipment: Hourglass]\nCurrent Health Cost = 50\nHealing Delay = 2\nHealing Amount = 10\nCooldown = 30");
    new TooManyItems.TooManyItems().Awake();
    hourglass = ItemAPI.equipments[0].EquipmentDef;
  }

  [Fact]
  public void LoadingAppliesTheConfigFile() {
    Assert.Matches("Pay 50%.*>2<.*>10%", LanguageAPI.strings[hourglass.descriptionToken]);
    Assert.Equal(30f, hourglass.cooldown);
    Assert.NotNull(hourglass.pickupIconSprite);
  }

  [Fact]
  public void UseOnTheServerCostsHealthThenHealsTheTeamAfterTheDelay() {
    NetworkServer.active = true;
    CharacterBody user = new CharacterBody(TeamIndex.Player, 100f, 100f), ally = new CharacterBody(TeamIndex.Player, 50f, 100f), enemy = new CharacterBody(TeamIndex.Monster, 50f, 100f);
    Assert.True(new EquipmentSlot { characterBody = user }.PerformEquipmentAction(hourglass));
    // Each body is stepped separately. At 1.5 s the two-second delay is still running, so health
    // stays at 50. The next 0.5 s ends the buff.
    foreach (CharacterBody body in new[] { user, ally, enemy }) {
      body.UpdateBuffs(1.5f);
      Assert.Equal(50f, body.healthComponent.health);
      body.UpdateBuffs(0.5f);
    }
    // The user pays 50% of 100, leaving 50. The user and the ally then each gain 10% of their 100
    // full health, giving 60, while the enemy, on the other team, stays at 50.
    Assert.Equal(new[] { 60f, 60f, 50f }, new[] { user.healthComponent.health, ally.healthComponent.health, enemy.healthComponent.health });
  }

  [Fact]
  public void OnAClientOrForOtherEquipmentTheGameActs() {
    EquipmentSlot slot = new EquipmentSlot { characterBody = new CharacterBody(TeamIndex.Player, 100f, 100f) };
    NetworkServer.active = true;
    Assert.False(slot.PerformEquipmentAction(new EquipmentDef()));
    NetworkServer.active = false;
    Assert.False(slot.PerformEquipmentAction(hourglass));
    Assert.Equal(100f, slot.characterBody.healthComponent.health);
  }
}
