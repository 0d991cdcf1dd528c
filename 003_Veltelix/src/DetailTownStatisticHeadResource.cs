/*
 * Head row for a single resource that loads the resource head prefab. Once its controls are
 * created, it sets its bound Image property to the icon for the resource type given at
 * construction.
 */
using EZData;
using Braredex.Vikings.Server.API.Dictionary;

public class DetailTownStatisticHeadResource : DetailTownStatisticHead
{
	protected readonly ResourceType _resourceType;

	public DetailTownStatisticHeadResource(ResourceType resourceType, string caption, string value = null)
		: base(caption, value, "Economy/DetailTownStatisticHeadResource") {
		_resourceType = resourceType;
	}

	private readonly Property<string> _privateImageProperty = new Property<string>();
	public Property<string> ImageProperty { get { return this._privateImageProperty; } }

	public string Image { get { return ImageProperty.GetValue(); } set { ImageProperty.SetValue(value); } }

	protected override void CreateControls() {
		base.CreateControls();

		InitImage();
	}

	/// <summary>
	/// This is virtual, so a subclass can set a different image.
	/// </summary>
	protected virtual void InitImage() {
		Image = ResourcesHelper.GetIcon(_resourceType);
	}
}
