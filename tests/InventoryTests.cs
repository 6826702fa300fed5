/*
 * Drives a landed scene with call, click, set and wait commands and checks inventory behaviour. It
 * covers a picked-up key letting the door's button appear, a weapon slot arming the player, outfit
 * slots swapping leg meshes, used-up slots losing interactivity (except drinks, which stay
 * clickable and offer a purchase popup), and an item applied at once on pickup.
 */
using Inventoryy;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class InventoryTests
{
    [Fact]
    public void PickingUpTheKeyLetsTheDoorsButtonShow()
    {
        // Without the key the door button stays hidden, and the popup heading reports the missing
        // key instead.
        GameScene game = GameScene.Landed("EnemyBomb", "Enemy1", "Enemy2").Run("call Door ShowButton true", "wait 0.1");
        Assert.False(game.Object("GenericButton").activeSelf);
        Assert.Equal("Don't have Key", game.Text("PopUpHeading"));

        // Confirming the popup and then adding the pickup removes the pickup object and turns on
        // the lock-key slot.
        game.Run("click PopUpYes", "call KeyPickup Add", "wait 0.02");
        Assert.Null(game.Object("KeyPickup"));
        Transform slot = game.Object("LockKeySlot").transform;
        Assert.True(slot.gameObject.activeSelf);
        // Sibling index 0 puts the key slot first in its parent, and its second child holds the
        // count text "01".
        Assert.Equal(0, slot.GetSiblingIndex());
        Assert.Equal("01", slot.GetChild(1).GetComponent<Text>().text);
        game.Run("call Door ShowButton true");
        Assert.True(game.Object("GenericButton").activeSelf);
        game.Run("call Door ShowButton false");
    }

    [Fact]
    public void UsingAWeaponSlotArmsThePlayerWithThatSlotAndRounds()
    {
        GameScene game = GameScene.Landed("EnemyBomb", "Enemy1", "Enemy2").Run("call KnifePickup Add", "wait 0.02", "click InventoryButton");
        Assert.True(game.Object("InventoryPanel").activeSelf);
        game.Run("click KnifeSlot");
        PlayerWeapons weapons = game.Get<PlayerWeapons>("Player");
        // Tuple equality checks both fields at once: weapon slot 1 holding 1 round.
        Assert.Equal((1, 1), (weapons.currentWeapon, weapons.currentRounds));
        Assert.False(game.Object("InventoryPanel").activeSelf);
    }

    [Fact]
    public void OutfitsSwitchTheLegMeshes()
    {
        GameScene game = GameScene.Landed("EnemyBomb", "Enemy1", "Enemy2");
        Assert.Equal((false, true, false), Legs(game));
        game.Run("call JeansSlot Use", "call BootsSlot Use");
        Assert.Equal((false, false, false), Legs(game));
        Assert.True(game.Object("JeansMesh").activeSelf && game.Object("BootsMesh").activeSelf);
        Assert.False(game.Object("BoxerPantMesh").activeSelf);
        game.Run("call BoxerPantSlot Use");
        Assert.Equal((true, false, false), Legs(game));
        game.Run("call SandalsSlot Use");
        Assert.Equal((false, true, false), Legs(game));
        Assert.False(game.Object("BootsMesh").activeSelf);
        game.Run("call JeansSlot Use");
        Assert.Equal((false, false, true), Legs(game));
    }

    /// <summary>
    /// Reads the leg meshes in a fixed order (OnlyLegs, LegsFoot, OnlyFoot). The outfit test traces
    /// the result from (false, true, false) at the start, to all false with jeans and boots, then
    /// to OnlyLegs with boxers, to LegsFoot with sandals, and to OnlyFoot for jeans over sandals.
    /// </summary>
    static (bool, bool, bool) Legs(GameScene game) =>
        (game.Object("OnlyLegs").activeSelf, game.Object("LegsFoot").activeSelf, game.Object("OnlyFoot").activeSelf);

    [Fact]
    public void UsedUpSlotIsNoLongerInteractableUnlessItOffersTheVideo()
    {
        GameScene game = GameScene.Landed("EnemyBomb", "Enemy1", "Enemy2").Run("call Inventory OnInventoryItemPick Grenade 2", "call GrenadeSlot Use");
        Assert.Equal(2, game.Get<PlayerWeapons>("Player").grenades);
        Assert.False(game.Get<Button>("GrenadeSlot").interactable);

        game.Run("set Player thirstPoints 50", "call DrinkPickup Add", "wait 0.02", "call DrinksSlot Use");
        // Thirst falls from 50 to 30, so one drink takes off 20 points.
        Assert.Equal(30f, game.Get<FPSPlayer>("Player").thirstPoints);
        Assert.True(game.Get<Animator>("Player").GetBool("Drink"));
        Assert.True(game.Get<Button>("DrinksSlot").interactable);
        // With no drinks left, a second use opens the not-available popup; declining it leaves
        // thirst at 30 and the drinks amount at 0.
        game.Run("call DrinksSlot Use", "wait 0.1");
        Assert.Equal("DrinksNot Available", game.Text("PopUpHeading"));
        Assert.Equal("Purchase", game.Text("PopUpNoLabel"));
        game.Run("click PopUpNo");
        Assert.Equal(30f, game.Get<FPSPlayer>("Player").thirstPoints);
        Assert.Equal(0f, InventorySystem.Instance.GetDetail(InventoryType.Drinks).ammount);
    }

    [Fact]
    public void DirectApplyItemIsUsedWhenPickedUp()
    {
        GameScene game = GameScene.Landed("EnemyBomb", "Enemy1", "Enemy2").Run("set Player hitPoints 50", "call HealthPickup Add");
        // Hit points go from 50 to 75 because the pickup applies 25 immediately, and the slot is
        // left non-interactable.
        Assert.Equal(75f, game.Get<FPSPlayer>("Player").hitPoints);
        Assert.False(game.Get<Button>("HealthSlot").interactable);
    }
}
