/*
 * Runs the plugin outside the game, prints the Hourglass text, then uses the Hourglass on the
 * server at second 0 and steps both bodies' buffs one second at a time, printing health each
 * second.
 */
using R2API;
using RoR2;
using System;
using UnityEngine.Networking;

new TooManyItems.TooManyItems().Awake();
EquipmentDef hourglass = ItemAPI.equipments[0].EquipmentDef;
Console.WriteLine($"{LanguageAPI.strings[hourglass.nameToken]}: {LanguageAPI.strings[hourglass.descriptionToken]}");
NetworkServer.active = true;
CharacterBody player = new CharacterBody(TeamIndex.Player, 100f, 100f), ally = new CharacterBody(TeamIndex.Player, 50f, 200f);
for (int second = 0; second <= 10; second++) {
  Console.WriteLine($"{second} s: player {player.healthComponent.health}, ally {ally.healthComponent.health}");
  if (second == 0) {
    new EquipmentSlot { characterBody = player }.PerformEquipmentAction(hourglass);
    Console.WriteLine("The player uses the Hourglass.");
  }
  // Each call counts timed buffs down by one second and raises the final-stack-lost hook for any
  // that expire.
  player.UpdateBuffs(1f);
  ally.UpdateBuffs(1f);
}
