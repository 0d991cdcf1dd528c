using UnityEngine;
using Braredex.Vikings.Server.API.Counselor;

/// <summary>
/// Dialog that informs player when he tries to put counselor on place, but reaches current
/// max quality found of counselor's passive skills level
/// </summary>
public class CounselorMaxLevelReachedMaxQualityContent : CounselorMaxLevelReachedBaseContent
{
	/// <summary>
	/// This adds nothing to the base class. Only the prefab differs.
	/// </summary>
	public CounselorMaxLevelReachedMaxQualityContent(DictionaryInfo.Counselor counselor, Data.CounselorData counselorData) : base(counselor, counselorData, @"Counselor/CounselorMaxLevelReachedMaxQualityContent")
	{
	}
}
