/*
 * Shows reward and text notifications one at a time in a panel that slides up, holds with a
 * draining progress bar, then slides down. A bound collection is the queue: a new insert is shown
 * at once only while the panel is Free, and after each collapse the front item of the collection
 * is shown next. The cycle runs Expand, then a delayed Collapse, then a delayed
 * TryToShowNextNotification. Both delays share one named wait, so either can be cancelled. Before
 * expanding, the present icons and text lines are filled from the item and fitted to the clip
 * panel's width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class NotificationPanel : MonoBehaviour
{
    /// <summary>
    /// One name serves every delayed step, so StopSuspendedAction cancels whichever one is waiting,
    /// the pending collapse or the pending next show.
    /// </summary>
    private const string CoroutineName = "NotificationPanel:Coroutine";

    /// <summary>
    /// Free means no cycle is running; Expanded is set as soon as the expand tween starts and lasts
    /// until the collapse tween ends; Hidden covers the pause before the next item.
    /// </summary>
    private State _state;
    /// <summary>
    /// Chooses the longer pause after a collapse the user forced; it is cleared when Collapse finds
    /// nothing to collapse.
    /// </summary>
    private bool _isLastCollapseForce;

    public GameObject HideArrow;
    public GameObject ItemsCounter;
    public GameObject DetailArrow;
    public AnimationCurve ExpandCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f, 0.0f, 1.0f), new Keyframe(1f, 1f, 1f, 0.0f));
    public AnimationCurve CollapseCurve = new AnimationCurve(new Keyframe(0.0f, 0.0f, 0.0f, 1.0f), new Keyframe(1f, 1f, 1f, 0.0f));

    public GameObject SimpleNotification;
    public GameObject PresentsNotification;

    public UILabel SimpleTextContainer;

    public UILabel UnitsLabel;

    public UISprite ProgresSprite;

    /// <summary>
    /// Fixed slots by index: 0 stamina, 1 money, 1 plus the resource value for resources, 7 energy,
    /// 8 vendor coins, 9 production speedup, 10 counselor stamina.
    /// </summary>
    public List<NotificationPresentItem> PresentsList;
    public UITable PresentsTable;
    public UILabel PresentsLabel;
    public UIPanel PresentsTrimPanel;
    public UILabel UnitsDotsLabel;
    public UILabel PresentsDotsLabel;

    /// <summary>
    /// Width of the trim panel as laid out at Awake, the reference for every overflow test.
    /// </summary>
    private float _clipPanelWidth;

    public float TweenDuration = 0.5f;

    public float ShowDuration = 3.0f;
    public float DefaultWaitDuration = 0.5f;
    public float AfterForceCloseDuration = 1.0f;
    
    private EZData.Collection<NotificatonItem> _privateItems = new EZData.Collection<NotificatonItem>(false);

    public NotificatonItem CurrentItem;

    /// <summary>
    /// Time the last expand finished; Update drains the progress bar from this moment.
    /// </summary>
    private float _lastTimer;

    /// <summary>
    /// Drag totals since OnDragStart, read by OnDragEnd.
    /// </summary>
    private float _dx;
    private float _dy;

    /// <summary>
    /// The binding replaces this with its bound collection; when the panel picks the next item
    /// itself, it takes the item at index 0.
    /// </summary>
    public EZData.Collection<NotificatonItem> Items
    {
        get { return _privateItems; }
        set { _privateItems = value; }
    }

    protected void Awake()
    {
        _state = State.Free;
        _isLastCollapseForce = false;
        _clipPanelWidth = PresentsTrimPanel.width;
    }

    private void Collapse()
    {
        // Collapses only from Expanded; otherwise the force flag is dropped so that a later
        // natural collapse uses the default pause.
        if(_state != State.Expanded)
        {
            _isLastCollapseForce = false;
            return;
        }

        // Slides from the current position down to y -115; the state stays Expanded until
        // OnCollapseComplete runs.
        Tween(new Vector3(0, -115, 0), CollapseCurve, OnCollapseComplete);
    }

    public void ForceCollapse()
    {
        _isLastCollapseForce = true;
        // Cancels the scheduled Collapse so it cannot fire after this one.
        StopSuspendedAction();
        Collapse();
    }

    private void OnCollapseComplete()
    {
        if (CurrentItem != null)
        {
            CurrentItem.DoExpired();
        }

        _state = State.Hidden;

        // Forced collapses wait AfterForceCloseDuration (1.0 s by default), others
        // DefaultWaitDuration (0.5 s), before the front item is shown or the panel goes Free.
        DoSuspendedAction(_isLastCollapseForce ? AfterForceCloseDuration: DefaultWaitDuration, TryToShowNextNotification);
    }

    private void ShowNotification(NotificatonItem item = null)
    {
        // An explicit item wins; otherwise the front of Items, or null when Items is empty.
        CurrentItem = item ?? (Items.Count > 0 ? CurrentItem = Items.GetItem(0) : null);
        if (CurrentItem != null)
        {
            // Hides every slot and resets the table to 10 columns so nothing from the previous
            // item remains.
            HideAllPresents();
            ShowPresentsFromItem(CurrentItem);
        }

        if (SimpleTextContainer != null)
        {
            SimpleTextContainer.text = CurrentItem != null ? CurrentItem.Text : string.Empty;
        }

        // Runs after the content is filled so that the measured bounds belong to the new item.
        ClipNotificationContent();

        Expand();
    }

    private void ClipNotificationContent()
    {
        var trimBounds = NGUIMath.CalculateRelativeWidgetBounds(PresentsTable.transform);
        // Compares the diagonal of the table bounds plus a 15 unit margin with the panel width;
        // e.g. a diagonal of 690 against 700 gives 705 > 700, so the icons clip.
        var clipPresents = Vector3.Distance(trimBounds.min, trimBounds.max) + 15f > _clipPanelWidth;

        PresentsDotsLabel.text = clipPresents ? "[ffe49c]...[-]" : string.Empty;

        var clipUnits = UnitsLabel.width + 15f > _clipPanelWidth;

        UnitsDotsLabel.text = clipUnits ? "[ffe49c]...[-]" : string.Empty;

        if (clipPresents || clipUnits)
        {
            PresentsTrimPanel.clipping = UIDrawCall.Clipping.SoftClip;
        }
        else
        {
            PresentsTrimPanel.clipping = UIDrawCall.Clipping.None;
        }

        // When the units line has text, the icons keep the soft clip and dots instead of being
        // rewrapped.
        if (clipPresents && UnitsLabel.text.Length == 0)//Если текст о юнитах показан то подравнять не получется, он собвстенно пуст
        {
            RepositionPresents(clipPresents);
        }
        
        // Final layout pass with whatever column count is now set.
        PresentsTable.repositionNow = true;
        PresentsTable.Reposition();
    }

    private void RepositionPresents(bool clipPresents)
    {
        // Rewrapping replaces clipping, so the dots and soft clip set earlier are cleared even if
        // one column still overflows.
        PresentsDotsLabel.text = string.Empty;
        PresentsTrimPanel.clipping = UIDrawCall.Clipping.None;

        // Each pass removes one column, which wraps the presents onto more rows, until the
        // measured bounds fit or one column is left.
        while (clipPresents && PresentsTable.columns > 1)
        {
            PresentsTable.columns -= 1;
            // The table must be repositioned before it is measured, or the bounds would still
            // reflect the old column count.
            PresentsTable.repositionNow = true;
            PresentsTable.Reposition();
            
            var trimBounds = NGUIMath.CalculateRelativeWidgetBounds(PresentsTable.transform);
            clipPresents = Vector3.Distance(trimBounds.min, trimBounds.max) + 15f > _clipPanelWidth;
        }
    }
	
    private void TryToShowNextNotification()
    {
        // With nothing queued the panel returns to Free, so the next insert is shown at once.
        if (Items.Count == 0)
        {
            _state = State.Free;
            return;
        }

        ShowNotification();
    }
	
	/// <summary>
	/// Items inserted during a cycle are not shown here; they stay in Items until a collapse picks
	/// up the front item.
	/// </summary>
	public void TryToShowNotification(NotificatonItem notificatonItem)
    {
        if (_state == State.Free)
        {
            ShowNotification(notificatonItem);
        }
    }

	private void HideAllPresents()
	{
		foreach (var present in PresentsList)
		{
			present.gameObject.SetActive(false);
		}

	    // Starting from 10 columns gives RepositionPresents its full range to shrink from.
	    PresentsTable.columns = 10;
        PresentsTable.Reposition();
		
		if (UnitsLabel)
		{
			UnitsLabel.text = string.Empty;
		}

	    if (PresentsLabel)
	    {
	        PresentsLabel.text = string.Empty;
	    }
	}

	private void ShowPresentsFromItem(NotificatonItem item)
    {
        if (item == null)
        {
            return;
        }
		
        // Both containers are needed; without them the item's presents are not shown.
        if (!SimpleNotification || !PresentsNotification)
        {
            return;
        }

		if (PresentsLabel)
		{
			PresentsLabel.text = Language.Tasks_Dialog.Reward;
		}

        // Exactly one container is active; a non-present item shows only its text.
        SimpleNotification.SetActive(!item.IsPresent);
        PresentsNotification.SetActive(item.IsPresent);
        if (!item.IsPresent)
        {
            return;
        }

		bool hasAnyPresets = false;
		// Items are summed per id so duplicates show once; e.g. two entries for id 5 with values 2
		// and 3 give one entry with 5.
		Dictionary<int, int> itemsToShow = new Dictionary<int, int>();
        foreach (PresentData data in item.PresentsList)
        {
            switch (data.Type)
            {
                case PresentType.Stamina:
						// игнорируем отображение этого ресурса есиль это не консультант
	                    bool show = true;
	                    var isCounsel = false;
						isCounsel = data.IsCounselor;
						// Counselor stamina is hidden only when the game and user exist and the
						// current city has no active counselor.
						if (isCounsel && CoreBase.Game != null && CoreBase.Game.User != null && CoreBase.Game.User.CurrentCity.ActiveCounselor == null)
						{
						    show = false;
						}

	                    if (show)
	                    {
		                    int itemIndex = isCounsel ? 10 : 0;
		                    PresentsList[itemIndex].gameObject.SetActive(true);
		                    PresentsList[itemIndex].SetValue(Helper.FormatAwardValueWithSeparator(data.Value));
							hasAnyPresets = true;
	                    }
	                break;

					case PresentType.Money:
						PresentsList[1].gameObject.SetActive(true);
						PresentsList[1].SetValue(Helper.FormatAwardValueWithSeparator(data.Value));
						hasAnyPresets = true;
					break;

                    case PresentType.Item:
                        if (!itemsToShow.ContainsKey(data.ItemId))
                        {
                            itemsToShow[data.ItemId] = 0;
                        }
                        itemsToShow[data.ItemId] += (int)data.Value;
                    break;
                
                case PresentType.Resource:
                        // Resources take the slots after money, at index 1 plus the resource
                        // value.
                        PresentsList[(int)(1 + data.Resource)].SetValue(Helper.FormatAwardValueWithSeparator(data.Value));
                        PresentsList[(int)(1 + data.Resource)].gameObject.SetActive(true);
						hasAnyPresets = true;
                    break;
					
					case PresentType.Unit:
						// Text rewards build up in UnitsLabel with NGUI markup: [rrggbb] opens a
						// color, [-] closes it, and two spaces separate entries.
						UnitsLabel.text += "[dca563]" + Language.Units.Name[(int)data.UnitId].Value +"[-] [ffe49c]" + Helper.FormatAwardCountWithSeparator(data.Value)+ "[-]  ";
						break;

					case PresentType.Material:
						UnitsLabel.text += "[dca563]" + Language.Materials.Name[data.MaterialId].Value + "[-] [" + GetColorByItemClass(data.MaterialClassType) + "](" + Language.Forge_Dialog.Material_Types[(int)data.MaterialClassType] + ")[-] [ffe49c]" + Helper.FormatAwardCountWithSeparator(data.Value) + "[-]  ";
						break;

					case PresentType.Stone:
						UnitsLabel.text += "[dca563]" + Language.Jewellery_Dialog.StoneName[data.JewelryType].Value + "[-] [" + GetColorByItemClass(data.MaterialClassType) + "](" + StoneProvider.JewelProvider.TextProvider.ClassName(data.MaterialClassType) +  ")[-] [ffe49c]" + Helper.FormatAwardCountWithSeparator(data.Value) + "[-]  ";
						break;

                    case PresentType.Rune:
                        UnitsLabel.text += "[dca563]" + CoreBase.Game.Dictionary.Runes[data.RuneType].Name + "[-] [" + GetColorByItemClass(data.MaterialClassType) + "](" + StoneProvider.RuneProvider.TextProvider.ClassName(data.MaterialClassType) + ")[-] [ffe49c]" + Helper.FormatAwardCountWithSeparator(data.Value) + "[-]  ";
                        break;

                    case PresentType.RuneFragment:
                        UnitsLabel.text += "[dca563]" + CoreBase.Game.Dictionary.RuneFragments[data.RuneFragmentType].Name + "[-] [ffe49c]" + Helper.FormatAwardCountWithSeparator(data.Value) + "[-]  ";
                        break;

                // Energy and vendor coins show icons without setting hasAnyPresets, so on their
                // own they leave the text line at y -42 with height 58.
                case PresentType.Energy:
                    PresentsList[7].gameObject.SetActive(true);
                    PresentsList[7].SetValue(Helper.FormatAwardValueWithSeparator(data.Value));
                    break;

                case PresentType.VendorCoins:
                    PresentsList[8].gameObject.SetActive(true);
                    PresentsList[8].SetValue(Helper.FormatAwardValueWithSeparator(data.Value));
                    break;
					
					case PresentType.ProductionSpeedup:
						PresentsList[9].gameObject.SetActive(true);
						PresentsList[9].SetValue(Helper.FormatAwardValueWithSeparator(data.Value));
						hasAnyPresets = true;
						break;

                default:
                    break;
            }
        }

		foreach (int itemId in itemsToShow.Keys)
		{
			string itemName = "[dca563]" + Language.Items.Name[itemId].Value + "[-] [ffe49c]" + Helper.FormatAwardCountWithSeparator(itemsToShow[itemId]) + "[-]  ";

			UnitsLabel.text += itemName;
		}

        foreach (ArmorData data in item.ArmorsList)
        {
            string itemName = "[dca563]" + Language.Armors.Armors_Name[data.Id].Value + "[-] [" + GetColorByItemClass(data.ClassType) + "](" + Language.Armors.Armors_Types[(int)data.ClassType] + ")  ";

            UnitsLabel.text += itemName;
        }

		// With hasAnyPresets, the text line sits at y -79 with height 29; otherwise it sits at y
		// -42 with height 58, and the dots label follows the same y.
		UnitsLabel.transform.localPosition = new Vector3(-270, hasAnyPresets ? -79 : -42);
        UnitsLabel.height = hasAnyPresets ? 29 : 58;
		UnitsDotsLabel.transform.localPosition = new Vector3(352, hasAnyPresets ? -79 : -42);

		PresentsTable.repositionNow = true;
        PresentsTable.Reposition();
		
	}


    /// <summary>
    /// Hex colors for NGUI markup by class; unknown classes fall back to white.
    /// </summary>
    private string GetColorByItemClass(MaterialClassType classType)
    {
        switch (classType)
        {
            case MaterialClassType.Legendary:
                return "efba00";
            case MaterialClassType.Epic:
                return "84268f";
            case MaterialClassType.Magic:
                return "1860aa";
            case MaterialClassType.Unusual:
                return "46870d";
            case MaterialClassType.Usual:
                return "ffffff";
            case MaterialClassType.Simple:
                return "7d7d7d";
            default:
                return "ffffff";
        }
    }

    private void Expand()
    {
        if (_state == State.Expanded)
        {
            return;
        }

        // The bar starts full; Update drains it only once OnExpandComplete records the start time.
        ProgresSprite.fillAmount = 1;

        Tween(new Vector3(0, 10, 0), ExpandCurve, OnExpandComplete);
        // Set before the slide-in ends, so a drag during the tween can already force a collapse.
        _state = State.Expanded;
    }

    private void OnExpandComplete()
    {
        _lastTimer = Time.realtimeSinceStartup;
        DoSuspendedAction(ShowDuration, Collapse);
    }

    protected void Update()
    {
        var timer = Time.realtimeSinceStartup;
        var delta = timer - _lastTimer;

        // Uses unscaled real time; past ShowDuration the bar is left as it is.
        if (delta > ShowDuration)
        {
            return;
        }
        
        if (ProgresSprite != null)
        {
            // E.g. with ShowDuration 3 and 1.5 s elapsed, fill is 1 - 0.5 = 0.5.
            ProgresSprite.fillAmount = 1 - (delta / ShowDuration);
        }
    }

	private void Tween(Vector3 from, Vector3 to, AnimationCurve curve, Action finished = null)
    {
        // Each call adds its own TweenPosition, which runs the callback and then destroys itself
        // when it finishes.
        var tweener = gameObject.AddComponent<TweenPosition>();
		tweener.duration = TweenDuration;
        tweener.animationCurve = curve;
        tweener.from = from;
        tweener.to = to;

        tweener.onFinished.Add(new EventDelegate(() =>
        {
            if (finished != null)
            {
                finished();
            }
            Destroy(tweener);
        }));
    }

    private void Tween(Vector3 to, AnimationCurve curve, Action finished = null)
    {
        // Starts from the current local position, so the slide continues from wherever the panel
        // is.
        Tween(transform.localPosition, to, curve, finished);
    }

    public void OnDragStart()
    {
        _dx = 0;
        _dy = 0;
    }

    public void OnDrag(Vector2 delta)
    {
        _dx += delta.x;
        _dy += delta.y;
    }

    public void OnDragEnd()
    {
        // Only a mostly vertical downward swipe counts; e.g. dx 30 and dy -40 collapse, dx 150 or
        // dy -5 do not.
        if ((_state == State.Expanded) && (Math.Abs(_dx) < 100) && (_dy < -10))
        {
            ForceCollapse();
        }
    }
    
    public virtual void Clean()
    {
        // Cancels any pending delayed step and leaves state and position as they are.
        StopSuspendedAction();
    }

    private void DoSuspendedAction(float timer, Action action)
    {
        Helper.Wait(timer, action, CoroutineName, false);
    }

    private void StopSuspendedAction()
    {
        Helper.StopWait(CoroutineName);
    }

    private enum State
    {
        Hidden,
        Expanded,
        Free
    }
}
