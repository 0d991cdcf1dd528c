using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The world map's layout of each kingdom (tiles, decor, backgrounds and cell kinds) and the map
/// configs and atlases preloaded for it.
/// </summary>
public static class KingdomHelper
{
	/// <summary>Cells of a kingdom across and down.</summary>
	public const int Width = 512;
	public const int Height = 1024;
	/// <summary>A map block covers 4 by 8 cells.</summary>
	public const int BlockWidth = 4;
	public const int BlockHeight = 8;

	public class KingdomInfo
	{
		public readonly int Id;
		/// <summary>Tile type of each cell; -1 is no tile.</summary>
		public readonly short[,] foreground = new short[Width, Height];
		public readonly short[,] decor = new short[Width, Height];
		/// <summary>Background of each block; -1 is the default background.</summary>
		public readonly short[,] backgroud = new short[Width / BlockWidth, Height / BlockHeight];
		/// <summary>0 is no land (nothing opens there and nothing can stand there), 1 is land, 2 is forest.</summary>
		public readonly byte[,] cellType = new byte[Width, Height];

		public KingdomInfo(int id)
		{
			Id = id;
			Fill(foreground, -1);
			Fill(decor, -1);
			Fill(backgroud, -1);
			for (int x = 0; x < Width; x++)
			{
				for (int y = 0; y < Height; y++)
				{
					cellType[x, y] = 1;
				}
			}
		}

		private static void Fill(short[,] array, short value)
		{
			for (int x = 0; x < array.GetLength(0); x++)
			{
				for (int y = 0; y < array.GetLength(1); y++)
				{
					array[x, y] = value;
				}
			}
		}
	}

	public static readonly Dictionary<string, TextAsset> preloadedConfigs = new Dictionary<string, TextAsset>();
	public static readonly Dictionary<string, Texture2D> preloadedTextures = new Dictionary<string, Texture2D>();

	private static readonly Dictionary<int, KingdomInfo> _kingdoms = new Dictionary<int, KingdomInfo>();

	/// <summary>
	/// The layout of a kingdom. There are no map files here, so each kingdom is land without
	/// tiles; the layout is built once per kingdom and kept.
	/// </summary>
	public static KingdomInfo GetKingdom(int kingdomId)
	{
		KingdomInfo info;
		if (!_kingdoms.TryGetValue(kingdomId, out info))
		{
			info = new KingdomInfo(kingdomId);
			_kingdoms.Add(kingdomId, info);
		}
		return info;
	}
}
