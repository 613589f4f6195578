/*
 * Serializable identifiers of a promoted game: store id, bundle id, OS and URL schemes.
 */
namespace Voodoo.Sauce.Internal.CrossPromo.Models
{
  [System.Serializable]
  public class GameToPromote
  {
    public string id;
    public string name;
    public long apple_id;
    public string bundle_id;
		public string os_type;
		public string cf_bundle_url_schemes;
	}
}
