using System.IO;
using System.Reflection;
using filtratest.Utils;
using Xunit;

namespace Tests.filtratest
{
    public class TranslationTests : WorkingFolder
    {
        private static void Reload() =>
            typeof(Translated).GetField("dynamicDictionary", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

        [Fact]
        public void ATranslationsFileBesideTheProgramOverridesKeyByKey()
        {
            File.WriteAllText("Translations.resx", Resx.With("WEIGHT", "Gewicht"));
            Reload();
            try
            {
                Assert.Equal("Gewicht", Translated.FromKey("WEIGHT"));
                Assert.Equal("Pressure: 2", Translated.FromKey("CURRENT_PRESSURE", 2));
                Assert.Equal("NO_SUCH_KEY", Translated.FromKey("NO_SUCH_KEY"));
            }
            finally
            {
                File.Delete("Translations.resx");
                Reload();
            }
        }
    }
}
