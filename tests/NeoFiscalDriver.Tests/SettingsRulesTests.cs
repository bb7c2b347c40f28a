using System;
using System.Configuration;
using System.IO;
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings;
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Descriptions;
using com.aldalin.neofiscaldriver.ApplicationCommons.Settings.Validators;
using Xunit;

namespace NeoFiscalDriver.Tests
{
    /// <summary>
    /// The reading and writing rules of the settings base, over a configuration file of the test's own.
    /// </summary>
    public class SettingsRulesTests : IDisposable
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), "nfd-settings-" + Guid.NewGuid().ToString("N") + ".config");

        public void Dispose()
        {
            File.Delete(path);
        }

        private TestSettings Open(string appSettings)
        {
            File.WriteAllText(path, "<?xml version=\"1.0\" encoding=\"utf-8\"?><configuration><appSettings>" + appSettings + "</appSettings></configuration>");
            var map = new ExeConfigurationFileMap { ExeConfigFilename = path };
            return new TestSettings(ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None));
        }

        [Fact]
        public void FileValueDeclaredDefaultAndNoDefault()
        {
            var settings = Open("<add key=\"Timeout\" value=\"250\" />");
            Assert.Equal(250, settings.Get("Timeout"));
            Assert.Equal("[UNDEFINED]", settings.Get("Port"));
            Assert.Null(settings.Get("Url"));
        }

        [Fact]
        public void InvalidValueFailsWithItsKey()
        {
            var returnsFalse = Assert.ThrowsAny<Exception>(() => Open("<add key=\"Port\" value=\"LPT1\" />").Get("Port"));
            Assert.Contains("Port", returnsFalse.Message);
            var throwsOwn = Assert.ThrowsAny<Exception>(() => Open("<add key=\"Timeout\" value=\"-5\" />").Get("Timeout"));
            Assert.Contains("Timeout", throwsOwn.Message);
            Assert.Contains("не может быть отрицательным", throwsOwn.ToString());
        }

        [Fact]
        public void SynonymTakesOverWhenMainReadingFails()
        {
            Assert.Equal(new[] { 3, 2 }, Open("<add key=\"Numbers\" value=\"3;2\" />").Get("Numbers"));
            // The legacy plain list of three numbers under the same key becomes its third number.
            Assert.Equal(new[] { 4 }, Open("<add key=\"Numbers\" value=\"2;3;4\" />").Get("Numbers"));
            Assert.Equal(new[] { 2, 3 }, Open("").Get("Numbers"));
        }

        [Fact]
        public void UnreadableListWithThrowingFallbackFails()
        {
            var exception = Assert.Throws<ArgumentException>(() => Open("<add key=\"Numbers\" value=\"2;x\" />").Get("Numbers"));
            Assert.Contains("[Numbers]", exception.Message);
        }

        [Fact]
        public void WrittenValueIsSavedAndReadBackFromTheFile()
        {
            var settings = Open("<add key=\"Timeout\" value=\"250\" />");
            settings.Set("Timeout", 300);
            settings.Set("Numbers", new[] { 4, 2 });
            settings.Flush();

            var reopened = Open(File.ReadAllText(path).Split(new[] { "<appSettings>", "</appSettings>" }, StringSplitOptions.None)[1]);
            Assert.Equal(300, reopened.Get("Timeout"));
            Assert.Equal(new[] { 4, 2 }, reopened.Get("Numbers"));
            Assert.Contains("value=\"4;2\"", File.ReadAllText(path));
        }

        private class TestSettings : AbstractApplicationSettings
        {
            public TestSettings(Configuration configuration) : base(configuration)
            {
                ADD(new ISettingDescription[]
                {
                    INTEGER_SETTING_DESCRIPTION("Timeout").VALIDATION_CONTEXT<NotNegativeValidator>().DEFAULT(100),
                    STRING_SETTING_DESCRIPTION("Port").VALIDATION_CONTEXT<PortValidator>().DEFAULT("[UNDEFINED]"),
                    STRING_SETTING_DESCRIPTION("Url"),
                    INTEGERS_SETTING_DESCRIPTION("Numbers").PARAMETERS(";", "NumbersTemplate", THROW_EXCEPTION).VALIDATION_CONTEXT<AtMostTwoValidator>().DEFAULT(new[] { 2, 3 })
                        .SYNONYM(INTEGERS_SETTING_DESCRIPTION("Numbers").PARAMETERS(";", null, null).VALIDATION_CONTEXT<ExactlyThreeValidator>().DEFAULT(new[] { 2, 3, 4 }), x => new[] { x[2] })
                });
            }

            public object Get(string key)
            {
                return GetValue(key);
            }

            public void Set(string key, object value)
            {
                SetValue(key, value);
            }

            private static int[] THROW_EXCEPTION(AbstractSettingDescription<int[]> source)
            {
                throw new ArgumentException("[" + source.Key + "]");
            }
        }

        private class NotNegativeValidator : AbstractSettingValidator<int>
        {
            public override bool IsValid(int source)
            {
                if (source < 0) throw new ArgumentException("Значение не может быть отрицательным");
                return true;
            }
        }

        private class PortValidator : AbstractSettingValidator<string>
        {
            public override bool IsValid(string source)
            {
                return source == "[UNDEFINED]" || source.StartsWith("COM");
            }
        }

        private class AtMostTwoValidator : AbstractSettingValidator<int[]>
        {
            public override bool IsValid(int[] source)
            {
                return source.Length <= 2;
            }
        }

        private class ExactlyThreeValidator : AbstractSettingValidator<int[]>
        {
            public override bool IsValid(int[] source)
            {
                return source.Length == 3;
            }
        }
    }
}
