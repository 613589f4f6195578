/*
 * Static show and hide signals. TriggerShow and TriggerHide run any subscribed handlers and do
 * nothing when none are subscribed.
 */
namespace Voodoo.Sauce.Internal.CrossPromo.Canvas
{
  public static class CrossPromoEvents
  {
    public static event System.Action ShowEvent;
    public static event System.Action HideEvent;

    public static void TriggerShow()
    {
      if (ShowEvent != null)
        ShowEvent();
    }

    public static void TriggerHide()
    {
      if (HideEvent != null)
        HideEvent();
    }
  }
}
