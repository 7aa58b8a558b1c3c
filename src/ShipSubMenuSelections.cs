/*
 * Nine ship sub-menu entries: five colours valued 0–4, then four ships valued 5–8.
 */
namespace StarSwipe
{
    public enum ShipSubMenuSelections
    {
        ColorRed = 0,
        ColorBlue,
        ColorGreen,
        ColorGold,
        ColorPurple,
        Robin = 5,
        Sparrow = 6,
        Hawk = 7,
        Kestrel = 8,
    }
}
