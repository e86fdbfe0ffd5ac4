/*
 * Checks that a Translations.resx in the working folder overrides each program's built-in texts
 * key by key. Keys the file lacks keep their built-in text, and unknown keys come back as the key
 * itself. Each test writes the file and clears the cached dictionary, so the next lookup reads the
 * file. It then runs its checks, deletes the file and clears the cache again.
 */
using System;
using System.IO;
using System.Reflection;
using Xunit;

namespace Tests
{
    public class TranslationTests : WorkingFolder
    {
        /// <summary>
        /// Reads the file beside the program anew, as a program start does.
        /// </summary>
        private static void Reload(Type translated) =>
            translated.GetField("dynamicDictionary", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);

        /// <summary>
        /// A Translations.resx as an operator places it beside a program, with one entry.
        /// </summary>
        private const string Resx =
            "<?xml version=\"1.0\" encoding=\"utf-8\"?><root>" +
            "<resheader name=\"resmimetype\"><value>text/microsoft-resx</value></resheader>" +
            "<resheader name=\"version\"><value>2.0</value></resheader>" +
            "<resheader name=\"reader\"><value>System.Resources.ResXResourceReader, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>" +
            "<resheader name=\"writer\"><value>System.Resources.ResXResourceWriter, System.Windows.Forms, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b77a5c561934e089</value></resheader>" +
            "<data name=\"WEIGHT\" xml:space=\"preserve\"><value>Gewicht</value></data></root>";

        private void WithOverride(Type translated, Action check)
        {
            File.WriteAllText("Translations.resx", Resx);
            // Without clearing the cache, a lookup would keep what an earlier call had loaded and
            // would never see the new file.
            Reload(translated);
            try
            {
                check();
            }
            finally
            {
                File.Delete("Translations.resx");
                // The finally block restores the built-in texts even when an assertion fails.
                // Tests run one at a time, so no other test sees the file.
                Reload(translated);
            }
        }

        [Fact]
        public void ATranslationsFileBesideFiltratestOverridesKeyByKey() =>
            WithOverride(typeof(global::filtratest.Utils.Translated), () =>
            {
                Assert.Equal("Gewicht", global::filtratest.Utils.Translated.FromKey("WEIGHT"));
                // CURRENT_PRESSURE is not in the file, so the built-in text is used and 2 is
                // formatted into it.
                Assert.Equal("Pressure: 2", global::filtratest.Utils.Translated.FromKey("CURRENT_PRESSURE", 2));
                Assert.Equal("NO_SUCH_KEY", global::filtratest.Utils.Translated.FromKey("NO_SUCH_KEY"));
            });

        [Fact]
        public void ATranslationsFileBesideBrilaRexOverridesKeyByKey() =>
            WithOverride(typeof(global::BrilaRex.Utils.Translated), () =>
            {
                Assert.Equal("Gewicht", global::BrilaRex.Utils.Translated.FromKey("WEIGHT"));
                Assert.Equal("BrilaRex 1.2.3", global::BrilaRex.Utils.Translated.FromKey("APPLICATION_TITLE", "1.2.3"));
                // A step's name goes through the same lookup, and step index 1 shows as 2.
                Assert.Equal("Washing cake 2", new global::BrilaRex.Domain.StepDescription(global::BrilaRex.Domain.StepType.Washing, 1).Denomination);
            });
    }
}
