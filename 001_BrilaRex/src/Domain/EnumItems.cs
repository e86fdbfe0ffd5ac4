/*
 * Keeps an ordered list of pairs, each an enum value and its translated text, and serves it as a
 * combo box item source. Id is the selected value and Value is the displayed text. NameFor finds
 * the text for one value by a linear scan.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using BrilaRex.Utils;
using Optional.Collections;

namespace BrilaRex.Domain
{
  public class EnumItems<EnumType> : IEnumerable<ComboData>
  {
    readonly List<ComboData> list;

    public EnumItems()
    {
      list = new List<ComboData>();
    }

    public string NameFor(EnumType value)
    {
      // Takes the first match, so later duplicates are never returned. A value with no entry gives
      // an empty string.
      var entry = list.Where(x => x.Id.Equals(value)).FirstOrNone();
      return entry.Map(x => x.Value).ValueOr("");
    }


    public void Add(EnumType value, TranslationKey text)
    {
      list.Add(new ComboData{Id= value, Value=Translated.FromKey(text)});
    }

    public IEnumerator<ComboData> GetEnumerator()
    {
      return list.GetEnumerator();
    }


    IEnumerator IEnumerable.GetEnumerator()
    {
      return list.GetEnumerator();
    }

    public void BindTo(ComboBox comboBox)
    {
      // These path strings must match ComboData's property names, or the binding finds nothing to
      // show.
      comboBox.ItemsSource = this;
      comboBox.DisplayMemberPath = "Value";
      comboBox.SelectedValuePath = "Id";
    }
  }
}
