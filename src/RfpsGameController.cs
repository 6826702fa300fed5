using UnityEngine;

/// <summary>
/// Holds the FPS kit's player and input, the HUD that registers itself in its Start, and the
/// current view type.
/// </summary>
public class RfpsGameController : MonoBehaviour
{
    public static RfpsGameController Instance;

    public FPSPlayer fpsPlayer;
    public InputControl inputControl;
    [HideInInspector] public RFPSUIController uiController;
    public GameType gameType;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Arms the player with the kit's weapon slot weaponIndex, loaded with ammount rounds. The
    /// amount is truncated: 30.7 loads 30 rounds.
    /// </summary>
    public void ChangeWeapon(int weaponIndex, float ammount)
    {
        fpsPlayer.PlayerWeaponsComponent.SelectWeapon(weaponIndex, (int)ammount);
    }

    /// <summary>
    /// Switches between first and third person.
    /// </summary>
    public void ChangePlayerState()
    {
        if (gameType == GameType.FPS)
        {
            gameType = GameType.TPS;
        }
        else
        {
            gameType = GameType.FPS;
        }
    }
}
