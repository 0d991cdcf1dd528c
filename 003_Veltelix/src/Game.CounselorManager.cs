public partial class Game
{
	public CounselorManager CounselorManager { get; private set; }

	/// <summary>
	/// Has a body, so calls to this partial method are compiled.
	/// </summary>
	partial void CreateCounselorManager()
	{
		CounselorManager = new CounselorManager();
	}
}
