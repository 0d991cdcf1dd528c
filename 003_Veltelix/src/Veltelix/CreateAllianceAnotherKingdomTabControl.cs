/*
 * Uses the empty background prefab and puts the create-alliance control inside an empty, flexible
 * child with a centre pivot, so the control sits in the middle of the tab.
 */
namespace Veltelix
{
	public class CreateAllianceAnotherKingdomTabControl : global::CreateAllianceAnotherKingdomTabControl
	{
		public CreateAllianceAnotherKingdomTabControl() : base("EmptyControlWithBackground")
		{
		}

		protected override void AddAllianceCreateInAnotherKingdomControl()
		{
			DynamicControl emptyControl = AddChild<DynamicControl>(new DynamicControl(null));
			emptyControl.IsFlexibleHeight = 
				emptyControl.IsFlexibleWidth = true;
			emptyControl.UIWidget.pivot = global::UIWidget.Pivot.Center;
			emptyControl.AddChild<AllianceCreateInAnotherKingdomControl>();
		}
	}
}
