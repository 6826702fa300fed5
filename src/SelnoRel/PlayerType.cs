namespace SelnoRel
{
    /// <summary>
    /// Who the minimap follows. The value indexes GameData's playerIcon list.
    /// </summary>
    public enum PlayerType
    {
        AirPlane,
        SkyDiver,
        Soldier
    }
}
