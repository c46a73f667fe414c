/*
 * Wraps one BepInEx config entry so a setting reads as its T value, directly or by implicit
 * conversion.
 */
using BepInEx.Configuration;
using System.Collections.Generic;

namespace TooManyItems {
  public class ConfigurableValue<T> {
    private ConfigEntry<T> entry;

    /// <summary>
    /// TooManyItems.instance must already be set, since binding goes through its Config.
    /// </summary>
    public ConfigurableValue(string section, string key, T defaultValue, string description, List<string> stringsToAffect) {
      entry = TooManyItems.instance.Config.Bind(section, key, defaultValue, description);
    }

    public T Value => entry.Value;

    public static implicit operator T(ConfigurableValue<T> configurableValue) => configurableValue.Value;
  }
}
