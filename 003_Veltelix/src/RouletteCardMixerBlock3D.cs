/*
 * Drives a roulette panel in which twelve 3D cards on a desk are flipped, gathered into a pile,
 * dealt back and picked to reveal an award. CreateControls loads the scene, builds the cards and
 * subscribes to the user manager's roulette events, and Clean destroys the scene and unsubscribes.
 * A mix spends a try on the server, then timed Helper.Wait callbacks move MixState through
 * Closing, PileIn and PileOutSwapping, while FrameUpdate runs the per-frame dealing until
 * WaitSelection. A tap then opens the hit card with the award stored by RouletteAwardHandler, and
 * GrabClick closes it and returns to Idle. Every MixState change is also published as BlockState
 * through BlockStateProperty.
 */
using System.Collections.Generic;
using System.Linq;
using Data;
using EZData;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

public class RouletteCardMixerBlock3D : DynamicControl
{
	private const string ScenePath = "GUI/Dynamics/Controls/Roulette/Scene";

	/// <summary>
	/// Cards are kept in creation order, so the card at row r, column c sits at index 4*r + c.
	/// </summary>
	private readonly List<Roulette.CardInfo> _cards = new List<Roulette.CardInfo>(12);
	/// <summary>
	/// Card moves in flight; the per-frame loops never start a new one while three are running.
	/// </summary>
	private readonly List<Roulette.CardPair> _swapPairs = new List<Roulette.CardPair>(2);
	/// <summary>
	/// Cards already sent back to their places during the current deal; PileOutHandler clears it
	/// when a deal begins.
	/// </summary>
	private readonly List<Roulette.CardInfo> _pileOutCards = new List<Roulette.CardInfo>();
	private readonly Property<int> _privateBlockStateProperty = new Property<int>();
	private readonly Property<int> _privateChipsCountProperty = new Property<int>();
	private readonly Property<string> _privateChipsCountTextProperty = new Property<string>();
	private readonly Property<string> _privateMixButtonProperty = new Property<string>();
	private readonly Property<string> _privateSelectCardTextProperty = new Property<string>();
	private readonly Property<string> _privateAwardTextProperty = new Property<string>();
	private readonly Property<string> _privateHeaderTextProperty = new Property<string>();
	private readonly Property<bool> _privateRibbonVisibleProperty = new Property<bool>();
	private GameObject _rouletteView;
	private Transform _desk;
	private DictionaryInfo.RouletteSet rouletteSet;
	private DictionaryInfo.AwardBase currentAward;
	/// <summary>
	/// Earliest Time.time at which the next move may start, which spaces new moves at least 0.05 s
	/// apart.
	/// </summary>
	private float _swapDelayTimeout;
	/// <summary>
	/// Time.time after which UpdateSwap stops starting pairs and goes back to Idle once the running
	/// pairs end.
	/// </summary>
	private float _swapTimeout;
	/// <summary>
	/// Card the player picked; BackgroundClick sets it and GrabClick clears it.
	/// </summary>
	private Roulette.CardInfo _winnerCard;
	private float swipeStartTime, swipeEndTime;
	private Roulette.MixStates _mixStates;
	private Vector2 swipeStartPos = new Vector2(), swipeEndPos = new Vector2();

    public RouletteCardMixerBlock3D()
        : base("Roulette/MixerBlock")
    {
    }

	/// <summary>
	/// Setting the state also sets BlockState. Idle gives 1, WaitSelection gives 3 and
	/// ShowSelection gives 4, while Closing, PileIn, PileOut, Swapping and Opening give 2. States
	/// with no case, such as PileOutSwapping and WaitShowSelection, leave BlockState unchanged, so
	/// during dealing it keeps the 2 set by PileIn.
	/// </summary>
	private Roulette.MixStates MixState
	{
		get { return _mixStates; }
		set
		{
			_mixStates = value;

			switch (_mixStates)
			{
				case Roulette.MixStates.Idle:
					BlockState = 1;
					break;
				case Roulette.MixStates.Closing:
				case Roulette.MixStates.PileIn:
				case Roulette.MixStates.PileOut:
				case Roulette.MixStates.Swapping:
					BlockState = 2;
					break;
				case Roulette.MixStates.WaitSelection:
					BlockState = 3;
					break;
				case Roulette.MixStates.ShowSelection:
					BlockState = 4;
					break;
				case Roulette.MixStates.Opening:
					BlockState = 2;
					break;
			}
		}
	}

	public Property<int> BlockStateProperty { get { return _privateBlockStateProperty; } }

	public int BlockState
	{
		get { return BlockStateProperty.GetValue(); }
		set { BlockStateProperty.SetValue(value); }
	}

	public Property<int> ChipsCountProperty { get { return _privateChipsCountProperty; } }

	public int ChipsCount
	{
		get { return ChipsCountProperty.GetValue(); }
		set { ChipsCountProperty.SetValue(value); }
	}

	public Property<string> ChipsCountTextProperty { get { return _privateChipsCountTextProperty; } }

	public string ChipsCountText
	{
		get { return ChipsCountTextProperty.GetValue(); }
		set { ChipsCountTextProperty.SetValue(value); }
	}

	public Property<string> MixButtonProperty { get { return _privateMixButtonProperty; } }

	public string MixButton
	{
		get { return MixButtonProperty.GetValue(); }
		set { MixButtonProperty.SetValue(value); }
	}

	public Property<string> SelectCardTextProperty { get { return _privateSelectCardTextProperty; } }

	public string SelectCardText
	{
		get { return SelectCardTextProperty.GetValue(); }
		set { SelectCardTextProperty.SetValue(value); }
	}

	public Property<string> AwardTextProperty { get { return _privateAwardTextProperty; } }

	public string AwardText
	{
		get { return AwardTextProperty.GetValue(); }
		set { AwardTextProperty.SetValue(value); }
	}

	public Property<string> HeaderTextProperty { get { return _privateHeaderTextProperty; } }

	public string HeaderText
	{
		get { return HeaderTextProperty.GetValue(); }
		set { HeaderTextProperty.SetValue(value); }
	}

	public Property<bool> IsRibbonVisibleProperty { get { return _privateRibbonVisibleProperty; } }

	public bool IsRibbonVisible
	{
		get { return IsRibbonVisibleProperty.GetValue(); }
		set { IsRibbonVisibleProperty.SetValue(value); }
	}

	public void MixClick()
	{
		// With no chips, the item shop for roulette packs opens instead and the state does not
		// change.
		if (ChipsCount == 0)
		{
			PanelManager.OpenItemShop(ItemType.ItemPackRoulette);
			return;
		}

		// The award shown on reveal is not set here; RouletteAwardHandler sets it from the
		// server's AwardId.
		CoreBase.Server.User.UseRoulette();
		MixState = Roulette.MixStates.Closing;
		ToggleCards(false);
		// ToggleCards staggers the flips over up to 0.45 s, and the pile-in starts 1.1 s after the
		// click.
		Helper.Wait(1.1f, PileInHandler);
		HeaderText = Language.Roulette_Dialog.YourRewardIsHiddenBehindOneOf12Chips + "\n" + Language.Roulette_Dialog.TakeIt;
		SoundManager.Instance.PlaySoundByName("click_base");
	}

	public void GrabClick()
	{
        // Only the revealed state accepts a grab, so clicks during the 1.8 s reveal sequence are
        // ignored.
        if (MixState != Roulette.MixStates.ShowSelection)
        {
            return;
        }

	    _winnerCard.ToggleState(Roulette.CardStateTransition.Close);
        IsRibbonVisible = false;
        MixState = Roulette.MixStates.Closing;
		// After 1.1 s, CloseHandler returns to Idle, resets every icon and flips all cards face up
		// again.
		Helper.Wait(1.1f, CloseHandler);
        if (_winnerCard != null)
        {
            _winnerCard.MoveTo(_winnerCard.NativePosition, 0.2f);
        }
        _winnerCard = null;
		ShowFadePlane(false);
		SoundManager.Instance.PlaySoundByName("pick_up_award");
	}

	public void BackgroundClick()
	{
		// In WaitSelection a tap picks the winner. In ShowSelection, tapping the same winner card
		// counts as a grab. A miss, or a tap in any other state, does nothing.
		if (MixState == Roulette.MixStates.WaitSelection)
		{
			_winnerCard = GetHitCard();
			if (_winnerCard == null)
			{
				return;
			}
			// The other cards get the set's award icons, the winner's own index is skipped, and
			// the winner then gets the real award's texture. For example, a card at row 2, column
			// 1 has index 4*2+1 = 9.
			UpdateIcons(4*_winnerCard.Row + _winnerCard.Column);
			_winnerCard.SetTexture(currentAward.GetIconPath());
			AwardText = currentAward.GetLocalizedDescription();
			ToggleShaking(false);

			_winnerCard.ToggleState(Roulette.CardStateTransition.SimpleOpen);
			// The winner comes forward to z = 14 over 0.4 s. The ribbon appears at 1.2 s and
			// grabbing is enabled at 1.8 s.
			_winnerCard.MoveTo(new Vector3(0, 0, 14), 0.4f);
			MixState = Roulette.MixStates.WaitShowSelection;
			Helper.Wait(1.2f, () => { IsRibbonVisible = true; });
			Helper.Wait(1.8f, () => { MixState = Roulette.MixStates.ShowSelection; });
			ShowFadePlane(true);
		}
		else if (MixState == Roulette.MixStates.ShowSelection && GetHitCard() == _winnerCard)
		{
			GrabClick();
		}
	}

	public void OnPressStart()
	{
		// Swipe tracking only runs in Idle, so presses during a mix or a reveal are not recorded.
		if (MixState != Roulette.MixStates.Idle)
			return;
		swipeStartPos = UICamera.lastTouchPosition;
		swipeStartTime = Time.time;
	}

	public void OnPressEnd()
	{
		if (MixState != Roulette.MixStates.Idle)
			return;
		swipeEndPos = UICamera.lastTouchPosition;
		swipeEndTime = Time.time;

		// A swipe counts as a mix when it moves left by more than 60% of the screen width in under
		// 0.7 s. On a screen 1000 pixels wide, the finger must travel more than 600 pixels to the
		// left.
		if (swipeEndPos.x - swipeStartPos.x < -0.6f * Screen.width && swipeEndTime - swipeStartTime < 0.7f)
			MixClick();
	}

	protected override void CreateControls()
	{
		IsFlexibleHeight = true;
		base.CreateControls();

		// UpdateData runs before the scene exists, so chips and rouletteSet are ready. If the
		// scene fails, the method returns before subscribing, and Clean's later removal of
		// handlers that were never added has no effect.
		UpdateData();

		if (!CreateScene())
		{
			return;
		}
		CreateDesk();

		MixState = Roulette.MixStates.Idle;
		MixButton = Language.Common.Use;
		ChipsCountText = Language.BuildingInfo.PlayerHas;
	    SelectCardText = Language.Roulette_Dialog.SelectAnyCardAndFindOut;
	    HeaderText = Language.Roulette_Dialog.TryYourLuckClickUseSpendingOneBoneThenChooseAnyOfChipsToFindOutWhatGiftGodsPrepared;

		CoreBase.Game.UserManager.RouletteAward += RouletteAwardHandler;
		CoreBase.Game.UserManager.RouletteChanged += RouletteChangedHandler;

		// Passing -1 excludes no card, so every card gets its award icon.
		UpdateIcons(-1);
	}

	public override void Clean()
	{
		// The scene is destroyed only if it still exists. The events are then detached so the user
		// manager stops calling this control.
		if (_rouletteView)
		{
			UnityEngine.Object.Destroy(_rouletteView);
		}
		_rouletteView = null;
		CoreBase.Game.UserManager.RouletteAward -= RouletteAwardHandler;
		CoreBase.Game.UserManager.RouletteChanged -= RouletteChangedHandler;
		base.Clean();
	}

	protected override void FrameUpdate()
	{
		base.FrameUpdate();

		UpdateDesk();
	}

	private void UpdateData()
	{
		// Chips are summed as each item's count times its dictionary item's Value, cast to int per
		// item; two packs of value 5 give 10. rouletteSet becomes null when the user's SetId has
		// no entry, and UpdateIcons then does nothing.
		var list = DataHelper.GetUserItems(ItemType.ItemPackRoulette);
		var count = 0;
		foreach (var item in list)
		{
		    var dictionaryItem = CoreBase.Game.Dictionary.Items[item.Id];
            count += (int) (item.Count*dictionaryItem.Value);
		}
        ChipsCount = count;
		var data = CoreBase.Game.User.Roulette;
		rouletteSet = CoreBase.Game.Dictionary.RouletteSets.ContainsKey(data.SetId) ? CoreBase.Game.Dictionary.RouletteSets[data.SetId] : null;
	}

	/// <summary>
	/// Card i gets the icon of the first entry of award i+1, so awards are read from 1 upward while
	/// cards start at 0. excludedCard is a card index, and that card keeps its texture.
	/// </summary>
	private void UpdateIcons(int excludedCard)
	{
        if (rouletteSet == null) return;
		for (int i = 0; i < rouletteSet.Awards.Count; i++)
		{
			if (i == excludedCard) continue;
            _cards[i].SetTexture(rouletteSet.Awards[i+1].List[0].GetIconPath());
		}
	}

	private bool CreateScene()
	{
		// On a failed load the method logs the error, steps the panel back through
		// PanelManager.DelayedBack and returns false, which stops CreateControls.
		var path = string.Format("{0}/{1}", ScenePath, "Scene");
		var sceneTemplate = Resources.Load<GameObject>(path);
		if (!sceneTemplate)
		{
			CoreBase.LogError("Failed to load roulette scene: {0}", path);
			PanelManager.DelayedBack();
			return false;
		}

		// The scene is placed at x = -10000, far from the origin. GetHitCard later raycasts
		// through the scene's own child camera.
		_rouletteView = UnityEngine.Object.Instantiate(sceneTemplate, new Vector3(-10000, 0, 0), Quaternion.identity);
		if (_rouletteView == null)
		{
			CoreBase.LogError("Failed to instantiate roulette scene: {0}", path);
			PanelManager.DelayedBack();
			return false;
		}

		_rouletteView.name = "RouletteScene";
		return true;
	}

	private void CreateDesk()
	{
		_desk = _rouletteView.transform.Find("desk");
		if (!_desk)
		{
			CoreBase.LogError("Failed to find desk");
			return;
		}

		var path = string.Format("{0}/{1}", ScenePath, "Card");
		var cardTemplate = Resources.Load<GameObject>(path);
		if (!cardTemplate)
		{
			CoreBase.LogError("Failed to load roulette card: {0}", path);
			PanelManager.DelayedBack();
			return;
		}

		// The twelve cards form three rows of four; for example, i = 9 gives row 2, column 1. Each
		// card is parented to the desk, and CardInfo receives the column before the row.
		for (var i = 0; i < 12; ++i)
		{
			var r = i / 4;
			var c = i % 4;
			var card = UnityEngine.Object.Instantiate(cardTemplate);
			if (!card)
			{
				CoreBase.LogError("Failed to create {1} roulette card: {0}", path, i + 1);
				PanelManager.DelayedBack();
				return;
			}

			card.transform.parent = _desk;
			_cards.Add(new Roulette.CardInfo(card.transform, c, r));
		}
	}

	private void UpdateDesk()
	{
		// Only the two per-frame phases need work here; every other state advances through timed
		// callbacks.
		if (MixState == Roulette.MixStates.PileOutSwapping)
		{
			UpdatePileOutSwapping();
		}

		if (MixState == Roulette.MixStates.Swapping)
		{
			UpdateSwap();
		}
	}

	private void ShowFadePlane(bool active)
	{
		if (_rouletteView == null)
		{
			return;
		}
		// Shows or hides the FadePlane child of the desk while a card is revealed; it does nothing
		// if the scene is missing.
		_rouletteView.transform.FindChild("desk").FindChild("FadePlane").gameObject.SetActive(active);
	}

	private void PileInHandler()
	{
		MixState = Roulette.MixStates.PileIn;
		foreach (var cardInfo in _cards)
		{
			// Cards gather into one pile over 0.2 s, each at depth Column + Row. The card at row
			// 2, column 3 ends at z = 5, and the first card ends at z = 0.
			cardInfo.MoveTo(new Vector3(0, 0, cardInfo.Column + cardInfo.Row), 0.2f);
		}
		// Dealing starts 0.3 s after the pile forms.
		Helper.Wait(0.3f, PileOutHandler);
	}

	private void PileOutHandler()
	{
		MixState = Roulette.MixStates.PileOutSwapping;
		_pileOutCards.Clear();
	}

	private void UpdatePileOutSwapping()
	{
		// Each finished move plays the mix sound and is removed. The i-- keeps the loop on the
		// element that shifted into the removed slot.
		for (var i = 0; i < _swapPairs.Count; ++i)
		{
			var pair = _swapPairs[i];
			pair.Update();
			if (!pair.IsDone)
			{
				continue;
			}
			SoundManager.Instance.PlaySoundByName("roulette_card_mix");
			pair.Clean();
			_swapPairs.RemoveAt(i--);
		}

		if (_swapPairs.Count >= 3)
		{
			return;
		}

		// Once every card is dealt and every move has finished, the player may choose and the
		// cards start shaking.
		var freeCard = GetPileCard();
		if (freeCard == null)
		{
            if (_swapPairs.Count > 0)
			{
                return;
			}
			MixState = Roulette.MixStates.WaitSelection;
			ToggleShaking(true);
			return;
		}

		if (Time.time < _swapDelayTimeout)
		{
			return;
		}
		
		// Each new move sends a random card that has not yet been dealt back to its
		// NativePosition. Recording it here stops GetPileCard from choosing it again.
		_pileOutCards.Add(freeCard);
		_swapPairs.Add(new Roulette.CardPair(freeCard, freeCard.NativePosition, 10));
		_swapDelayTimeout = Time.time + 0.05f;
	}

	private void CloseHandler()
	{
		MixState = Roulette.MixStates.Idle;
		UpdateIcons(-1);
		ToggleCards(true);
	}

	private void SwapHandler()
	{
		MixState = Roulette.MixStates.Swapping;
		// Opens a one-second window for starting pairs; after it, UpdateSwap returns to Idle once
		// the running pairs end.
		_swapTimeout = Time.time + 1;
	}

	private void UpdateSwap()
	{
		for (var i = 0; i < _swapPairs.Count; ++i)
		{
			var pair = _swapPairs[i];
			pair.Update();
			if (!pair.IsDone)
			{
				continue;
			}
			pair.Clean();
			_swapPairs.RemoveAt(i--);
		}

		if (Time.time > _swapTimeout)
		{
			if (_swapPairs.Count > 0)
			{
				return;
			}
			MixState = Roulette.MixStates.Idle;
			ToggleCards(true);
			ToggleShaking(false);
			return;
		}

		if (_swapPairs.Count >= 3)
		{
			return;
		}

		if (Time.time < _swapDelayTimeout)
		{
			return;
		}
		// Both cards are drawn from cards that are not swapping, and the loop draws the second
		// again until it differs from the first.
		var first = GetSwapFreeCard();
		if (first == null)
		{
			return;
		}
		while (true)
		{
			var second = GetSwapFreeCard();
			if (first == second)
			{
				continue;
			}
			_swapPairs.Add(new Roulette.CardPair(first, second, 6));
			_swapDelayTimeout = Time.time + 0.05f;
			break;
		}
	}

	private Roulette.CardInfo GetSwapFreeCard()
	{
		var cards = _cards.Select(c => !c.Swapping);
		if (!cards.Any())
		{
			return null;
		}

		while (true)
		{
			// Random indices are drawn until one lands on a card that is not swapping.
			var index = Random.Range(0, _cards.Count);
			if (index == _cards.Count)
			{
				--index;
			}
			var cardInfo = _cards[index];
			if (cardInfo.Swapping)
			{
				continue;
			}
			return cardInfo;
		}
	}

	private Roulette.CardInfo GetPileCard()
	{
		// Returns null once every card has been dealt; otherwise it retries random indices until
		// one is not yet in _pileOutCards.
		if (_pileOutCards.Count >= _cards.Count)
		{
			return null;
		}

		while (true)
		{
			var index = Random.Range(0, _cards.Count);
			if (index == _cards.Count)
			{
				--index;
			}
			var cardInfo = _cards[index];
			if (_pileOutCards.Contains(cardInfo))
			{
				continue;
			}
			return cardInfo;
		}
	}

	private void ToggleCards(bool open)
	{
		foreach (var cardInfo in _cards)
		{
			CoreBase.Log(cardInfo.Row + "  " + cardInfo.Column);
			var card = cardInfo;
			// Flips run right to left: column 3 starts at once and column 0 after 0.45 s. Only row
			// 1 cards play the turn sound, giving one sound per column. The local copy gives each
			// callback its own card.
			Helper.Wait((3 - cardInfo.Column) * 0.15f, () =>
			{
				card.ToggleState(open ? Roulette.CardStateTransition.Open : Roulette.CardStateTransition.Close);
                if (card.Row == 1)
                {
                    SoundManager.Instance.PlaySoundByName("roulette_card_turn");
                }
			});
		}
	}

	private void ToggleShaking(bool shaking)
	{
		foreach (var cardInfo in _cards)
		{
			var card = cardInfo;
			// Each card starts or stops shaking after a random delay of 0 to 0.3 s, under a key
			// built from its column and row.
			Helper.Wait(Random.Range(0, 0.3f), () => card.ToggleShaking(shaking), "card_" + card.Column + "_" + card.Row);
		}
	}

	private Roulette.CardInfo GetHitCard()
	{
		// The touch point is converted into the render-texture widget's local space, then into
		// viewport coordinates of the roulette camera.
		var transform = Instance.GetComponentInChildren<UIRenderTexture>().transform;
		if (!transform)
		{
			return null;
		}
		var widget = transform.GetComponent<UIWidget>();
		if (!widget)
		{
			return null;
		}

		var camera = UICamera.currentCamera;
		var worldPoint = camera.ScreenToWorldPoint(UICamera.lastTouchPosition);
		var screenPoint = transform.transform.InverseTransformPoint(worldPoint);

		// Local x maps by (x + width) / (2·width) and local y by (y + height/2) / height. For a
		// 400×300 widget, the local point (0, 0) becomes (0.5, 0.5), the centre of the viewport.
		var v = screenPoint + new Vector3(widget.width, widget.height/2f);
		v.x /= 2*widget.width;
		v.y /= widget.height;

		var rouletteCamera = _rouletteView.GetComponentInChildren<Camera>();
		var ray = rouletteCamera.ViewportPointToRay(v);
		RaycastHit hit;
		// A raycast miss returns null. A hit plays the choose sound even when the collider belongs
		// to no card.
		if (!Physics.Raycast(ray, out hit, float.PositiveInfinity, ~LayerMask.NameToLayer("Roulette")))
		{
			return null;
		}
		SoundManager.Instance.PlaySoundByName("roulette_card_choose");
		return FindCard(hit.collider.transform);
	}

	private Roulette.CardInfo FindCard(Transform tr)
	{
		// Returns the card whose transform contains the hit collider's transform, or null when no
		// card does.
		foreach (var cardInfo in _cards)
		{
			if (!tr.IsChildOf(cardInfo.Instance))
			{
				continue;
			}
			return cardInfo;
		}
		return null;
	}

	private void RouletteAwardHandler()
	{
		CoreBase.Log("RouletteAward: " + string.Format("award: {0}, free {1}, setId {2}", CoreBase.Game.User.Roulette.AwardId, CoreBase.Game.User.Roulette.FreeTries, CoreBase.Game.User.Roulette.SetId));
		UpdateData();
	    // The award used on reveal is the first entry of the list for the server's AwardId.
	    currentAward = rouletteSet.Awards[CoreBase.Game.User.Roulette.AwardId].List[0];
	}

	private void RouletteChangedHandler()
	{
		CoreBase.Log("RouletteChanged: " + string.Format("award: {0}, free {1}, setId {2}", CoreBase.Game.User.Roulette.AwardId, CoreBase.Game.User.Roulette.FreeTries, CoreBase.Game.User.Roulette.SetId));
		UpdateData();
	}
}
