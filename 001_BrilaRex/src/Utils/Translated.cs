/*
 * Looks up user-facing text by key and fills in arguments with string.Format. A Translations.resx
 * file in the working directory is read once on first use and overrides the embedded resources. If
 * neither has the key, the key itself is formatted and shown.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Resources;

namespace BrilaRex.Utils
{
    class Translated
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private static ResourceManager rm = new ResourceManager("BrilaRex.Translations", Assembly.GetExecutingAssembly());

        /// <summary>
        /// Formats text that has no translation key yet, without any lookup.
        /// </summary>
        public static string NotYet(string text, params object[] args)
        {
            return string.Format(text, args);
        }

        public static string FromKey(TranslationKey key, params object[] args)
        {
            return FromKey(key.ResourceKey, args);
        }

        public static string FromKey(string key, params object[] args)
        {
            return string.Format(GetUninterpolatedFor(key), args);
        }

        static Dictionary<string, string> dynamicDictionary = null;
        private static string GetUninterpolatedFor(string key)
        {
            PrepareDynamicDictionary();

            var result = "";
            if (dynamicDictionary.TryGetValue(key, out result))
                return result;

            var resource = rm.GetString(key);
            return (resource == null) ? key : resource;
        }

        /// <summary>
        /// The dictionary is created before reading, so a failed or partial read is logged once and
        /// never retried. Keys read before an error stay usable, and a duplicate key stops the read
        /// at that point.
        /// </summary>
        private static void PrepareDynamicDictionary()
        {
            if (dynamicDictionary != null)
                return;

            dynamicDictionary = new Dictionary<string, string>();
            try
            {
                using (var reader = new ResXResourceReader("Translations.resx"))
                {
                    foreach (System.Collections.DictionaryEntry item in reader)
                    {
                        dynamicDictionary.Add((string)item.Key, (string)item.Value);
                    }
                }
            }
            catch (Exception e)
            {
                logger.Error("Unable to read dynamic translations: {0}", e.Message);
            }
        }
    }

    public class TranslationKey
    {
        public TranslationKey(string resourceKey)
        {
            ResourceKey = resourceKey;
        }

        public string ResourceKey { get; }
    }

    /// <summary>
    /// Elapsed seconds since construction, measured with DateTime.Now.
    /// </summary>
    class SecondTimer
    {
        private readonly DateTime StartTime;
        public SecondTimer()
        {
            StartTime = DateTime.Now;
        }

        public double Get()
        {
            var elapsed = DateTime.Now.Subtract(this.StartTime);
            return elapsed.TotalSeconds;
        }
    }
}
