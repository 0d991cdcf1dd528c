/*
 * Generic base for skill tree panels. On CreateControls it makes the control flexible both ways,
 * gives each child binding of type T the panel's provider, refreshes points and subscribes to
 * provider changes so they are refreshed again. Click forwards a skill id and the provider to
 * Clicked subscribers, and depth updates leave widgets under ResearchesPanel alone.
 */
using UnityEngine;

public abstract class SkillTreeItemBase<T> : DynamicControl where T : SkillContextBinding
{
	public TabButton TreeTabButton;

	public HumanDataProvider HumanProvider
	{
		get;
		protected set;
	}

	public EZData.Property<string> SkillPointsProperty
	{
		get;
	} = new EZData.Property<string>();

	public string SkillPoints
	{
		get
		{
			return SkillPointsProperty.GetValue();
		}
		set
		{
			SkillPointsProperty.SetValue(value);
		}
	}

	public EZData.Property<int> TreeTopSpacingProperty
	{
		get;
	} = new EZData.Property<int>();

	public int TreeTopSpacing
	{
		get
		{
			return TreeTopSpacingProperty.GetValue();
		}
		set
		{
			TreeTopSpacingProperty.SetValue(value);
		}
	}

	public event Parameter2Handler<int, HumanDataProvider> Clicked;

	public SkillTreeItemBase(string prefabName)
		: base(prefabName)
	{
	}

	public void Click(object skillId)
	{
		if (this.Clicked != null)
		{
			SoundManager.Instance.PlaySoundByName("click_base", false);
			// The argument must be a boxed int; any other type throws InvalidCastException.
			this.Clicked((int)skillId, HumanProvider);
		}
	}

	protected override void CreateControls()
	{
		base.CreateControls();
		base.IsFlexibleHeight = (base.IsFlexibleWidth = true);
		// Inactive children are included, so bindings in hidden parts of the tree also get the
		// provider.
		UpdateSkillContextsData(Instance.GetComponentsInChildren<T>(true));
		UpdatePoints();
		HumanProvider.Changed += HumanChangedHandler;
	}

	public override void Clean()
	{
		base.Clean();
		HumanProvider.Changed -= HumanChangedHandler;
	}

	public virtual void UpdatePoints()
	{
	}

	protected virtual void UpdateSkillContextsData(T[] contexts)
	{
		foreach (T val in contexts)
		{
			val.HumanProvider = HumanProvider;
		}
	}

	protected override void UpdateControlsDepth()
	{
		Transform transform = Find("ResearchesPanel");
		int num = 0;
		if (UIWidget != null)
		{
			num = UIWidget.depth;
		}
		for (int i = 0; i < _nativeWidgets.Count; i++)
		{
			DynamicControl.UIWParameter uIWParameter = _nativeWidgets[i];
			// Widgets under ResearchesPanel keep their own depths; every other native widget
			// except the root goes to root depth plus its stored offset plus this control's depth.
			if (!(uIWParameter.Widget == UIWidget) && (!transform || !uIWParameter.Widget.transform.IsChildOf(transform)))
			{
				uIWParameter.Widget.depth = num + uIWParameter.Depth + _depth;
			}
		}
	}

	private void HumanChangedHandler()
	{
		UpdatePoints();
	}
}
