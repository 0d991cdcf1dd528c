/*
 * Builds a horizontal spy-report block that shows the defender's hero and counselor side by side,
 * each as a ReportMailUserHuman item with the "UserHumanSpy" prefab. When the defender has no hero
 * or counselor of its own, the first non-null one among the reinforcements is shown instead.
 */
using UnityEngine;
using System.Linq;
using Braredex.Vikings.Server.API;
using Braredex.Vikings.Server.API.Dictionary;

public class ReportMailSpyHumansInfoBlock:ReportMailBattlePartyBlock
{
	public ReportMailSpyHumansInfoBlock():base(false,"UserHumansSpy")
	{

	}

	public override Transform ContentTransform
	{
		get
		{
			return Find("childs");
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		_layoutType = LayoutType.Horizontal;
		AddChild<ReportMailUserHuman>(IoCSetup.Resolve<ReportMailUserHuman>(new HeroDataProvider(Battle.Defender.Hero ?? Battle.Reinforces.Select(r => r.Hero).FirstOrDefault(hero => hero !=null)),false,false,false,null,"UserHumanSpy"));
		AddChild<ReportMailUserHuman>(IoCSetup.Resolve<ReportMailUserHuman>(new CounselorDataProvider(Battle.Defender.Counselor ?? Battle.Reinforces.Select(r => r.Counselor).FirstOrDefault(counselor => counselor != null)), false, false, false, null, "UserHumanSpy"));
	}
}
