/*
 * Wraps a resource key so that an argument meant as a lookup key is typed apart from plain text.
 * Translated.FromKey unwraps it.
 */
namespace filtratest.Utils
{
    public class TranslationKey
    {
        public TranslationKey(string resourceKey)
        {
            ResourceKey = resourceKey;
        }

        public string ResourceKey { get; }
    }
}
