// Stand-in for the FPS kit's player: health, thirst, hunger and shield points, and its weapons and look components.
using UnityEngine;

public class FPSPlayer : MonoBehaviour
{
    public float hitPoints = 100;
    public float maximumHitPoints = 100;
    public float thirstPoints;
    public float maxThirstPoints = 100;
    public float hungerPoints;
    public float maxHungerPoints = 100;
    public float shieldPoints;
    public float maxShieldPoints = 100;
    public bool isDead;

    [HideInInspector] public PlayerWeapons PlayerWeaponsComponent;
    [HideInInspector] public SmoothMouseLook MouseLookComponent;

    void Awake()
    {
        PlayerWeaponsComponent = GetComponentInChildren<PlayerWeapons>();
        MouseLookComponent = GetComponentInChildren<SmoothMouseLook>();
    }

    /// <summary>
    /// A positive amount heals. A negative one is damage: the shield takes it first and health
    /// the rest. The player is dead once health reaches 0.
    /// </summary>
    public void UpdateHealth(float amount)
    {
        if (amount < 0)
        {
            float damage = -amount;
            float absorbed = Mathf.Min(shieldPoints, damage);
            shieldPoints -= absorbed;
            hitPoints -= damage - absorbed;
        }
        else
        {
            hitPoints += amount;
        }
        hitPoints = Mathf.Clamp(hitPoints, 0, maximumHitPoints);

        if (hitPoints <= 0)
        {
            isDead = true;
        }
    }

    public void UpdateThirst(float amount)
    {
        thirstPoints = Mathf.Clamp(thirstPoints + amount, 0, maxThirstPoints);
    }

    public void UpdateHunger(float amount)
    {
        hungerPoints = Mathf.Clamp(hungerPoints + amount, 0, maxHungerPoints);
    }

    public void UseShield(float amount)
    {
        shieldPoints = Mathf.Clamp(shieldPoints + amount, 0, maxShieldPoints);
    }
}
