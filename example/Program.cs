using Common.Managers;
using Common.Managers.States;
using Gameplay;
using GameUI;
using States;
using UnityEngine;
using UnityEngine.UI;

Scene.Build();
var machine = Manager.Get<StateMachineManager>();
machine.PushState<SurvivalGameplayState>(null);
var sun = Object.FindObjectOfType<SunController>();
var c = Object.FindObjectOfType<GameplayStateConnector>();
string Value(Animator counter) => counter.GetComponentInChildren<Text>().text;

var hour = "";
for (var frame = 0; frame < sun.secondsInFullDay * 10; frame++)
{
    Host.Frame(0.1f);
    if (machine.currentState is TutorialState)
        machine.PopState();
    if (c.timeText.text[..2] == hour)
        continue;
    hour = c.timeText.text[..2];
    var popup = c.popupNight.activeSelf ? "night" : c.popupDay.activeSelf ? "day" : "-";
    System.Console.WriteLine($"{c.timeText.text} {Manager.Get<SurvivalManager>().SurvivalTimeOfDay(),-5} hp {Value(c.hpAnimator)} armor {Value(c.armorAnimator)}"
        + $" arrows {Value(c.arrowsAnimator)} hunger {c.hungerText.text} popup {popup,-5} shooting panel {(c.shootingPanel.activeSelf ? "on" : "off")}");
}
