/*
 * Looks up per-tile texture regions inside atlas textures using two preloaded binary configs, and
 * caches the results. The static entry points lazily resolve one shared instance and forward to
 * overridable Internal methods, so a subclass can change how records are read or cached. LoadInfo
 * reads a 20-byte record for a tile index, finds that record's atlas texture and the atlas's pixel
 * size, then builds a TextureInfo with its Scale and caches it, null results included. All caches
 * are static and shared by every caller. ClearCache empties the texture and record caches but
 * keeps atlas sizes.
 */
using System.Collections.Generic;
using UnityEngine;

public class AtlasHelper
{
    /// <summary>
    /// Bytes per tile record: a ushort atlas index at 0, byte sizeX at 2, byte sizeY at 3, then
    /// four floats for offsetX, offsetY, Width and Height at 4, 8, 12 and 16.
    /// </summary>
    protected int TEXTURE_INFO_SIZE = 20;

    public class AtlasInfo
    {
        public int Width;
        public int Height;

        /// <summary>
        /// Width and Height are scaled in units of 256 atlas pixels, so a 2048-pixel-wide atlas
        /// with a region Width of 0.125 gives 2048 / 256 * 0.125 = 1. With no known atlas size it
        /// falls back to the record's sizeX and sizeY cell counts.
        /// </summary>
        public Vector2 GetRelativeSize(TextureInfo textureinfo)
        {
            if (Width > 0 && Height > 0)
            {
                return new Vector2(Width / 256f * textureinfo.Width, Height / 256f * textureinfo.Height);
            }

            return new Vector2(textureinfo.sizeX, textureinfo.sizeY);
        }
    }

    public class TextureInfo
    {
        public float offsetX;
        public float offsetY;
        public float Width = 1;
        public float Height = 1;
        public int sizeX;
        public int sizeY;
        public Texture2D Texture;
        public Vector2 Scale = Vector2.one;
        public bool isWater;

        public TextureInfo(Texture2D t, float x, float y, float w, float h, int xs, int ys)
        {
            Texture = t;
            offsetX = x;
            offsetY = y;
            Width = w;
            Height = h;
            sizeX = xs;
            sizeY = ys;
        }
    }

    private static readonly Dictionary<int, AtlasInfo> loadedAtlasSizes = new Dictionary<int, AtlasInfo>();
    private static readonly Dictionary<int, Texture2D> loadedAtlasesCache = new Dictionary<int, Texture2D>();
    protected static byte[] atlasConfig = null;
    /// <summary>
    /// Eight bytes per atlas, an Int32 width then an Int32 height, with atlas index 1 at offset 0.
    /// </summary>
    protected static byte[] atlasSizes = null;
    private static readonly Dictionary<int, TextureInfo> cache = new Dictionary<int, TextureInfo>();
    protected static AtlasHelper Instance;

    #region Static Interface

    public static void Create()
    {
        // The instance is resolved only once, and every static entry point calls this first, so
        // the entry points can be used in any order.
        if (Instance != null)
        {
            return;
        }

        Instance = IoCSetup.Resolve<AtlasHelper>();
        Instance.CreateInternal();
    }

    public static void Init()
    {
        Create();
        Instance.InitInternal();
    }

    public static TextureInfo LoadInfo(int index)
    {
        Create();
        return Instance.LoadInfoInternal(index);
    }

    public static void ClearCache()
    {
        Create();
        Instance.ClearCacheInternal();
    }

    #endregion

    #region Protected Methods

    protected virtual void CreateInternal()
    {
    }

    protected virtual void InitInternal()
    {
        // Missing preloaded configs become empty arrays rather than null, and each call re-reads
        // both configs.
        TextAsset tmp;
        KingdomHelper.preloadedConfigs.TryGetValue("resources/world_maps/config_atlases", out tmp);
        atlasConfig = tmp == null ? new byte[0] : tmp.bytes;
        TextAsset tmp1;
        KingdomHelper.preloadedConfigs.TryGetValue("resources/world_maps/atlas_sizes", out tmp1);
        atlasSizes = tmp1 == null ? new byte[0] : tmp1.bytes;
    }

    protected virtual TextureInfo LoadInfoInternal(int index)
    {
        // An empty config makes each call retry Init, so a config preloaded after the first lookup
        // is still picked up.
        if (atlasConfig == null)
        {
            Init();
        }

        if (atlasConfig != null && atlasConfig.Length < 1)
        {
            Init();
        }

        TextureInfo ret;
        if (cache.TryGetValue(index, out ret))
        {
            return ret;
        }

        int offset = TEXTURE_INFO_SIZE * index;
        // Out-of-range indices, including negatives, are cached as null once a config is loaded,
        // so later calls return quickly. For example, index 3 reads bytes 60..79.
        if (atlasConfig.Length - offset < TEXTURE_INFO_SIZE || offset < 0)
        {
            if (atlasConfig.Length > 0)
            {
                cache.Add(index, null);
            }
            return null;
        }

        int atlasIndex = System.BitConverter.ToUInt16(atlasConfig, offset);

        Texture2D atlas;
        // A missing atlas texture is cached as null too, so the texture lookup runs at most once
        // per atlas index until ClearCache.
        if (!loadedAtlasesCache.TryGetValue(atlasIndex, out atlas))
        {
            string tag = "resources/world_maps/atlases/" + atlasIndex;
            KingdomHelper.preloadedTextures.TryGetValue(tag, out atlas);
            loadedAtlasesCache.Add(atlasIndex, atlas);
        }


        AtlasInfo atlasSize;
        if (!loadedAtlasSizes.TryGetValue(atlasIndex, out atlasSize))
        {
            int width = 0;
            int height = 0;

            // Atlas indices are 1-based in the sizes table, so atlas 3 reads bytes 16..23. If the
            // table is too short, width and height stay 0 and GetRelativeSize uses the cell counts
            // instead.
            int offsetSize = (atlasIndex - 1) * 8;
            if (atlasSizes != null && atlasSizes.Length >= offsetSize + 8)
            {
                width = System.BitConverter.ToInt32(atlasSizes, offsetSize);
                height = System.BitConverter.ToInt32(atlasSizes, offsetSize + 4);
            }
            atlasSize = new AtlasInfo()
            {
                Width = width,
                Height = height,
            };

            loadedAtlasSizes.Add(atlasIndex, atlasSize);
        }

        ret = ReadTextureInfo(atlas, atlasConfig, offset);

        ret.Scale = atlasSize.GetRelativeSize(ret);

        cache.Add(index, ret);
        return ret;
    }

    protected virtual TextureInfo ReadTextureInfo(Texture2D atlas, byte[] atlasConfig, int indexOffset)
    {
        return new TextureInfo(atlas,
            System.BitConverter.ToSingle(atlasConfig, indexOffset + 4),
            System.BitConverter.ToSingle(atlasConfig, indexOffset + 8),
            System.BitConverter.ToSingle(atlasConfig, indexOffset + 12),
            System.BitConverter.ToSingle(atlasConfig, indexOffset + 16),
            atlasConfig[indexOffset + 2],
            atlasConfig[indexOffset + 3]);
    }

    protected virtual void ClearCacheInternal()
    {
        loadedAtlasesCache.Clear();
        cache.Clear();
    }

    #endregion
}
