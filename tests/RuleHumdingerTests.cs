using UnityEngine;
using Xunit;

/// <summary>A humdinger fires while enabled, with energy, cooled down and time running.</summary>
public class RuleHumdingerTests : GameTest
{
    [Fact]
    public void ThrusterNeedsEnergyAndCooldownAndBurnsItsEnergy()
    {
        PlayerPrefs.SetInt("TUTORIAL_PHASE", 2);
        Assets.GameState.CurrentHumdingerIndex = 0; // the thruster: 0.1 a press, 0.4 a second, no recharge while firing, 1/3 a second after
        Do("load Game");
        Host.Run(0.5f);
        var controller = Host.Find<HumdingerController>()[0];
        var humdinger = controller.CurrentHumdinger;
        var energy = controller.HumdingerEnergy;
        System.Func<bool> press = () =>
        {
            Do("press LaunchPad");
            return humdinger.IsActivated;
        };

        Assert.False(press()); // not before the launch enables it
        controller.SetHumdingerEnabled(true);
        Assert.Equal(1f, energy.Energy);
        Assert.True(press());
        Assert.Equal(0.9f, energy.Energy, 3);
        Assert.Equal(1, Assets.GameStats.GetStatistic(Statistic.HumdingerActivations, Timeframe.InTotal));
        Host.Run(1f);
        Assert.Equal(0.5f, energy.Energy, 2);

        Do("release LaunchPad");
        Assert.False(humdinger.IsActivated);
        Host.Run(0.25f);
        Assert.False(press()); // cooling down for 0.5 s
        Host.Run(0.3f);
        Assert.Equal(0.5f + 0.55f / 3f, energy.Energy, 2);
        Do("click Pause");
        Assert.False(press());
        Do("click Resume");

        energy.Use(1f); // more than it holds: nothing taken
        Assert.Equal(0.5f + 0.55f / 3f, energy.Energy, 2);
        energy.Use(0.6f);
        Assert.False(press()); // under 0.1
        Host.Run(0.1f);
        Assert.True(press());
        Host.Run(0.2f); // burnt out
        Assert.False(humdinger.IsActivated);
        controller.SetHumdingerEnabled(false);
        controller.SetHumdingerEnabled(true); // the next launch
        Assert.Equal(1f, energy.Energy);
        Assert.Empty(Exceptions);
    }
}
