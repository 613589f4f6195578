/*
 * Mediation choice with explicit values; None is zero, the other is one.
 */
namespace Voodoo.Sauce.Internal.Ads {
	public enum MediationType {
		None = 0,
		Mopub = 1
	}
}
