using Microsoft.Xna.Framework;

namespace StarSwipeLibrary
{
    /// <summary>
    /// The player's ship as the other components see it: where it is, its gauges, its score and
    /// the split of its power grid.
    /// </summary>
    public interface IPlayerShip
    {
        Vector2 Location { get; }
        float ShieldStrength { get; }
        float WeaponFloat { get; }
        float TimerFloat { get; }
        long Score { get; }
        int GemeraldsCollected { get; }
        float PowerGrid { get; }
        float ShieldPowerAllocation { get; }
        float WeaponPowerAllocation { get; }
        float EnginePowerAllocation { get; }
        float ShieldPowerBoost { get; }
        float WeaponPowerBoost { get; }
        float EnginePowerBoost { get; }

        void AddScore(int toAdd);
        void UpdateShieldPowerAllocation(float newAllocation, float newShieldBoost);
        void UpdateWeaponPowerAllocation(float newAllocation, float newWeaponBoost);
        void UpdateEnginePowerAllocation(float newAllocation, float newEnginePowerBoost);
    }
}
