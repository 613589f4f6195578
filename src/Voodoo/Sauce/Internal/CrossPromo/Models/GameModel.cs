/*
 * Serializable game description with URL schemes, assets to promote, video cache counts and OS
 * type.
 */
namespace Voodoo.Sauce.Internal.CrossPromo.Models
{
  [System.Serializable]
  public class GameModel
  {
    public string id;
    public string name;
    public string cf_bundle_url_schemes;
    public AssetModel[] promote_assets;
    public int first_time_videos_in_cache;
    public int buffer_videos;
    public string os_type;
  }
}
