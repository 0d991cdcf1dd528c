using EZData;
using UnityEngine;

/// <summary>
/// The picture of the competition a system mail is about, with the mail's message.
/// </summary>
public class SystemCompetitionInfoControl : InfoSystemMailControl
{
	private readonly string _imageUrl;
	private readonly Property<Texture2D> _privateImageProperty = new Property<Texture2D>();

	public SystemCompetitionInfoControl(string imageUrl, string prefabName = null) : base(string.IsNullOrEmpty(prefabName) ? "CompetitionInfoBlock" : prefabName)
	{
		_imageUrl = imageUrl;
	}

	public Property<Texture2D> ImageProperty { get { return _privateImageProperty; } }

	protected override void CreateControls()
	{
		base.CreateControls();
		if (!string.IsNullOrEmpty(_imageUrl))
			SetImage(ImageProperty, _imageUrl);
	}
}
