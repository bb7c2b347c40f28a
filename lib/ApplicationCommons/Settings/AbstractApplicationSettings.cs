using System.Collections.Generic;
using System.Configuration;
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Descriptions;

namespace com.aldalin.neofiscaldriver.ApplicationCommons.Settings
{
    /// <summary>
    /// Settings kept in the appSettings of a configuration file. Each key is declared once with
    /// ADD; GetValue reads the value in force (see AbstractSettingDescription), SetValue changes
    /// the configuration in memory and Flush writes it to the file.
    /// </summary>
    public abstract class AbstractApplicationSettings
    {
        private readonly Configuration configuration;
        private readonly Dictionary<string, ISettingAccessor> descriptions = new Dictionary<string, ISettingAccessor>();

        protected AbstractApplicationSettings(Configuration configuration)
        {
            this.configuration = configuration;
        }

        protected void ADD(ISettingDescription[] descriptions)
        {
            foreach (var description in descriptions)
            {
                this.descriptions[description.Key] = (ISettingAccessor) description;
            }
        }

        /// <summary>
        /// The value in force, boxed; null for a missing entry without a default.
        /// </summary>
        protected object GetValue(string key)
        {
            return descriptions[key].Read(configuration.AppSettings.Settings);
        }

        /// <summary>
        /// Stores the value's text form; null removes the entry, so its default applies again.
        /// </summary>
        protected void SetValue(string key, object value)
        {
            descriptions[key].Write(configuration.AppSettings.Settings, value);
        }

        /// <summary>
        /// Saves the changed entries to the configuration file.
        /// </summary>
        public void Flush()
        {
            configuration.Save(ConfigurationSaveMode.Modified);
        }

        protected AbstractSettingDescription<string> STRING_SETTING_DESCRIPTION(string key)
        {
            return new StringSettingDescription(key);
        }

        protected AbstractSettingDescription<bool> BOOLEAN_SETTING_DESCRIPTION(string key)
        {
            return new BooleanSettingDescription(key);
        }

        protected AbstractSettingDescription<int> INTEGER_SETTING_DESCRIPTION(string key)
        {
            return new IntegerSettingDescription(key);
        }

        protected AbstractSettingDescription<float> FLOAT_SETTING_DESCRIPTION(string key)
        {
            return new FloatSettingDescription(key);
        }

        protected AbstractSettingDescription<int[]> INTEGERS_SETTING_DESCRIPTION(string key)
        {
            return new IntegersSettingDescription(key);
        }
    }
}
