/*
 * Builds and owns the game's top-level panels, widgets and buttons as properties of one EZData
 * context. The constructor creates each control and puts a subset into ControlList. CloseAllWindow
 * hides that subset, and the Init coroutine initializes it after five controls that are
 * initialized first by hand. OpenPanelsList is a second list, which CloseAllOpenedPanels hides.
 * Init yields between steps, so the setup work is spread over several resumptions.
 */
using EZData;
using System.Collections;
using System.Collections.Generic;
using Action = System.Action;

public class Ui : Context
{
    /// <summary>
    /// The order of ControlList is the order in which Init initializes the controls. Controls left
    /// out of it are neither hidden by CloseAllWindow nor initialized by the loop in Init.
    /// </summary>
    public readonly List<Control> ControlList = new List<Control>();
    public readonly List<Control> OpenPanelsList = new List<Control>();

    public Ui()
    {
        Common = new CommonPanel();
        BottomPanel = new BottomPanel();
        // UpPanel is the only control taken from the IoC container rather than created directly.
        UpPanel = IoCSetup.Resolve<UpPanel>();
        ResourcesPanel = new ResourcesPanel();
        AllianceResourcesPanel = new AllianceResourcesPanel();
        NotificationsWidget = new NotificationsWidget();
        BankPanelHelper = new BankPanelHelper();
        BookmarksPanel = new BookmarksPanel();
        ItemsPanel = new ItemsPanel();
        TrainPanel = new TrainPanel();
        // The load screen starts visible, while the other controls keep their own defaults.
        LoadScreenPanel = new LoadScreenPanel { Visible = true };
        FirstGamePanel = new FirstGamePanel();
        // Resources is a second ResourcesPanel instance, separate from the one held by the
        // ResourcesPanel property.
        Resources = new ResourcesPanel();
        ProgressWidget = new ProgressWidget();
        Waiting = new WaitingPanel();
        NewHeroLevel = new NewHeroLevelPanel();
        Master = new MasterWidget();
        LeftPanel = new LeftPanel();
        BoostButton = new BoostButton();
        EngineeringWorksButton = new EngineeringWorksButton();
        ForeignMarchButton = new ForeignMarchButton();
        AllianceHelpButton = new AllianceHelpButton();
        UserMarchButton = new UserMarchButton();
        UserCampButton = new UserCampButton();
        MapButton = new MapButton();
        AssaultButton  = new AssaultButton();
        InputBlockerPanel = new InputBlockerPanel();
        KingdomMapLoadingBar = new KingdomMapLoadingBar();

        ControlList.Add(InputBlockerPanel);
        ControlList.Add(UpPanel);
        ControlList.Add(BottomPanel);
        ControlList.Add(Common);
        ControlList.Add(NotificationsWidget);
        ControlList.Add(BankPanelHelper);
        ControlList.Add(ItemsPanel);
        ControlList.Add(TrainPanel);
        ControlList.Add(LoadScreenPanel);
        ControlList.Add(FirstGamePanel);
        ControlList.Add(ProgressWidget);
        ControlList.Add(Waiting);
        ControlList.Add(Master);
        ControlList.Add(NewHeroLevel);
        ControlList.Add(ForeignMarchButton);
        ControlList.Add(AllianceHelpButton);
        ControlList.Add(UserMarchButton);
        ControlList.Add(UserCampButton);
        ControlList.Add(KingdomMapLoadingBar);

        ControlList.Add(AssaultButton);
    }

    public CommonPanel Common { get; private set; }

    public ResourcesPanel ResourcesPanel { get; private set; }

    public AllianceResourcesPanel AllianceResourcesPanel { get; private set; }
    
    public UpPanel UpPanel { get; private set; }

    public BottomPanel BottomPanel { get; private set; }

    public NotificationsWidget NotificationsWidget { get; private set; }

    public BookmarksPanel BookmarksPanel { get; private set; }

    public ItemsPanel ItemsPanel { get; private set; }

    public TrainPanel TrainPanel { get; private set; }
    
    public LoadScreenPanel LoadScreenPanel { get; private set; }

    public FirstGamePanel FirstGamePanel { get; private set; }

    public ResourcesPanel Resources { get; private set; }

    public ProgressWidget ProgressWidget { get; private set; }

    public WaitingPanel Waiting { get; private set; }

    public MasterWidget Master { get; private set; }

    public LeftPanel LeftPanel { get; private set; }

    public BoostButton BoostButton { get; private set; }

    public EngineeringWorksButton EngineeringWorksButton { get; private set; }

    public ForeignMarchButton ForeignMarchButton { get; private set; }

    public AllianceHelpButton AllianceHelpButton { get; private set; }

    public UserMarchButton UserMarchButton { get; private set; }

    public UserCampButton UserCampButton { get; private set; }

    public MapButton MapButton { get; private set; }

    public AssaultButton AssaultButton { get; private set; }

    public NewHeroLevelPanel NewHeroLevel { get; private set; }
    
    public InputBlockerPanel InputBlockerPanel { get; private set; }

    public BankPanelHelper BankPanelHelper { get; private set; }

    public KingdomMapLoadingBar KingdomMapLoadingBar { get; private set; }

    public void CloseAllWindow()
    {
        for (var i = 0; i < ControlList.Count; i++)
        {
            ControlList[i].Visible = false;
        }
    }

    /// <summary>
    /// Hides each control in OpenPanelsList but leaves the list contents unchanged.
    /// </summary>
    public void CloseAllOpenedPanels()
    {
        for(var i = 0; i < OpenPanelsList.Count; i++)
        {
            OpenPanelsList[i].Visible = false;
        }
    }

    /// <summary>
    /// When run as a Unity coroutine, each yield return null defers the rest of the work to a later
    /// frame.
    /// </summary>
    public IEnumerator Init()
    {
        // These five controls are outside ControlList, so they are initialized one at a time here.
        // AllianceResourcesPanel.Init also subscribes to game events and reads CoreBase.Game.
        ResourcesPanel.Init();
        yield return null;

        LeftPanel.Init();
        yield return null;

        BoostButton.Init();
        yield return null;
        EngineeringWorksButton.Init();
        yield return null;
        
        AllianceResourcesPanel.Init();
        yield return null;

        for(var i = 0; i < ControlList.Count; i++)
        {
            var control = ControlList[i];
            control.Init();

            // The loop yields after indices 0, 3, 6 and so on. With the 20 controls in the list,
            // that is seven yields: control 0 runs alone, then controls run in groups of three,
            // and 19 runs after the last yield with no trailing pause.
            if (i % 3 == 0)
            {
                yield return null;
            }
        }

        // This runs after NewHeroLevel's own Init, so when IsFast is false it overrides any
        // visibility that Init set.
        if (!CoreBase.Game.IsFast)
        {
            NewHeroLevel.Visible = false;
        }
    }
}
