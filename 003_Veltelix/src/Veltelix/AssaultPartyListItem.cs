/*
 * Customizes a party row in an assault: color tags for counts and progress, a fixed widget height
 * of 120, a 10-unit bottom spacer, its own forces caption, and its own leave or remove
 * confirmation. FormatWarriorsCount builds NGUI markup from the party's unit count.
 * RemoveMemberClickHandler chooses the dialog wording by whether the current user created the
 * assault, with CancelAssault on the first button and PanelManager.Back on the second.
 */
using Data;
using System.Text;
using Braredex.Vikings.Server.API.Dictionary;

namespace Veltelix
{
    public class AssaultPartyListItem : global::AssaultPartyListItem
    {
	    public AssaultPartyListItem(AssaultPartyData party, AssaultData assaultassault, int index, PartyItemState itemState = PartyItemState.Blocked, bool canAddUser = true) : base(party, assaultassault, index, itemState, canAddUser) { }

	    protected override string DefaultCountColor
		{
		    get { return "[553615]"; }
	    }

	    protected override string NotMaxCountColor
		{
		    get { return "[8E0802]"; }
	    }

	    protected override string MaxCountColor
		{
		    get { return "[8E0802]"; }
	    }

	    protected override string ProgressDefaultColor
		{
		    get { return "[FFE49C]"; }
	    }

	    protected override string ProgressErrorColor
		{
		    get { return "[EE1A04]"; }
	    }

	    protected override string FormatWarriorsCount()
	    {
		    var sb = new StringBuilder();
		    var count = Helper.FormatNumberWithSeparator(_partyData.UnitCount);

		    // The count is always tinted with MaxCountColor, whatever its size. The result reads
		    // default tag, forces label, " [b]", max tag, the formatted number, and one "[-]" that
		    // pops the most recent color.
		    string c = MaxCountColor;

		    sb.Append(DefaultCountColor).Append(Language.OnslaughtMoreDetailed_Dialog.Forces).Append(" [b]");
		    sb.Append(c).Append(count).Append("[-]");

		    return sb.ToString();
	    }

	    protected override void UpdateWidgetHeight()
	    {
		    UIWidget.height = 120;
	    }

	    protected override void AddBottomSpacing()
	    {
		    this.AddChild<VBorderSpacingControl>(new VBorderSpacingControl(10));
	    }

		protected override void RemoveMemberClickHandler()
		{
			string title = Language.Message.YouSureYouWantToLeaveOnslaught;
			string btn1Text = Language.Common.Withdraw;
			string btn2Text = Language.Common.Cancel;

			// For the creator, a party whose Id equals the assault's Id gets the exclude-jarl
			// wording and any other party gets the remove-troop wording, with Yes and No buttons.
			// Everyone else sees the withdraw prompt.
			if (_assaultData.UserCreator.Id == CoreBase.Game.User.Id)
			{
				title = _partyData.Id == _assaultData.Id ? Language.Message.YouSureYouWantToExcludeThisJarlFromOnslaughtParticipantsList : Language.Message.YouSureRemoveTroopFromOnslaught;
				btn1Text = Language.Common.Yes;
				btn2Text = Language.Common.Noo;
			}

			PanelManager.OpenAlertDialog(Language.Message.Attention, title, CancelAssault, btn1Text, PanelManager.Back, btn2Text, false);
		}
	}
}
