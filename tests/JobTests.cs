using Common.Managers;
using Common.Managers.States;
using Gameplay;
using GameUI;
using States;
using UnityEngine;
using Xunit;

// One class, so the tests run one at a time: the scene is static.
public class JobTests
{
    static GameplayStateConnector c => Object.FindObjectOfType<GameplayStateConnector>();

    static SurvivalGameplayState Start()
    {
        Scene.Build();
        Manager.Get<StateMachineManager>().PushState<SurvivalGameplayState>(null);
        return Object.FindObjectOfType<SurvivalGameplayState>();
    }

    [Fact]
    public void StartShowsTheHudByItsFlagsAndHidesWeaponsByDay()
    {
        Start();
        Assert.True(c.HUDGO.activeSelf);
        Assert.True(c.hungerGO.activeSelf);
        Assert.True(c.arrowsAnimator.gameObject.activeSelf);
        Assert.False(c.armorAnimator.gameObject.activeSelf);
        Assert.False(c.shootingPanel.activeSelf);
        Assert.False(c.leftWeaponButton.gameObject.activeSelf);
        Assert.False(c.rightWeaponButton.gameObject.activeSelf);
    }
}
