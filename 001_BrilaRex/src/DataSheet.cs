namespace BrilaRex
{
	/// <summary>
	/// Takes no arguments and returns nothing.
	/// </summary>
	public delegate void Pulasable();
}

namespace BrilaRex.Domain
{
	public enum EdgeDissolution { NotSelected, Yes, No };
	public enum FilterCakeConsistency { NotSelected, Dry, Leathery, Moist, Muddy };
	public enum FilterCakeCracking { NotSelected, Without, Slight, Medium, Strong };
}
