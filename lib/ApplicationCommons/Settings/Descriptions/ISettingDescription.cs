using System.Configuration;

namespace com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Descriptions
{
    /// <summary>
    /// A setting stored under Key in appSettings.
    /// </summary>
    public interface ISettingDescription
    {
        string Key { get; }
    }

    /// <summary>
    /// What AbstractApplicationSettings needs of a description, whatever its value type.
    /// </summary>
    internal interface ISettingAccessor : ISettingDescription
    {
        object Read(KeyValueConfigurationCollection settings);

        void Write(KeyValueConfigurationCollection settings, object value);
    }
}
