/*
 * Holds the entries for three filter-cake assessment drop-downs, each pairing an enum value with a
 * translation key. Every list starts with a NotSelected entry that uses the shared key
 * PULL_DOWN_NOT_SELECTED. The lists are static, so a combo box bound through EnumItems.BindTo
 * shows them in the order written here.
 */
using BrilaRex.Utils;

namespace BrilaRex.Domain
{
  public class CakeProperties
  {
    /// <summary>
    /// Collection-initializer syntax calls EnumItems.Add for each pair, so every key is passed
    /// through Translated.FromKey once, when the static fields are initialised.
    /// </summary>
    public static EnumItems<FilterCakeConsistency> FilterCakeConsistencyNames = new EnumItems<FilterCakeConsistency> {
        { FilterCakeConsistency.NotSelected, new TranslationKey("PULL_DOWN_NOT_SELECTED") },
        { FilterCakeConsistency.Dry, new TranslationKey("FILTER_CAKE_DRY")},
        { FilterCakeConsistency.Leathery, new TranslationKey("FILTER_CAKE_LEATHERY")},
        { FilterCakeConsistency.Moist, new TranslationKey("FILTER_CAKE_MOIST")},
        { FilterCakeConsistency.Muddy, new TranslationKey("FILTER_CAKE_MUDDY")},
    };

    public static EnumItems<FilterCakeCracking> FilterCakeCrackingNames = new EnumItems<FilterCakeCracking> {
        { FilterCakeCracking.NotSelected, new TranslationKey("PULL_DOWN_NOT_SELECTED") },
        { FilterCakeCracking.Without, new TranslationKey("CRACK_WITHOUT")},
        { FilterCakeCracking.Slight, new TranslationKey("CRACK_SLIGHT")},
        { FilterCakeCracking.Medium, new TranslationKey("CRACK_MEDIUM")},
        { FilterCakeCracking.Strong, new TranslationKey("CRACK_STRONG")},
    };

    public static EnumItems<EdgeDissolution> EdgeDissolutionNames = new EnumItems<EdgeDissolution> {
        { EdgeDissolution.NotSelected, new TranslationKey("PULL_DOWN_NOT_SELECTED") },
        { EdgeDissolution.Yes, new TranslationKey("EDGE_DISSOLUTION_YES")},
        { EdgeDissolution.No, new TranslationKey("EDGE_DISSOLUTION_NO")},
    };

    public CakeProperties() { }
  }
}
