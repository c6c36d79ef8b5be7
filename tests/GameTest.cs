using System.Globalization;
using Facebook;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts a new game on the example's scene, with the static state a new run has.
/// </summary>
public abstract class GameTest
{
    protected GameTest()
    {
        // The culture the host's Main sets, under which prices are formatted.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        FB.Reset();
        SoundManager.soundOn = true;
        TimeManager.isPause = false;
        ProjectReferences.backCameraIsActive = false;
        ProjectReferences.currentProfile = 0;
        Scene.Build();
    }

    /// <summary>A culture that groups thousands with '.' and marks decimals with ','.</summary>
    protected static void UsePeriodForThousands()
    {
        CultureInfo culture = (CultureInfo)CultureInfo.InvariantCulture.Clone();
        culture.NumberFormat.CurrencyGroupSeparator = ".";
        culture.NumberFormat.CurrencyDecimalSeparator = ",";
        CultureInfo.CurrentCulture = culture;
    }

    protected static string Run(string command)
    {
        return Host.Run(command);
    }

    protected static GameObject Named(string name)
    {
        return Host.Named(name);
    }

    /// <summary>Runs the start until the title screen is up.</summary>
    protected static void StartGame()
    {
        Host.Frames(150);
    }

    /// <summary>From the start, loads the example's level and car through the cover.</summary>
    protected static void LoadLevel()
    {
        StartGame();
        Run("send GameManager LoadInterface Game");
        Host.Frames(150);
    }
}
