/*
 * Xunit tests drive SurvivalGameplayState through the scene that Scene.Build makes. Start rebuilds
 * the scene, sets the developer flag, pushes the state and runs frames. Each test then presses
 * buttons, moves the sun or changes the player, and checks the HUD. Host.scene, Time and the
 * connector field are static, so the tests share them, and each scene test calls Start before
 * reading anything.
 */
using Common.Behaviours;
using Common.Managers;
using Common.Managers.States;
using Common.Utils;
using Gameplay;
using GameUI;
using States;
using Uniblocks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;
using static UnityEngine.Object;

// One class, as the scene is static.
public class SurvivalGameplayStateTests
{
    static GameplayStateConnector c;
    static StateMachineManager machine => Manager.Get<StateMachineManager>();
    static SunController sun => FindObjectOfType<SunController>();
    static string Value(Animator counter) => counter.GetComponentInChildren<Text>().text;
    static bool Shown(Component component) => component.gameObject.activeSelf;

    /// <summary>
    /// The default 0.1 s is one frame, while Start(0) pushes the state but runs no frame.
    /// </summary>
    static SurvivalGameplayState Start(float seconds = 0.1f, bool developer = false)
    {
        c = Build();
        DeveloperModeBehaviour.Instance.isDeveloper = developer;
        machine.PushState<SurvivalGameplayState>(null);
        Run(seconds);
        return (SurvivalGameplayState)machine.currentState;
    }

    [Fact]
    public void StartShowsTheHudByItsFlagsAndFindsThePlayerOnceThere()
    {
        Start(0);
        // Checked before any frame has run: hunger and arrows follow the flags set in Build, and
        // hide-UI stays hidden because developer is false.
        Assert.Equal((true, true, false, false, false), (c.hungerGO.activeSelf, Shown(c.arrowsAnimator), Shown(c.armorAnimator), Shown(c.leftWeaponButton), Shown(c.hideUIButton)));
        var camera = Camera.main.gameObject;
        // The camera, a child of the player, is out of the scene for six frames. The hp counter
        // must still fill in once it returns.
        Host.scene.Remove(camera);
        Run(0.6f);
        Host.scene.Add(camera);
        Run(0.1f);
        Assert.Equal("100/100", Value(c.hpAnimator));
    }

    [Fact]
    public void HudRefreshesHealthOfPlayerOrVehicleWhileSurvivedTimeGrowsAndHungerFalls()
    {
        var state = Start(3);
        FindObjectOfType<Health>().hp = 40;
        var survival = Manager.Get<SurvivalManager>();
        var survived = survival.survivedTime;
        // 24 s of frames must raise survivedTime by 0.1. About 27 s of hunger drain at 1/480 per
        // second leaves food near 0.944, shown as 94/100.
        Run(24);
        Assert.Equal(survived + 0.1f, survival.survivedTime, 0.005f);
        Assert.Equal(("40/100", "50/50", "32/64", "94/100", "09:52"), (Value(c.hpAnimator), Value(c.armorAnimator), Value(c.arrowsAnimator), c.hungerText.text, c.timeText.text));

        var tank = new GameObject("Tank").AddComponent<Health>();
        tank.hp = tank.maxHp = 300;
        state.EnteredVehicle(tank.gameObject.AddComponent<VehicleController>());
        Run(0.6f);
        var icon = c.hpAnimator.GetComponentInChildren<Image>();
        Assert.Equal(("300/300", c.tankHpSprite), (Value(c.hpAnimator), icon.sprite));
        // The tank's Health sits on its own object, not the player. Exiting must restore the
        // default icon at once, with no frame in between.
        state.ExitVehicle();
        Assert.Same(c.defaultHpSprite, icon.sprite);
    }

    [Fact]
    public void NewWorldShowsTheTutorialAfterTwoSecondsAndSavesTheWorld()
    {
        var saves = Engine.saves;
        Start(1.9f);
        // Calls Host.Frame directly, not Run, so the tutorial pushed at the two-second mark stays
        // on top to be checked. Engine.saves is static, so its count is taken first.
        Host.Frame(0.2f);
        Assert.Equal((true, 0.01f, saves + 1), (machine.currentState is TutorialState, Manager.Get<SurvivalManager>().survivedTime, Engine.saves));
    }

    [Fact]
    public void NightShowsTheShootingUiAndPopupAndDayUndoesIt()
    {
        Start();
        // 0.75 equals nightStartTime, which already counts as night, so SurvivalManager sees a
        // change on the next frame.
        sun.currentTimeOfDay = 0.75f;
        Run(2.2f);
        Assert.True(c.survivalAnalog.activeSelf && c.crosshairNight.activeSelf && c.shootingPanel.activeSelf && c.popupNight.activeSelf);
        sun.currentTimeOfDay = 0.25f;
        Run(0.1f);
        Assert.True(c.popupDay.activeSelf && !c.survivalAnalog.activeSelf && !c.shootingPanel.activeSelf && !Shown(c.leftWeaponButton));
        sun.currentTimeOfDay = 0.75f;
        Run(2.2f);
        Assert.True(Shown(c.leftWeaponButton) && !c.popupNight.activeSelf);
    }

    [Fact]
    public void WeaponButtonsSwitchAndWrapAndTheAttackButtonReachesTheWeapon()
    {
        var state = Start();
        var weapons = FindObjectOfType<ArmedPlayer>().weapons;
        // From weapon 0 of 2, the left button goes to (0 + 2 - 1) % 2 = 1, the crossbow. The right
        // button then wraps to (1 + 1) % 2 = 0.
        c.leftWeaponButton.onClick.Invoke();
        c.attackButton.OnPointerDown(null);
        Run(0.1f);
        Assert.True(weapons[1].triggerPressed && !Shown(weapons[0]));
        c.rightWeaponButton.onClick.Invoke();
        weapons.RemoveAt(1);
        state.UpdateLeftRightButtonAvaibility();
        Assert.True(Shown(weapons[0]) && !Shown(c.leftWeaponButton));
    }

    [Fact]
    public void WeaponVisualsReachTheCrosshairAndShootButton()
    {
        var state = Start();
        var sprite = new Sprite { texture = new Texture2D { width = 32, height = 16 } };
        var original = c.attackButtonImage.sprite;
        // A 32x16 texture must size the crosshair to 32x16. The later null must leave the set
        // sprite in place, and 1 of 4 bullets must give a fill of 0.75.
        state.SetCrosshairSprite(sprite);
        state.SetShootButtonSprite(sprite);
        state.SetShootButtonSprite(null);
        state.ShowBulletsAmount(1, 4);
        Assert.Equal((new Vector2(32, 16), sprite, 0.75f), (c.crosshairNight.GetComponent<Image>().rectTransform.sizeDelta, c.attackButtonImage.sprite, c.attackButtonCooldown.fillAmount));
        state.SetDefaultShootButtonSprite();
        state.ShowReloadCooldown(0.5f);
        Assert.Equal((original, 0.5f, 0.8f), (c.attackButtonImage.sprite, c.attackButtonCooldown.fillAmount, c.attackButtonCooldown.color.a));
    }

    [Fact]
    public void GrenadeIndicatorHitOverlayAndOutOfRangeShowAndFade()
    {
        // Made before Start, so NewScene drops it from the scene. Only its transform, handed over
        // directly, is used.
        var grenade = new GameObject("Grenade").AddComponent<Grenade>();
        grenade.radius = 5;
        // At (6, 6, 6) it is about 10.4 from the player at the origin, outside the radius of 5, so
        // the indicator hides. At the origin it shows.
        grenade.transform.position = Vector3.one * 6;
        var state = Start();
        state.ShowGrenadeIndicator(grenade.transform);
        state.OnHitOverlay(90);
        state.ShowOutOfRange();
        // The search starts at the canvas, whose children do not include the prefab kept in
        // c.grenadeIndicator, so it finds the copy the state placed there.
        var indicator = c.GetComponentInChildren<GrenadeIndicatorController>().GetComponent<Image>();
        Run(0.1f);
        Assert.Equal((false, new Vector3(0, 0, 90)), (indicator.enabled, c.onHitOverlay.transform.FindChild("Rotate").eulerAngles));
        Assert.InRange(c.onHitOverlay.alpha, 0.01f, 0.74f);
        grenade.transform.position = Vector3.zero;
        Run(0.3f);
        Assert.Equal((true, 0f, true), (indicator.enabled, c.onHitOverlay.alpha, c.outOfRange.activeSelf));
        Assert.InRange(c.outOfRange.GetComponent<Text>().color.a, 0.1f, 0.7f);
        Run(0.2f);
        Assert.False(c.outOfRange.activeSelf);
    }

    [Fact]
    public void PauseFreezesGameplayAndSavesOnlyByDay()
    {
        Start();
        var motor = FindObjectOfType<CharacterMotor>();
        c.pauseButton.onClick.Invoke();
        Assert.True(((PauseState)machine.currentState).parameter.canSave && !Shown(c.underwaterOverlay) && !motor.enabled);
        machine.PopState();
        Assert.True(Shown(c.underwaterOverlay) && motor.enabled);
        // 0.8 is past nightStartTime 0.75, so pausing now must not allow saving.
        sun.currentTimeOfDay = 0.8f;
        c.pauseButton.onClick.Invoke();
        Assert.False(((PauseState)machine.currentState).parameter.canSave);
    }

    [Fact]
    public void ActionButtonsFollowCombatExplorationAndDeveloperMode()
    {
        var state = Start(0.1f, true);
        // Action buttons follow GameplayActionButton order: 1 is dig, 2 attack, 3 move mode and 4
        // fall.
        state.CombatUI();
        Assert.Equal((false, true, true, true), (Shown(c.actionButtons[1]), c.actionButtons[2].interactable, Shown(c.actionButtons[3]), Shown(c.actionButtons[4])));
        state.ExplorationUI();
        Assert.Equal((true, false), (Shown(c.actionButtons[1]), c.actionButtons[2].interactable));
        c.hideUIButton.onClick.Invoke();
        // HUDGO and hungerGO must shrink too, not only the action buttons that
        // GameplayState.DevHideUI zeroes.
        Assert.Equal((Vector3.zero, Vector3.zero, Vector3.zero), (c.HUDGO.transform.localScale, c.hungerGO.transform.localScale, c.actionButtons[0].transform.localScale));
    }

    [Fact]
    public void EaseKeepsItsEndsAndClampsTPastOne() =>
        Assert.Equal((0.75f, 0f), (Easing.Ease(EaseType.InOutBounce, 0.75f, 0, 0), Easing.Ease(EaseType.InOutBounce, 0.75f, 0, 1.33f)));
}
