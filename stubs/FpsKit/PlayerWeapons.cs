// Stand-in for the FPS kit's weapon holder: the current weapon slot, its rounds and the grenade count.
using UnityEngine;

public class PlayerWeapons : MonoBehaviour
{
    public int currentWeapon;
    public int currentRounds;
    public int grenades;

    /// <summary>
    /// Arms the weapon in slot weaponIndex, loaded with rounds.
    /// </summary>
    public void SelectWeapon(int weaponIndex, int rounds)
    {
        currentWeapon = weaponIndex;
        currentRounds = rounds;
    }

    public void SetGrenade(int count)
    {
        grenades = count;
    }
}
