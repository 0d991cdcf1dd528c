using Data;

/// <summary>
/// Slot of the clan list that keeps only its size until it comes into view, then builds its clan
/// entry; leaving the view hides the entry.
/// </summary>
public class AllianceSearchItemControlContainer : DynamicControl
{
	private readonly AllianceData _allianceData;
	private readonly Point _size;
	private bool _alreadySendRequest;
	private AllianceSearchItemControl _content;

	public AllianceSearchItemControlContainer(AllianceData allianceData, bool alreadySendRequest, int width, int height) : base(null)
	{
		_allianceData = allianceData;
		_alreadySendRequest = alreadySendRequest;
		_size = new Point(width, height);
	}

	public override Point PreferableSize
	{
		get { return _size; }
	}

	public AllianceData Alliance
	{
		get { return _allianceData; }
	}

	public void Enable()
	{
		if (_content == null)
		{
			_content = IoCSetup.Resolve<AllianceSearchItemControl>(_allianceData, _alreadySendRequest);
			AddChild(_content);
			Update();
		}
		else if (_content.IsCreated)
		{
			_content.Instance.SetActive(true);
		}
	}

	public void Disable()
	{
		if (_content != null && _content.IsCreated)
		{
			_content.Instance.SetActive(false);
		}
	}

	public void BlockSendRequest(bool blocked)
	{
		_alreadySendRequest = blocked;
		if (_content != null)
		{
			_content.BlockSendRequest(blocked);
		}
	}
}
