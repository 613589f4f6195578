/*
 * Serializable record of one promoted asset: its file locations, tracking links, format and
 * promoted game.
 */
using System;

namespace Voodoo.Sauce.Internal.CrossPromo.Models
{
  [Serializable]
  public class AssetModel
  {
    public int id;
    public string file_path;
    public string file_url;
    public string tracking_link;
    public string tracking_impression;
    public string cp_format;

    public GameToPromote game;
  }

}
