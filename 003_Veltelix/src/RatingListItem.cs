/// <summary>
/// A row of a long rating that builds its content only once it comes into view.
/// </summary>
public abstract class RatingListItem : DynamicControl
{
	private DynamicControl _content;
	private readonly Point _estimateSize;

	protected RatingListItem(Point estimateSize) : base(null)
	{
		_estimateSize = estimateSize;
	}

	public override Point PreferableSize
	{
		get { return _content != null ? _content.PreferableSize : _estimateSize; }
	}

	protected abstract DynamicControl CreateContent();

	public void SetContentVisible(bool visible)
	{
		if (_content == null)
		{
			if (!visible)
			{
				return;
			}
			_content = AddChild(CreateContent());
			Update();
		}
		else if (_content.IsCreated)
		{
			_content.Instance.SetActive(visible);
		}
	}
}
