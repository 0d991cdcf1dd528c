/*
 * Announces a newly obtained counselor. The constructor looks up the dictionary entry by id, and
 * CreateControls binds its name and icon, then schedules the "crown" sound through
 * Helper.WaitFrame with 50. Closing plays a click sound and returns through PanelManager.Back. The
 * tutorial-button GameObject is exposed as a bindable property and is not assigned in this class.
 */
using System.Collections.Generic;
using UnityEngine;
using EZData;

/// <summary>
/// Dialog that informs player when new counselor is obtained
/// </summary>
public class CounselorNewObtainedContent : DynamicControl
{
	#region Class members declaration

	private DictionaryInfo.Counselor _counselor;

	#endregion

	//----------------------------------------------------------------------------------
	#region Class EZData fields

	private readonly EZData.Property<Texture2D> _privateAvatarProperty = new EZData.Property<Texture2D>();
	private readonly EZData.Property<string> _privateCounselorNameProperty = new EZData.Property<string>();
	private readonly EZData.Property<GameObject> _privateTutorialButtonGameObjectProperty = 
		new EZData.Property<GameObject>();

	public EZData.Property<Texture2D> AvatarProperty
	{
		get
		{
			return _privateAvatarProperty;
		}
	}

	public Texture2D Avatar
	{
		get
		{
			return AvatarProperty.GetValue();
		}

		set
		{
			AvatarProperty.SetValue(value);
		}
	}

	public EZData.Property<string> CounselorNameProperty
	{
		get
		{
			return _privateCounselorNameProperty;
		}
	}

	public string CounselorName
	{
		get
		{
			return CounselorNameProperty.GetValue();
		}

		set
		{
			CounselorNameProperty.SetValue(value);
		}
	}

	public EZData.Property<GameObject> TutorialButtonGameObjectProperty
	{
		get
		{
			return _privateTutorialButtonGameObjectProperty;
		}
	}

	public GameObject TutorialButtonGameObject
	{
		get
		{
			return TutorialButtonGameObjectProperty.GetValue();
		}

		set
		{
			TutorialButtonGameObjectProperty.SetValue(value);
		}
	}
	#endregion

	#region Class custom handling

	public CounselorNewObtainedContent(int counselorId)
		: base(@"Counselor/CounselorNewObtainedContent")
	{
		// Looked up once at construction, so the id must be a key of the counselor dictionary.
		_counselor = CoreBase.Game.Dictionary.Counselors[counselorId];
	}

	public void OnCloseClick()
	{
		SoundManager.Instance.PlaySoundByName("click_base");
		PanelManager.Back();
	}
	#endregion
	

	#region Class UI controls handling

	

	protected override void CreateControls()
	{
		base.CreateControls();

		CounselorName = _counselor.Name;
		// Fills AvatarProperty from the counselor's icon.
		SetImage(AvatarProperty, _counselor.Icon);

		// The sound is deferred instead of played at once; the lambda runs after the wait.
		Helper.WaitFrame(50, () =>
		{
			SoundManager.Instance.PlaySoundByName("crown");
		});
	}
	#endregion
}
