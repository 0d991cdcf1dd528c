using EZData;
using UnityEngine;

/// <summary>
/// View model of CounselorMaxLevelReachedContent prefab. Makes possible to connect prefab <-> data from backend 
/// (without code)
/// </summary>
public partial class CounselorMaxLevelReachedContent
{
}
