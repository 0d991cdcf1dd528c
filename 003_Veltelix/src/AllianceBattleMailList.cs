/*
 * Shows an alliance's battle-report mails in a scroll list, newest first, and loads them from the
 * server in pages of REQUEST_COUNT. CreateControls shows a loading placeholder and asks for the
 * total count. The quantity handler runs once: it either shows the empty block or requests the
 * first page, and only then subscribes to add and remove events. BattleMailAddHandler builds the
 * scroll on the first batch. After that it appends older pages or prepends newer mail, and keeps
 * _mailCount, _loadedMail and a load-more control at the bottom in step. Subclasses adjust the
 * layout through the virtual spacing hooks.
 */
using System;
using System.Collections.Generic;
using Data;
using UnityEngine;

public class AllianceBattleMailList : DynamicControl
{
	/// <summary>
	/// Page size for each read request, and also the threshold for choosing between a partial
	/// window and a read starting from zero.
	/// </summary>
	private const int REQUEST_COUNT = 20;

	private NoBlock _noMail;
	private MailLoadMore _loadMore;
	private MailLoadMore _isLoading;

	/// <summary>
	/// _mailCount is the total reported by the server, lowered on removals; _loadedMail counts only
	/// mails appended as older pages, not those prepended as newer arrivals.
	/// </summary>
	private int _mailCount;
	private int _loadedMail;
	/// <summary>
	/// Date of the newest mail in the first batch; a later batch whose newest date is after it is
	/// treated as new arrivals and goes to the top.
	/// </summary>
	private DateTime _firstTime;

	public AllianceBattleMailList()
	{}

	public BackgroundControl Bg { get; protected set; }
	public Scroll Scroll { get; private set; }

	/// <summary>
	/// Turns the server's battle-mail subscription off and detaches the quantity, add and remove
	/// handlers; the load-more control is unhooked before it is cleaned.
	/// </summary>
	public override void Clean()
	{
		base.Clean();
		CoreBase.Server.Alliance.ChangeBattleMailsSubscription(false);
		CoreBase.Server.Alliance.AllianceMailBattleQuantity -= AllianceMailBattleQuantityHandler;
		CoreBase.Server.Alliance.BattleMailAdd -= BattleMailAddHandler;
		CoreBase.Server.Alliance.BattleMailRemove -= BattleMailRemoveHandler;

		if (_loadMore != null)
		{
			_loadMore.Clicked -= LoadMoreHandler;
			_loadMore.Clean();
			_loadMore = null;
		}
	}

	/// <summary>
	/// Walks the scroll's children in order, skipping anything that is not a mail item such as
	/// spacing or load-more, and returns the mail just before the one whose key matches current's;
	/// null when current is first or not present.
	/// </summary>
	public Data.MailData GetPrev(Data.MailData current)
	{
		Data.MailData prev = null;
		for (int i = 0; i < Scroll.ChildCount; i++)
		{
			var child = Scroll.GetChild(i) as AllianceBattleMailListItem;
			if (child == null)
				continue;

			if(child.Mail.Key == current.Key)
			{
				return prev;
			}

			prev = child.Mail;
		}

		return null;
	}

	/// <summary>
	/// Mirror of GetPrev: once the item with current's key has been passed, returns the next mail
	/// item; null when current is last or not present.
	/// </summary>
	public Data.MailData GetNext(Data.MailData current)
	{
		bool ch = false;
		for (int i = 0; i < Scroll.ChildCount; i++)
		{
			var child = Scroll.GetChild(i) as AllianceBattleMailListItem;
			if (child == null)
				continue;

			if(child.Mail.Key != current.Key)
			{
				if(ch)
					return child.Mail;
			}
			else
			{
				ch = true;
			}
		}

		return null;
	}

	protected override void CreateControls()
	{
		IsFlexibleWidth = IsFlexibleHeight = true;

		base.CreateControls();

		AddBackground();

		AddSpacing();
		_isLoading = Bg.AddChild<MailLoadMore>();
		_isLoading.LoadingText = Language.Mail_Dialog.LoadingMessages;
		_isLoading.IsWaiting = true;

		Update();

		// The handler is attached before the request is sent so it is in place when the reply
		// arrives.
		CoreBase.Server.Alliance.AllianceMailBattleQuantity += AllianceMailBattleQuantityHandler;
		CoreBase.Server.Alliance.RequestAllianceMailBattleQuantity();
	}

	protected virtual void AddBackground()
	{
		Bg = AddChild(new BackgroundControl(12));
	}

	protected virtual void AddSpacing()
	{
		Bg.AddChild(new VBottomBorderSpacingControl(16));
	}

	protected virtual void AddBeforeScrollLine()
	{
	}

	protected virtual void AddScrollItemsSpacing(DynamicControl layout, int index)
	{
	}

	protected virtual void RemoveScrollItemsSpacing(DynamicControl layout, int index)
	{
	}

	public event ParameterHandler<Data.MailData> Clicked;

	// handlers
	private void AllianceMailBattleQuantityHandler(int count)
	{
		// Detaches itself so only the first count reply is handled.
		CoreBase.Server.Alliance.AllianceMailBattleQuantity -= AllianceMailBattleQuantityHandler;

		_mailCount = count;
		if (_mailCount == 0)
		{
			if (_isLoading != null)
			{
				_isLoading.Clean();
				_isLoading = null;
			}

			_noMail = Bg.AddChild(new NoBlock(Language.Mail_Dialog.NoLetters));
			_noMail.IsFlexibleHeight = true;
			AddSpacing();

			Update();
		}
		else if (_mailCount > REQUEST_COUNT)
		{
			CoreBase.Server.Alliance.ReadShortBattleMail(_mailCount - REQUEST_COUNT, REQUEST_COUNT);
		}
		else
		{
			CoreBase.Server.Alliance.ReadShortBattleMail(0, _mailCount);
		}

		// Add and remove events are only listened for once the count is known, so the paging
		// arithmetic always has _mailCount.
		CoreBase.Server.Alliance.BattleMailAdd += BattleMailAddHandler;
		CoreBase.Server.Alliance.BattleMailRemove += BattleMailRemoveHandler;
	}

	private void BattleMailAddHandler(AllianceBattleMailAddEventData data)
	{
		if (_isLoading != null)
		{
			_isLoading.Clean();
			_isLoading = null;
		}

		if (_noMail != null)
		{
			_noMail.Clean();
			_noMail = null;
		}

		// The first batch wipes the loading or no-mail layout and rebuilds the background and the
		// scroll from scratch.
		if (Scroll == null)
		{
			CleanChilds();
			AddBackground();
			AddSpacing();

			AddBeforeScrollLine();
			Scroll = Bg.AddChild<Scroll>();
            Scroll.Sticked = false;
			Scroll.DisableInvisibleItems = true;
			Scroll.ItemVisibleChanged += ItemVisibleChangedHandler;

			Scroll.ScrollToPosition(0);

			AddSpacing();
		}

		// The load-more control is removed here so it can be re-added after the new items and stay
		// last.
		if(_loadMore != null)
		{
			_loadMore.Clean();
			_loadMore = null;
		}

		var serverData = new List<ReportMailData>(data.List);
		serverData.Sort((x,y)=>{return y.Date.CompareTo(x.Date);});

		if (_loadedMail == 0)
		{
			_firstTime = serverData[0].Date;
		}

		// The position is saved and updates are locked so that inserting items does not make the
		// view jump.
		Scroll.SavePosition(string.Empty);
		LockUpdate(true);
		// Mail newer than the first batch is inserted at index 0 while walking backward, so the
		// newest ends up at the very top; these mails are not added to _loadedMail.
		if (serverData[0].Date > _firstTime)
		{
			for (int i = serverData.Count - 1; i >= 0; i--)
			{
				AddMailItem(serverData[i], 0);
			}
		}
		else
		{
			for (int i = 0; i < serverData.Count; i++)
			{
				AddMailItem(serverData[i]);
			}

			_loadedMail += serverData.Count;
		}

		// Load-more reappears only while the total is larger than the number of mails appended so
		// far.
		if (_mailCount > _loadedMail)
		{
			_loadMore = Scroll.AddChild<MailLoadMore>();
			_loadMore.Clicked += LoadMoreHandler;
			_loadMore.IsWaiting = false;
		}
		Scroll.RestorePosition(string.Empty);
		LockUpdate(false);
	}

	private void BattleMailRemoveHandler(AllianceBattleMailRemoveEventData data)
	{
		// The total shrinks even before the scroll exists, and is clamped at zero.
		_mailCount = Mathf.Max(0, _mailCount - data.List.Count);

		if (Scroll == null) return;
		// создаем массив с ключами для удаления
		var keysForRemove = new List<string>(data.List.Count);
		for (int i = 0; i < data.List.Count; i ++)
		{
			keysForRemove.Add(data.List[i].Key);
		}

		// удаляем ненужные элементы списка
		Scroll.SavePosition(string.Empty);
		LockUpdate(true);

		for (int i = 0; i < Scroll.ChildCount; i++)
		{
			var child = Scroll.GetChild(i) as AllianceBattleMailListItem;
			if (child == null)
				continue;

			if (keysForRemove.Contains(child.Mail.Key))
			{
				RemoveMailItem(child, i);
				// _loadedMail is kept from going below zero.
				if(_loadedMail > 0)
					_loadedMail --;
				// Steps back because removing a child shifts the later children down one index.
				i--;
			}
		}

		Scroll.RestorePosition(string.Empty);
		LockUpdate(false);
	}

	private void RemoveMailItem(AllianceBattleMailListItem item, int index)
	{
		item.MailSelected -= MailSelectedHandler;
		Scroll.RemoveChild(index);
		RemoveScrollItemsSpacing(Scroll, index);
		item.Clean();
	}

	private void AddMailItem(ReportMailData mail, int index = -1)
	{
		var letterItem = IoCSetup.Resolve<AllianceBattleMailListItem>(mail);
		letterItem.MailSelected += MailSelectedHandler;
		Scroll.AddChild(letterItem, index);
		// Index -1 appends; an insert at index n puts the spacing at n+1, right after the item.
		AddScrollItemsSpacing(Scroll, (index > -1) ? index + 1 : -1);
	}

	private void MailSelectedHandler(MailListItem data)
	{
		if (data == null)
			return;

		// Forwards the selected item's mail to Clicked subscribers, if there are any.
		if (Clicked != null) 
			Clicked.Invoke(data.Mail);
	}

	private void LoadMoreHandler()
	{
		if (_loadedMail >= _mailCount)
			return;

		// Example: total 45 with 20 loaded leaves 25, which gives (5, 20); after 40 are loaded, 5
		// remain, which gives (0, 5).
		if(_mailCount - _loadedMail > REQUEST_COUNT)
		{
			CoreBase.Server.Alliance.ReadShortBattleMail((_mailCount - _loadedMail) - REQUEST_COUNT, REQUEST_COUNT);
		}
		else
		{
			CoreBase.Server.Alliance.ReadShortBattleMail(0, (_mailCount - _loadedMail));
		}

		// Shows the waiting state until the next add batch replaces this control.
		if (_loadMore != null)
			_loadMore.IsWaiting = true;
	}

	private void ItemVisibleChangedHandler(DynamicControl control, bool isVisible)
	{
		// Because the scroll disables invisible items, mail items also toggle their own content
		// when their visibility changes; other children are ignored.
		var item = control as AllianceBattleMailListItem;
		if (item == null) 
			return;
		
		item.SetContentVisible(isVisible);
	}
}
