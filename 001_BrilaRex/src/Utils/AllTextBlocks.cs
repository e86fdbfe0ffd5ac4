/*
 * Translates the static text of a WPF logical tree in place, using each text block's current text
 * as a translation key. A translated text that contains the literal marker backslash-n is split
 * into runs with line breaks between them.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;

namespace BrilaRex.Utils
{
    class AllTextBlocks
    {
        public static List<TextBlock> ForRoot(DependencyObject root)
        {
            var result = new List<TextBlock>();

            // Children are visited depth-first, so descendants are listed before their parent, and
            // the root itself is never included.
            foreach (var element in LogicalTreeHelper.GetChildren(root))
            {
                if (element is DependencyObject dependencyObject)
                    result.AddRange(ForRoot(dependencyObject));

                // Text blocks whose Text is data-bound are skipped, since their content comes from
                // the binding and not from a key.
                if (element is TextBlock textBlock && BindingOperations.GetBindingExpression(textBlock, TextBlock.TextProperty) == null)
                    result.Add(textBlock);
            }

            return result;
        }

        public static void TranslateForRoot(DependencyObject root)
        {
            foreach (var textBlock in AllTextBlocks.ForRoot(root))
            {
                var text = Translated.FromKey(textBlock.Text);
                // The split is on two characters, a backslash followed by n; a translation "A\nB"
                // written that way becomes run "A", a LineBreak, then run "B".
                var parts = text.Split(new string[] { "\\n" }, System.StringSplitOptions.None);
                if (parts.Length == 1)
                {
                    textBlock.Text = text;
                }
                else
                {
                    textBlock.Inlines.Clear();
                    textBlock.Inlines.Add(parts[0]);
                    for (int i = 1; i < parts.Length; ++i)
                    {
                        textBlock.Inlines.Add(new LineBreak());
                        textBlock.Inlines.Add(parts[i]);
                    }

                }
            }
        }
    }
}
