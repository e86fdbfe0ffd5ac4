/*
 * Collects every TextBlock under a WPF element by walking the logical tree. It then replaces each
 * block's text with its translation, turning the two-character sequence backslash-n into line
 * breaks.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace filtratest.Utils
{
    class AllTextBlocks
    {
        public static List<TextBlock> ForRoot(DependencyObject root)
        {
            List<TextBlock> retval = new List<TextBlock>();
            foreach (object obj in LogicalTreeHelper.GetChildren(root))
            {
                // Children that are not DependencyObjects, such as plain strings, are skipped.
                DependencyObject child = obj as DependencyObject;
                if (child != null)
                {
                    retval.AddRange(ForRoot(child));
                }
                // A TextBlock is also a DependencyObject, so its own descendants are added to the
                // list before the block itself.
                TextBlock textBlock = obj as TextBlock;
                if (textBlock != null)
                {
                    retval.Add(textBlock);
                }
            }
            return retval;
        }

        public static void TranslateForRoot(DependencyObject root)
        {
            foreach (TextBlock textBlock in ForRoot(root))
            {
                // The current text serves as the translation key. A key with no translation comes
                // back unchanged.
                string translated = filtratest.Utils.Translated.FromKey(textBlock.Text);
                // Splits on a literal backslash followed by n, not on a newline character. For
                // example, "A\nB" becomes the run A, a LineBreak, and the run B.
                string[] paragraphs = translated.Split(new[] { "\\n" }, System.StringSplitOptions.None);
                if (paragraphs.Length == 1)
                {
                    textBlock.Text = translated;
                }
                else
                {
                    textBlock.Inlines.Clear();
                    textBlock.Inlines.Add(paragraphs[0]);
                    for (int i = 1; i < paragraphs.Length; i++)
                    {
                        textBlock.Inlines.Add(new LineBreak());
                        textBlock.Inlines.Add(paragraphs[i]);
                    }
                }
            }
        }
    }
}
