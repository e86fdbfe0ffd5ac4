/*
 * Looks up display text by key. It checks three places in order: a Translations.resx file in the
 * working directory, read once and cached, then the embedded filtratest.Translations resources,
 * then the key itself. The resulting pattern is filled with String.Format. NotYet skips the lookup
 * and formats its text as given.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Resources;

namespace filtratest.Utils
{
    class Translated
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private static ResourceManager rm = new ResourceManager(
            "filtratest.Translations",
            System.Reflection.Assembly.GetExecutingAssembly()
        );

        private static Dictionary<string, string> dynamicDictionary;

        /// <summary>
        /// Formats the given text directly, without any lookup.
        /// </summary>
        public static string NotYet(string text, params object[] args)
        {
            return String.Format(text, args);
        }

        public static string FromKey(TranslationKey key, params object[] args)
        {
            return FromKey(key.ResourceKey, args);
        }

        public static string FromKey(string key, params object[] args)
        {
            // The found pattern is used as a format string, so {0}-style placeholders take the
            // args.
            return String.Format(GetUninterpolatedFor(key), args);
        }

        private static string GetUninterpolatedFor(string key)
        {
            PrepareDynamicDictionary();
            String retval = "";
            // Entries from the external file take precedence over the embedded resources for the
            // same key.
            if (dynamicDictionary.TryGetValue(key, out retval))
            {
                return retval;
            }
            String uninterpolated = rm.GetString(key);
            if (uninterpolated == null)
            {
                // An unknown key is returned as it is, so untranslated text still shows something
                // readable.
                return key;
            }
            return uninterpolated;
        }

        private static void PrepareDynamicDictionary()
        {
            // Loaded at most once: after the first attempt the dictionary is non-null, even when
            // the attempt failed.
            if (dynamicDictionary != null)
            {
                return;
            }
            dynamicDictionary = new Dictionary<String, String>();
            try
            {
                using (ResXResourceReader resourceReader = new ResXResourceReader("Translations.resx"))
                {
                    foreach (System.Collections.DictionaryEntry entry in resourceReader)
                    {
                        dynamicDictionary.Add((string)entry.Key, (string)entry.Value);
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error("Unable to read dynamic translations: {0}", e.Message);
            }
        }
    }
}
