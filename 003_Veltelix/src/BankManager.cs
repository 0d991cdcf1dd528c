using System;
using System.Collections.Generic;
using Data;

/// <summary>
/// Keeps the bank's offers (User.Proposals) and their order for the bank screen, and how soon the
/// player may ask for new offers.
/// </summary>
public class BankManager : BaseManager
{
	/// <summary>
	/// Seconds between two refreshes of the offers; main.json's "bankUpdateTime".
	/// </summary>
	public static int TimeToRefreshAvailable;

	public BankManager()
	{
		CoreBase.Server.Bank.Added += AddedHandler;
		CoreBase.Server.Bank.Changed += ChangedHandler;
		CoreBase.Server.Bank.ShowProposal += ShowProposalHandler;
		CoreBase.Server.Bank.ProductList += ProductListHandler;
	}

	public event EmptyHandler Changed;

	public event ParameterHandler<ProposalData> ShowProposal;

	/// <summary>
	/// When the player may refresh the offers again.
	/// </summary>
	public DateTime NextOffersRefresh { get; set; }

	/// <summary>
	/// The player's offers by their sort id, lowest first.
	/// </summary>
	public List<ProposalData> NewSortedProposals
	{
		get
		{
			var sorted = new List<ProposalData>(User.Proposals);
			// A stable sort, so offers with one sort id keep the server's order.
			for (int i = 1; i < sorted.Count; i++)
			{
				var item = sorted[i];
				int j = i - 1;
				while (j >= 0 && sorted[j].SortId > item.SortId)
				{
					sorted[j + 1] = sorted[j];
					j--;
				}
				sorted[j + 1] = item;
			}
			return sorted;
		}
	}

	public void RefreshOffers()
	{
		CoreBase.Server.Bank.RefreshOffers();
	}

	void AddedHandler(BankEventData data)
	{
		foreach (var proposal in data.Proposals)
		{
			User.Proposals.RemoveAll(p => p.ProposalId == proposal.ProposalId);
			User.Proposals.Add(proposal);
			AddTimer(proposal);
		}
		OnChanged();
	}

	/// <summary>
	/// A change event holds the whole list of offers.
	/// </summary>
	void ChangedHandler(BankEventData data)
	{
		foreach (var proposal in User.Proposals)
			RemoveTimer(proposal);
		User.Proposals.Clear();
		AddedHandler(data);
	}

	/// <summary>
	/// The store's products (User.BankProduct); each list replaces the last.
	/// </summary>
	void ProductListHandler(BankProductEventData data)
	{
		User.BankProduct.Clear();
		User.BankProduct.AddRange(data.Products);
	}

	void ShowProposalHandler(int proposalId)
	{
		var proposal = User.Proposals.Find(p => p.ProposalId == proposalId);
		if (proposal != null && ShowProposal != null)
			ShowProposal(proposal);
	}

	void OnChanged()
	{
		if (Changed != null)
			Changed();
	}
}
