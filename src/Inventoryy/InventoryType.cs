namespace Inventoryy
{
    /// <summary>
    /// The weapons come first and in the FPS kit's order: a weapon's value plus 1 is its weapon
    /// slot (Knife 1 ... RocketLauncher 8). Reordering them shifts that mapping.
    /// </summary>
    public enum InventoryType
    {
        Knife,
        M1911,
        ShotGun,
        MP5,
        Ak47,
        M4,
        Sniper,
        RocketLauncher,
        Grenade,
        Cap,
        Helmet,
        Glasses,
        Mask,
        Jeans,
        Trouser,
        Shirt,
        Jacket,
        Bag,
        Sandals,
        Boots,
        Sneakers,
        BoxerPant,
        Wig,
        NothingOnHead,
        NoShoe,
        Drinks,
        Foods,
        Shield,
        Health,
        LockKey,
        None
    }

    public enum GroupType
    {
        Weapons,
        Outfit,
        Consumables,
        Keys
    }
}
