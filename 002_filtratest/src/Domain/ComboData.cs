/*
 * Pairs enum values with translated display texts so that WPF combo boxes show the text and hand
 * back the enum value. EnumItems keeps an ordered list of ComboData entries, filled through
 * collection initializers by its Add method. BindTo gives that list to a ComboBox, and NameFor
 * looks a text back up by its value. CakeProperties holds one static EnumItems for each after-test
 * cake property, and each list starts with a not-selected entry.
 */
using Optional.Collections;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using static filtratest.Utils.Translated;

namespace filtratest.Domain
{
    public class ComboData
    {
        /// <summary>
        /// Holds the enum value boxed as object, and the combo box reports it as SelectedValue once
        /// BindTo has run.
        /// </summary>
        public object Id { get; set; }
        public string Value { get; set; }
    }

    public class EnumItems<EnumType> : IEnumerable<ComboData>
    {
        private readonly List<ComboData> list;

        public EnumItems()
        {
            list = new List<ComboData>();
        }

        /// <summary>
        /// Returns the Value of the first entry whose boxed Id equals the given value, or an empty
        /// string when none matches; if a value was added twice, the earlier entry wins.
        /// </summary>
        public string NameFor(EnumType value) => 
            list.Where(x => x.Id.Equals(value)).FirstOrNone().Map(x => x.Value).ValueOr("");

        public void Add(EnumType value, Utils.TranslationKey text)
        {
            // The key is translated here, once, so the stored Value keeps the language that was in
            // effect when the entry was added.
            list.Add(new ComboData() { Id = value, Value = FromKey(text) });
        }

        public IEnumerator<ComboData> GetEnumerator() => list.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => list.GetEnumerator();

        /// <summary>
        /// The path strings must match ComboData's property names, because WPF resolves them by
        /// reflection at bind time.
        /// </summary>
        public void BindTo(ComboBox comboBox)
        {
            comboBox.ItemsSource = this;
            comboBox.DisplayMemberPath = "Value";
            comboBox.SelectedValuePath = "Id";
        }
    }

    public class CakeProperties
    {

        public static EnumItems<FilterCakeConsistency> FilterCakeConsistencyNames  = new EnumItems<FilterCakeConsistency>
        {
            { FilterCakeConsistency.NotSelected, new Utils.TranslationKey("PULL_DOWN_NOT_SELECTED") },
            { FilterCakeConsistency.Dry, new Utils.TranslationKey("FILTER_CAKE_DRY") },
            { FilterCakeConsistency.Leathery, new Utils.TranslationKey("FILTER_CAKE_LEATHERY") },
            { FilterCakeConsistency.Moist, new Utils.TranslationKey("FILTER_CAKE_MOIST") },
            { FilterCakeConsistency.Muddy, new Utils.TranslationKey("FILTER_CAKE_MUDDY") }
        };

        public static EnumItems<FilterCakeCracking> FilterCakeCrackingNames = new EnumItems<FilterCakeCracking>
        {
            { FilterCakeCracking.NotSelected, new Utils.TranslationKey("PULL_DOWN_NOT_SELECTED") },
            { FilterCakeCracking.Without, new Utils.TranslationKey("CRACK_WITHOUT") },
            { FilterCakeCracking.Slight, new Utils.TranslationKey("CRACK_SLIGHT") } ,
            { FilterCakeCracking.Medium, new Utils.TranslationKey("CRACK_MEDIUM") },
            { FilterCakeCracking.Strong, new Utils.TranslationKey("CRACK_STRONG") } 
        };

        public static EnumItems<EdgeDissolution> EdgeDissolutionNames = new EnumItems<EdgeDissolution>
        {
            { EdgeDissolution.NotSelected, new Utils.TranslationKey("PULL_DOWN_NOT_SELECTED") },
            { EdgeDissolution.Yes, new Utils.TranslationKey("EDGE_DISSOLUTION_YES") },
            { EdgeDissolution.No, new Utils.TranslationKey("EDGE_DISSOLUTION_NO") }
        };

    }
}
