using UnityEngine;

/// <summary>
/// The scroll of a research tree prefab; the game's helper positions it as the engine wakes,
/// starts and updates it.
/// </summary>
public class ResearchScrollControl : MonoBehaviour
{
	private IResearchScrollControlHelper _helper;

	private void Awake()
	{
		_helper = IoCSetup.Resolve<IResearchScrollControlHelper>();
		_helper.Awake(this);
	}

	private void Start()
	{
		_helper.Start(this);
	}

	private void Update()
	{
		_helper.Update(this);
	}
}
