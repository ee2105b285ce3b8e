/*
 * Builds the scene in code, starts survival gameplay and runs one in-game day of 0.1 s frames,
 * printing the HUD values whenever the shown hour changes. Scene.Build makes the managers, the HUD
 * canvas and the player, and returns the HUD connector that the loop reads. Scene.Run advances
 * Host frames and closes any tutorial. Build has to run first, because PushState and Manager.Get
 * find their objects by searching the scene.
 */
using System.Linq;
using Common.Behaviours;
using Common.Crosspromo;
using Common.Managers;
using Common.Managers.States;
using Common.Managers.States.UI;
using Gameplay;
using GameUI;
using States;
using UnityEngine;
using UnityEngine.UI;

var c = Scene.Build();
Manager.Get<StateMachineManager>().PushState<SurvivalGameplayState>(null);
var sun = Object.FindObjectOfType<SunController>();
string Value(Animator counter) => counter.GetComponentInChildren<Text>().text;

var hour = "";
// Time.time starts at 0 after NewScene and each pass is one frame, so the 240-second day takes
// about 2400 passes.
while (Time.time < sun.secondsInFullDay)
{
    Scene.Run(0.1f);
    // Compares the two hour digits of the hh:mm text, so one line prints per in-game hour.
    if (c.timeText.text[..2] == hour)
        continue;
    hour = c.timeText.text[..2];
    // The sun starts at 0.3 of a day, so the first line reads about 07:12 and DAY, since 0.25 <=
    // 0.3 < 0.75.
    System.Console.WriteLine($"{c.timeText.text} {Manager.Get<SurvivalManager>().SurvivalTimeOfDay(),-5} hp {Value(c.hpAnimator)} armor {Value(c.armorAnimator)}"
        + $" arrows {Value(c.arrowsAnimator)} hunger {c.hungerText.text} popup {(c.popupNight.activeSelf ? "night" : c.popupDay.activeSelf ? "day" : "-"),-5} shooting panel {(c.shootingPanel.activeSelf ? "on" : "off")}");
}

// The Unity scene, made in code; its sprites are blank placeholders.
public static class Scene
{
    /// <summary>
    /// Creates the managers, HUD and player with the values the printed output and the tests depend
    /// on, and returns the HUD connector.
    /// </summary>
    public static GameplayStateConnector Build()
    {
        // Clears objects, coroutines and time, so each rebuild (the tests make one per test)
        // starts from zero.
        Host.NewScene();
        var managers = new GameObject("Managers");
        foreach (var type in new[] { typeof(StateMachineManager), typeof(SurvivalManager), typeof(CrosspromoManager), typeof(DeveloperModeBehaviour), typeof(PauseState), typeof(TutorialState) })
            managers.AddComponent(type);
        var survival = managers.AddComponent<SurvivalGameplayState>();
        survival.hungerActivated = survival.arrowsActivated = true;

        var sun = managers.AddComponent<SunController>();
        sun.dayStartTime = 0.25f;
        sun.nightStartTime = 0.75f;
        sun.secondsInFullDay = 240;
        sun.currentTimeOfDay = 0.3f;

        var c = Add<GameplayStateConnector>("Canvas");
        managers.AddComponent<CanvasManager>().canvas = c.gameObject.AddComponent<Canvas>();
        // Gives each public field declared on the connector itself an object named after the
        // field. Inherited fields such as name and enabled are skipped. Sprites and the button
        // array are filled below.
        foreach (var field in c.GetType().GetFields().Where(f => f.DeclaringType == c.GetType() && f.FieldType != typeof(Sprite) && !f.FieldType.IsArray))
        {
            var child = new GameObject(field.Name);
            field.SetValue(c, field.FieldType == typeof(GameObject) ? child : child.AddComponent(field.FieldType));
        }
        foreach (var counter in new[] { c.hpAnimator, c.armorAnimator, c.arrowsAnimator })
            Add<Text>("Value", counter.transform);
        Add<Image>("Icon", c.hpAnimator.transform).sprite = c.defaultHpSprite = new Sprite();
        c.attackButtonImage.sprite = c.tankHpSprite = new Sprite();
        // Enum.GetNames lists the members in value order, so actionButtons[(int)button] reaches
        // the matching button.
        c.actionButtons = System.Enum.GetNames<GameplayActionButton>().Select(n => Add<Button>(n)).ToArray();
        c.crosshairNight.AddComponent<Image>();
        c.outOfRange.AddComponent<Text>();
        new GameObject("Rotate").transform.SetParent(c.onHitOverlay.transform, false);
        c.grenadeIndicator.AddComponent<Image>();
        c.grenadeIndicator.AddComponent<GrenadeIndicatorController>();
        // Kept out of the scene list, it gets no Update and FindObjectOfType skips it.
        // Object.Instantiate adds a copy back to the scene.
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
        return c;
    }

    // Frames of 0.1 s, closing the tutorial as a player would.
    public static void Run(float seconds)
    {
        var machine = Manager.Get<StateMachineManager>();
        // The 0.01 s margin absorbs float drift: Run(0.3f) gives three frames and Run(0) gives
        // none.
        for (; seconds > 0.01f; seconds -= 0.1f)
        {
            Host.Frame(0.1f);
            if (machine.currentState is TutorialState)
                machine.PopState();
        }
    }

    static T Add<T>(string name, Transform parent = null) where T : Component
    {
        var child = new GameObject(name);
        child.transform.SetParent(parent, false);
        return child.AddComponent<T>();
    }
}
