/*
 * Builds a fixed table of wall pieces keyed by their WallFlags, each holding a wall shape and a
 * rotation about Z. The static constructor fills Configs once, before first use, through
 * AddConfig. The private constructor means these entries are the only instances.
 * AllianceCityWall.Init then copies the rotation and flags from one of them onto a placed wall
 * object.
 */
using System.Collections.Generic;
using UnityEngine;

public class AllianceCityWallConfig
{
	/// <summary>
	/// The table is filled only by the static constructor and compared with EnumComparer.WallFlags.
	/// Any flag combination not added here has no entry.
	/// </summary>
	public static readonly Dictionary<WallFlags, AllianceCityWallConfig> Configs;

	public readonly WallFlags WallFlags;

	public readonly Quaternion Rotation;

	public readonly WallType WallType;

	/// <summary>
	/// Rotations are all multiples of 90 degrees offset by 45 (-135, -45, 45, 135), one per facing.
	/// Dictionary.Add throws on a repeated key, so each flags value may appear once only.
	/// </summary>
	static AllianceCityWallConfig()
	{
		Configs = new Dictionary<WallFlags, AllianceCityWallConfig>(EnumComparer.WallFlags);
		AddConfig(new AllianceCityWallConfig(WallType.Line, WallFlags.Left, Quaternion.Euler(0f, 0f, -45f)));
		AddConfig(new AllianceCityWallConfig(WallType.Line, WallFlags.Right, Quaternion.Euler(0f, 0f, 135f)));
		AddConfig(new AllianceCityWallConfig(WallType.Line, WallFlags.Top, Quaternion.Euler(0f, 0f, -135f)));
		AddConfig(new AllianceCityWallConfig(WallType.Line, WallFlags.Bottom, Quaternion.Euler(0f, 0f, 45f)));
		AddConfig(new AllianceCityWallConfig(WallType.Corner, WallFlags.LeftBottom, Quaternion.Euler(0f, 0f, 45f)));
		AddConfig(new AllianceCityWallConfig(WallType.Corner, WallFlags.LeftTop, Quaternion.Euler(0f, 0f, -45f)));
		AddConfig(new AllianceCityWallConfig(WallType.Corner, WallFlags.RightBottom, Quaternion.Euler(0f, 0f, 135f)));
		AddConfig(new AllianceCityWallConfig(WallType.Corner, WallFlags.RightTop, Quaternion.Euler(0f, 0f, -135f)));
		AddConfig(new AllianceCityWallConfig(WallType.CornerIn, WallFlags.LeftBottomCorner, Quaternion.Euler(0f, 0f, 45f)));
		AddConfig(new AllianceCityWallConfig(WallType.CornerIn, WallFlags.RightBottomCorner, Quaternion.Euler(0f, 0f, 135f)));
		AddConfig(new AllianceCityWallConfig(WallType.CornerIn, WallFlags.RightTopCorner, Quaternion.Euler(0f, 0f, -135f)));
		AddConfig(new AllianceCityWallConfig(WallType.CornerIn, WallFlags.LeftTopCorner, Quaternion.Euler(0f, 0f, -45f)));
		AddConfig(new AllianceCityWallConfig(WallType.DoubleCorner, WallFlags.LeftTopRight, Quaternion.Euler(0f, 0f, -135f)));
		AddConfig(new AllianceCityWallConfig(WallType.DoubleCorner, WallFlags.TopRightBottom, Quaternion.Euler(0f, 0f, 135f)));
		AddConfig(new AllianceCityWallConfig(WallType.DoubleCorner, WallFlags.RightBottomLeft, Quaternion.Euler(0f, 0f, 45f)));
		AddConfig(new AllianceCityWallConfig(WallType.DoubleCorner, WallFlags.BottomLeftTop, Quaternion.Euler(0f, 0f, -45f)));
		// Double inner corners use the bitwise union of two single corner values as their key, so
		// they sit apart from the single corner entries.
		AddConfig(new AllianceCityWallConfig(WallType.DoubleCornerIn, WallFlags.RightTopCorner | WallFlags.RightBottomCorner, Quaternion.Euler(0f, 0f, 135f)));
		AddConfig(new AllianceCityWallConfig(WallType.DoubleCornerIn, WallFlags.LeftTopCorner | WallFlags.LeftBottomCorner, Quaternion.Euler(0f, 0f, -45f)));
	}

	private AllianceCityWallConfig(WallType wallType, WallFlags wallFlags, Quaternion rotation)
	{
		WallType = wallType;
		WallFlags = wallFlags;
		Rotation = rotation;
	}

	private static void AddConfig(AllianceCityWallConfig config)
	{
		Configs.Add(config.WallFlags, config);
	}
}
