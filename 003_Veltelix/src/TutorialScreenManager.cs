/*
 * Holds a static set of preconfigured tutorial screens and decides which one is applied to the
 * panel. Show records the requested screen as active and applies it unless a forced screen is set.
 * ForceShow applies its screen at once and keeps later Show calls from displaying anything until
 * UnlockForceScreen, which re-applies the last active screen. ClearActiveScreens drops both
 * records and rebuilds every screen, which discards the captions, targets, positions and actions
 * set on them.
 */
using UnityEngine;

public static class TutorialScreenManager
{
    private static ITutorialScreen ActiveScreen;
    private static ITutorialScreen ForcedScreen;

    public static ObjectSelectionTutorialScreen SpotRectBorderScreen;
    public static ObjectSelectionTutorialScreen SpotRectBorderForceArrowDirectionScreen;
    public static ObjectSelectionTutorialScreen SpotRoundBorderScreen;
    public static ObjectSelectionTutorialScreen NewHeroLevelScreen;
    public static ObjectSelectionTutorialScreen SpotUnborderedScreen;
 
    public static SolidTutorialScreen ShadedTutorialScreen;
    public static SolidTutorialScreen TransparentSolidBlockedScreen;
    public static SolidTutorialScreen EmptyTutorialScreen;

    public static ObjectSelectionTutorialScreen TransparentObjectBlockedScreen;
    public static ObjectSelectionTutorialScreen TransparentObjectBlockedWithArrowScreen;

    public static ObjectSelectionTutorialScreen AdvisorUnborderedScreen;

    public static DialogTutorialScreen DialogTutorialScreen;
    public static IntroDialogTutorialScreen IntroDialogTutorialScreen;
    public static DialogTutorialScreenWithSpot DialogTutorialScreenWithSpot;


    static TutorialScreenManager()
    {
        CreateScreens();
    }

    private static void CreateScreens()
    {
        // The flags are arrow, rect, round, spot and blocker. This screen,
        // SpotRectBorderForceArrowDirectionScreen and NewHeroLevelScreen share the same flags; the
        // second differs only in its forced (0,0,180) arrow rotation.
        SpotRectBorderScreen = new ObjectSelectionTutorialScreen(true, true, false, true, true);
        SpotRectBorderForceArrowDirectionScreen = new ObjectSelectionTutorialScreen(true, true, false, true, true);
        SpotRectBorderForceArrowDirectionScreen.ForceArrowRotation(new Vector3(0, 0, 180));
        SpotRoundBorderScreen = new ObjectSelectionTutorialScreen(true, false, true, true, true);
        SpotUnborderedScreen = new ObjectSelectionTutorialScreen(true, false, false, true, true);
        NewHeroLevelScreen = new ObjectSelectionTutorialScreen(true, true, false, true, true);

        // This screen has the blocker on and no shading, while EmptyTutorialScreen has neither,
        // which makes its Show deactivate the panel.
        TransparentSolidBlockedScreen = new SolidTutorialScreen(false, true);
        TransparentObjectBlockedScreen = new ObjectSelectionTutorialScreen(false, false, false, false, true);
        TransparentObjectBlockedWithArrowScreen = new ObjectSelectionTutorialScreen(true, true, false, false, true);

        // This screen shows only the arrow, with no spot, effect or blocker.
        AdvisorUnborderedScreen = new ObjectSelectionTutorialScreen(true, false, false, false, false);

        ShadedTutorialScreen = new SolidTutorialScreen(true, true);
        EmptyTutorialScreen = new SolidTutorialScreen(false, false);

        DialogTutorialScreen = new DialogTutorialScreen();
        IntroDialogTutorialScreen = new IntroDialogTutorialScreen();
        DialogTutorialScreenWithSpot = new DialogTutorialScreenWithSpot();
    }

    public static void Show(ITutorialScreen screen)
    {
        // The screen is recorded even when a forced screen stops it from showing, so
        // UnlockForceScreen can apply it later.
        ActiveScreen = screen;
        if (ForcedScreen == null) { screen.Show(); }
    }

    public static void ForceShow(ITutorialScreen screen)
    {
        ForcedScreen = screen;
        // A new forced screen replaces the old one without re-showing anything in between.
        screen.Show();
    }

    public static void UnlockForceScreen()
    {
        if (ForcedScreen == null) { return; }
        ForcedScreen = null;
        // The active screen re-applies whatever settings it holds now, which may have changed
        // since it was requested.
        if (ActiveScreen != null) { ActiveScreen.Show(); }
    }

    public static void ClearActiveScreens()
    {
        ActiveScreen = null;
        ForcedScreen = null;
        // Rebuilding creates new instances in every static field, so fake actions, additional
        // actions and targets set by stages are gone afterwards.
        CreateScreens();
    }
}
