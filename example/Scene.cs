using System.Linq;
using Common.Behaviours;
using Common.Crosspromo;
using Common.Managers.States;
using Common.Managers.States.UI;
using Gameplay;
using GameUI;
using States;
using UnityEngine;
using UnityEngine.UI;

// What the Unity scene would hold, made in code; its sprites are blank placeholders.
public static class Scene
{
    public static void Build()
    {
        Host.NewScene();
        var managers = new GameObject("Managers");
        managers.AddComponent<StateMachineManager>();
        managers.AddComponent<SurvivalManager>();
        managers.AddComponent<CrosspromoManager>();
        managers.AddComponent<DeveloperModeBehaviour>();
        var survival = managers.AddComponent<SurvivalGameplayState>();
        survival.hungerActivated = survival.arrowsActivated = true;
        managers.AddComponent<PauseState>();
        managers.AddComponent<TutorialState>();

        var sun = managers.AddComponent<SunController>();
        sun.dayStartTime = 0.25f;
        sun.nightStartTime = 0.75f;
        sun.secondsInFullDay = 240;
        sun.currentTimeOfDay = 0.3f;

        var canvas = Add<Canvas>("Canvas");
        managers.AddComponent<CanvasManager>().canvas = canvas;
        var c = canvas.gameObject.AddComponent<GameplayStateConnector>();
        c.HUDGO = new GameObject("HUD");
        c.hpAnimator = Counter("Hp");
        c.armorAnimator = Counter("Armor");
        c.arrowsAnimator = Counter("Arrows");
        c.defaultHpSprite = c.hpAnimator.GetComponentInChildren<Image>().sprite = new Sprite();
        c.tankHpSprite = new Sprite();
        c.timeText = Add<Text>("Time");
        c.hungerText = Add<Text>("Hunger");
        c.hungerGO = c.hungerText.gameObject;
        c.crosshairDay = new GameObject("CrosshairDay");
        c.crosshairNight = Add<Image>("CrosshairNight").gameObject;
        c.shootingPanel = new GameObject("ShootingPanel");
        c.leftWeaponButton = Add<Button>("LeftWeapon");
        c.rightWeaponButton = Add<Button>("RightWeapon");
        c.actionButtons = System.Enum.GetNames<GameplayActionButton>().Select(n => Add<Button>(n)).ToArray();
        c.attackButtonImage = c.actionButtons[(int)GameplayActionButton.ATTACK_BUTTON].gameObject.AddComponent<Image>();
        c.attackButtonImage.sprite = new Sprite();
        c.attackButton = c.attackButtonImage.gameObject.AddComponent<HoldButton>();
        c.attackButtonCooldown = Add<Image>("Cooldown");
        c.outOfRange = Add<Text>("OutOfRange").gameObject;
        c.popupDay = new GameObject("PopupDay");
        c.popupNight = new GameObject("PopupNight");
        c.iconSun = new GameObject("IconSun");
        c.iconNight = new GameObject("IconNight");
        c.survivalAnalog = new GameObject("Analog");
        c.underwaterOverlay = Add<Image>("Underwater");
        c.onHitOverlay = Add<CanvasGroup>("OnHit");
        new GameObject("Rotate").transform.SetParent(c.onHitOverlay.transform, false);
        c.pauseButton = Add<Button>("Pause");
        c.hideUIButton = Add<Button>("HideUI");
        c.grenadeIndicator = Add<GrenadeIndicatorController>("GrenadeIndicator").gameObject;
        c.grenadeIndicator.AddComponent<Image>();
        Host.scene.Remove(c.grenadeIndicator); // a prefab, not in the scene

        var player = new GameObject("Player");
        var health = player.AddComponent<Health>();
        health.hp = health.maxHp = 100;
        var armor = player.AddComponent<Armor>();
        armor.value = armor.maxValue = 50;
        player.AddComponent<Inventory>().quantities = new[] { 32 };
        var armed = player.AddComponent<ArmedPlayer>();
        armed.weapons.Add(Add<Weapon>("Bow", player.transform));
        armed.weapons.Add(Add<Weapon>("Crossbow", player.transform));
        armed.weapons[1].gameObject.SetActive(false);
        player.AddComponent<SurvivalAnalogInput>();
        player.AddComponent<CharacterMotor>();
        player.AddComponent<Hunger>().secondsToStarve = 480;
        Add<Camera>("Main Camera", player.transform);
    }

    static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent, false);
        return child.AddComponent<T>();
    }

    static Animator Counter(string name)
    {
        var counter = Add<Animator>(name);
        Add<Image>("Icon", counter.transform);
        Add<Text>("Value", counter.transform);
        return counter;
    }
}
