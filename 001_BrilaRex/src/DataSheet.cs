/*
 * Three choice enums for filter cake observations; NotSelected comes first, so it is each enum's
 * default.
 */
namespace BrilaRex.Domain
{
	public enum EdgeDissolution { NotSelected, Yes, No };
	public enum FilterCakeConsistency { NotSelected, Dry, Leathery, Moist, Muddy };
	public enum FilterCakeCracking { NotSelected, Without, Slight, Medium, Strong };
}
