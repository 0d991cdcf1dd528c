/*
 * Renders one block of a kingdom map and forwards location, wall, bookmark and highlight updates
 * to the KingdomLocation of each configured cell. Init turns each cell's Index into kingdom tile
 * coordinates, with block x stepping tile x by 4 and block y stepping tile y by 8. It fills the
 * cell's foreground and decor tiles from the KingdomInfo tile-type arrays via AtlasHelper entries,
 * then sets the block's background material. Materials and meshes live in static caches shared by
 * every block, keyed by atlas texture, tile type or background key, and only ClearCache destroys
 * them. Decor tiles are hidden when an occupied world location lies under their footprint.
 */
using System.Collections.Generic;
using UnityEngine;


public class KingdomBlock : MonoBehaviour
{
    public Transform ChildsTransform = null;
    public Material DefaultBackMaterial = null;
    public Material EmperorDefaultBackMaterial = null;
    public KingdomTile BgTile = null;

    private int tX = 0;
    private int tY = 0;

    public int SX = 0;
    public int SY = 0;
    public int KingdomId = 0;
    public List<KingdomBlockConfig> Config = new List<KingdomBlockConfig>();

    /// <summary>
    /// Built once in Awake from Config, where a duplicate Index throws. The Set and Clear methods
    /// below throw for an Index that is not in Config.
    /// </summary>
    private readonly Dictionary<Vector2, KingdomBlockConfig> _configByIndex = new Dictionary<Vector2, KingdomBlockConfig>();

    private static readonly Dictionary<int, Material> _backgroundMaterialCache = new Dictionary<int, Material>();
    private static readonly Dictionary<int, Mesh> TilesMeshCache = new Dictionary<int, Mesh>();
    private static readonly Dictionary<Texture2D, MaterialInfo> MaterialsCache = new Dictionary<Texture2D, MaterialInfo>();
    private KingdomHelper.KingdomInfo _ki;

    /// <summary>
    /// Tile materials get render queue 2900, plus the layer offset, plus the number of materials
    /// cached so far, so queues follow the order in which textures are first used. The first
    /// foreground texture gets 2900, and a decor texture first seen when three materials exist gets
    /// 2900 + 51 + 3 = 2954.
    /// </summary>
    private const int ForegroundRenderQueueStart = 2900;
    private const int ForegroundRenderQueueOffset = 0; // tiles
    private const int DecorRenderQueueOffset = 51;
    private const string UNLIT_OPAQUE_SHADER = "Unlit/TextureNoZWrite";
    private static Shader decorShader;

    private const string UNLIT_TRANSPARENT_SHADER = "Unlit/Transparent";


    protected virtual Shader BaseBackShader
    {
        get
        {
            VerifyBaseBackShaderAction(ref decorShader, UNLIT_OPAQUE_SHADER, VerifyBaseBackShaderAction);
            return decorShader;
        }
    }

    protected virtual Shader DecorShader
    {
        get
        {
            VerifyDecorShaderAction(ref decorShader, UNLIT_TRANSPARENT_SHADER, VerifyDecorShaderAction);
            return decorShader;
        }
    }

    protected static VerifyShaderDelegate VerifyBaseBackShaderAction = VerifyShader;

    protected static VerifyShaderDelegate VerifyDecorShaderAction = VerifyShader;

    protected static void VerifyShader(ref Shader shader, string name, VerifyShaderDelegate action)
    {
        // Stores the result of Shader.Find for name through the ref parameter; a name Shader.Find
        // cannot resolve leaves it null.
        shader = Shader.Find(name);

        if (shader != null)
        {
            action = EmptyVerify;
        }
    }

    protected delegate void VerifyShaderDelegate(ref Shader s, string n, VerifyShaderDelegate del);

    /// <summary>
    /// A unit quad centred on the origin. CreateTextureInfoMesh pairs its four corners, in this
    /// order, with the four UV corners of an atlas region.
    /// </summary>
    private static readonly Vector3[] TileVertices = new[]
    {
        new Vector3(-.5f, -.5f), new Vector3(.5f, .5f), new Vector3(.5f, -.5f), new Vector3(-.5f, .5f)
    };

    private static readonly int[] TileTriangles = new[]
    {
        0, 1, 2, 0, 3, 1
    };

    private class MaterialInfo
    {
        public Material Material { get; private set; }
        public int RenderOrder { get; private set; }
        public Texture2D Texture { get; private set; }

        public MaterialInfo(Material material, int renderOrder, Texture2D texture)
        {
            Material = material;
            RenderOrder = renderOrder;
            Texture = texture;
        }
    }

    [System.Serializable]
    public class KingdomBlockConfig
    {
        public Vector2 Index = Vector2.zero;
        public KingdomTile Tile;
        public KingdomTile Decor;
        public KingdomLocation Location;
    }

    private static void EmptyVerify(ref Shader shader, string name, VerifyShaderDelegate action) { }

    private void Awake()
    {
        for (int i = 0; i < Config.Count; i++)
        {
            _configByIndex.Add(Config[i].Index, Config[i]);
        }
    }

    private void BookmarkChanged(UpdateTypes type, List<int> data)
    {
        for (int i = 0; i < Config.Count; i++)
        {
            Config[i].Location.UpdateBookmark();
        }
    }

    private void OnDisable()
    {
        CoreBase.Game.UserManager.BookmarkChanged -= BookmarkChanged;
    }

    private void OnEnable()
    {
        // Bookmark events reach the cells' locations only while the block is enabled.
        CoreBase.Game.UserManager.BookmarkChanged += BookmarkChanged;
    }

    public void Init(int xC, int yC, int kingdomId, KingdomHelper.KingdomInfo ki)
    {
        _ki = ki;
        SX = xC;
        SY = yC;
        KingdomId = kingdomId;

        // With no kingdom info, the block shows only the background for tile type -1, hides its
        // children and resets KingdomId to 0. The background is chosen before that reset, so the
        // throne-kingdom check still uses the kingdomId passed in, and the locations are
        // initialised with that value too.
        if (ki == null)
        {
            BgTile.SetMaterial(GetBackgroundMaterial(-1));
            KingdomId = 0;
            ChildsTransform.gameObject.SetActive(false);
            for (int i = 0; i < Config.Count; i++)
            {
                tX = (int)Config[i].Index.x + xC * 4;
                tY = (int)Config[i].Index.y + yC * 8;
                Config[i].Location.Init(tX, tY, kingdomId);
            }

            return;
        }

        ChildsTransform.gameObject.SetActive(true);

        for (int i = 0; i < Config.Count; i++)
        {
            // For example, Index (1, 3) in block (2, 5) gives tX = 1 + 2 * 4 = 9 and tY = 3 + 5 *
            // 8 = 43.
            tX = (int)Config[i].Index.x + xC * 4;
            tY = (int)Config[i].Index.y + yC * 8;
            short tileType = ki.foreground[tX, tY];
            KingdomTile mapTile = Config[i].Tile;
            InitMapTile(mapTile, tileType, ForegroundRenderQueueOffset);
            tileType = ki.decor[tX, tY];
            KingdomTile decorTile = Config[i].Decor;
            InitMapTile(decorTile, tileType, DecorRenderQueueOffset);
            Config[i].Location.Init(tX, tY, kingdomId);
        }

        // The background array is indexed by block coordinates, not tile coordinates.
        short backgroudType = ki.backgroud[xC, yC];
        BgTile.SetMaterial(GetBackgroundMaterial(backgroudType));

        // Decor visibility needs the _ki set above and kingdom data from the kingdom manager.
        // Without either, decor stays as InitMapTile left it.
        UpdateDecorVisibility();
    }

    protected virtual void InitMapTile(KingdomTile kingdomTile, short currentTileType, int renderOffset)
    {
        MaterialInfo mtinfo = null;
        AtlasHelper.TextureInfo ti = null;

        // Tile type -1 means no tile, and InitTile then deactivates the tile object. Materials are
        // shared per atlas texture, so every tile type on one atlas uses one material and one
        // render queue.
        if (currentTileType != -1)
        {
            ti = AtlasHelper.LoadInfo(currentTileType);
            if (!MaterialsCache.TryGetValue(ti.Texture, out mtinfo))
            {
                int roffs = ForegroundRenderQueueStart + renderOffset + MaterialsCache.Count;
                Material mtl = CreateTextureInfoMaterial(ti, DecorShader, roffs);
                mtinfo = new MaterialInfo(mtl, roffs, ti.Texture);
                MaterialsCache.Add(ti.Texture, mtinfo);
            }
        }

        InitTile(kingdomTile, ti, currentTileType, mtinfo, TilesMeshCache);
    }

    private Material GetBackgroundMaterial(int tileType)
    {
        int cacheKey = tileType;

        // The throne kingdom shifts the cache key past the short range, so its background materials
        // are cached apart from others of the same tile type.
        if (KingdomId == DataHelper.ThroneKingdomId)
        {
            cacheKey += 1 << 16;
        }

        Material ret;
        if (_backgroundMaterialCache.TryGetValue(cacheKey, out ret))
        {
            return ret;
        }

        // Fallback order: a material for the atlas entry, then a copy of the throne or default
        // back material, then the background of the kingdom's first block.
        AtlasHelper.TextureInfo ti = AtlasHelper.LoadInfo(tileType);

        if (ti != null)
        {
            ret = CreateTextureInfoMaterial(ti, BaseBackShader);
        }
        else if (KingdomId == DataHelper.ThroneKingdomId && EmperorDefaultBackMaterial)
        {
            // The material is copied so that ClearCache can destroy cached materials without
            // destroying the assigned assets.
            ret = new Material(EmperorDefaultBackMaterial.shader);
            ret.CopyPropertiesFromMaterial(EmperorDefaultBackMaterial);
        }
        else if (DefaultBackMaterial)
        {
            ret = new Material(DefaultBackMaterial.shader);
            ret.CopyPropertiesFromMaterial(DefaultBackMaterial);
        }
        else
        {
            // Returns null without caching when the kingdom is unknown, or when the tile already
            // is the first block's tile; the second case also stops the recursion below from
            // looping.
            KingdomHelper.KingdomInfo ki = KingdomHelper.GetKingdom(KingdomId);
            if (ki == null)
            {
                return null;
            }

            short firstTile = ki.backgroud[0, 0];
            if (tileType == firstTile)
            {
                return null;
            }

            // The recursive result is cached under this key as well as under firstTile's key.
            ret = GetBackgroundMaterial(firstTile);
        }

        _backgroundMaterialCache.Add(cacheKey, ret);

        return ret;
    }

    protected virtual Material CreateTextureInfoMaterial(AtlasHelper.TextureInfo ti, Shader shader, int renderQueue = 1000)
    {
        // Background materials use the default render queue of 1000, while tile materials pass in
        // their computed queue.
        var ret = new Material(shader) { renderQueue = renderQueue };
        if (ti != null)
        {
            ret.mainTexture = ti.Texture;
        }

        return ret;
    }

    /// <summary>
    /// Scans the decor's footprint of sizeX by sizeY cells, starting at the decor tile. It hides
    /// the decor if any cell holds a world location whose type is neither Empty nor None.
    /// </summary>
    private void UpdateConfigDecor(int z, Data.KingdomData kingdomData = null)
    {
        if (kingdomData == null && !CoreBase.Game.KingdomManager.KingdomsById.TryGetValue(KingdomId, out kingdomData))
        {
            return;
        }

        tX = (int)Config[z].Index.x + SX * 4;
        tY = (int)Config[z].Index.y + SY * 8;
        short type = _ki.decor[tX, tY];
        if (type == -1)
        {
            return;
        }

        var atlas = AtlasHelper.LoadInfo(type);

        if (atlas == null)
        {
            return;
        }

        bool visible = false;

        Point kingdomLocation = new Point();
        bool borderCrossCoordinatesChanged = false;
        for (int i = 0; i < atlas.sizeX; i++)
        {
            for (int j = 0; j < atlas.sizeY; j++)
            {
                kingdomLocation.X = kingdomData.Point.X;
                kingdomLocation.Y = kingdomData.Point.Y;
                int localX, localY;
                CalcCellIndex(tX, tY, i, j, out localX, out localY);

                //check for kingdo coordinates offset
                if (localX < 0)
                {
                    // A kingdom spans 512 by 1024 cells. A local x of -1 moves to the kingdom at X
                    // - 1 with local x 511, and a local x of 512 moves to X + 1 with local x 0.
                    kingdomLocation.X -= 1;
                    localX += 512;
                    borderCrossCoordinatesChanged = true;
                }
                if (localX > 511)
                {
                    kingdomLocation.X += 1;
                    localX -= 512;
                    borderCrossCoordinatesChanged = true;
                }
                if (localY < 0)
                {
                    kingdomLocation.Y -= 1;
                    localY += 1024;
                    borderCrossCoordinatesChanged = true;
                }
                if (localY > 1023)
                {
                    kingdomLocation.Y += 1;
                    localY -= 1024;
                    borderCrossCoordinatesChanged = true;
                }

                Data.KingdomData localKingdom;
                if (borderCrossCoordinatesChanged)
                {
                    // A cell in a neighbouring kingdom is skipped when no kingdom is registered at
                    // that point.
                    if (!CoreBase.Game.KingdomManager.KingdomsByPoint.TryGetValue(kingdomLocation, out localKingdom))
                    {
                        continue;
                    }
                }
                else
                {
                    localKingdom = kingdomData;
                }
                Data.WorldLocationData data;
                if (!CoreBase.Game.User.WorldLocations.TryGetValue(new Point(localX, localY, localKingdom.KingdomId), out data))
                {
                    continue;
                }

                if (data == null)
                {
                    continue;
                }

                if (data.Data != null && (data.Data.Type != Braredex.Vikings.Server.API.Dictionary.LocationType.Empty) &&
                    data.Data.Type != Braredex.Vikings.Server.API.Dictionary.LocationType.None)
                {
                    visible = true;
                    break;
                }
            
            }

            if (visible)
            {
                break;
            }
        }

        // The decor stays visible only when no cell of its footprint is occupied.
        Config[z].Decor.gameObject.SetActive(!visible);
    }

    public void UpdateDecorVisibility()
    {
        if (_ki == null || CoreBase.Game.User == null)
        {
            return;
        }

        Data.KingdomData kingdomData;
        if (!CoreBase.Game.KingdomManager.KingdomsById.TryGetValue(KingdomId, out kingdomData))
        {
            return;
        }

        for (int i = 0; i < Config.Count; i++)
        {
            UpdateConfigDecor(i, kingdomData);
        }
    }

    /// <summary>
    /// Moves from tile (x, y) by xOffset and yOffset on a grid whose rows are staggered by parity.
    /// Each offset step changes the row, and the column shift depends on whether the starting row
    /// or the intermediate row is even. From (10, 4), xOffset 1 gives (11, 5) and yOffset 1 gives
    /// (10, 5).
    /// </summary>
    public static void CalcCellIndex(int x, int y, int xOffset, int yOffset, out int x1, out int y1)
    {
        x1 = x;
        y1 = y;
        y1 += xOffset;
        x1 += Mathf.FloorToInt((xOffset + (y % 2 == 0 ? 1 : 0)) / 2.0f);
        x1 -= Mathf.CeilToInt((yOffset - (y1 % 2 == 0 ? 1 : 0)) / 2.0f);
        y1 += yOffset;
    }

    private void InitTile(KingdomTile tile, AtlasHelper.TextureInfo textureInfo, int tileType, MaterialInfo materialInfo,
    Dictionary<int, Mesh> meshCache)
    {
        if (tileType == -1)
        {
            // activeSelf is checked first so that SetActive is called only when the state changes.
            if (tile.gameObject.activeSelf)
            {
                tile.gameObject.SetActive(false);
            }

            return;
        }

        Mesh mesh;
        // Meshes are keyed by tile type and shared by foreground and decor tiles, because one tile
        // type reads one atlas record.
        if (!meshCache.TryGetValue(tileType, out mesh))
        {
            mesh = CreateTextureInfoMesh(textureInfo);
            meshCache.Add(tileType, mesh);
        }

        tile.SetMaterial(materialInfo.Material);
        if (textureInfo != null)
        {
            tile.SetScale(textureInfo.Scale);
        }

        tile.MeshFilter.sharedMesh = mesh;
        if (!tile.gameObject.activeSelf)
        {
            tile.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Destroys every cached material and mesh. Any tile still pointing at them keeps a destroyed
    /// reference until it is initialised again, and AtlasHelper's caches are left untouched.
    /// </summary>
    public static void ClearCache()
    {
        foreach (var material in _backgroundMaterialCache)
        {
            Destroy(material.Value);
        }

        _backgroundMaterialCache.Clear();

        foreach (var cachedMesh in TilesMeshCache)
        {
            Destroy(cachedMesh.Value);
        }

        TilesMeshCache.Clear();

        foreach (var cachedMtl in MaterialsCache)
        {
            Destroy(cachedMtl.Value.Material);
        }

        MaterialsCache.Clear();
    }

    public void SetEmptyLocation(Vector2 index, Point point)
    {
        var loc = _configByIndex[index].Location;
        loc.SetLocation(null);
    }

    public void SetLocation(Vector2 index, Data.LocationData loc)
    {
        _configByIndex[index].Location.SetLocation(loc);
    }

    public void ClearAllianceWall(Vector2 index)
    {
        var loc = _configByIndex[index].Location;
        loc.SetAllianceWall(null);
    }
    public void SetAllianceWall(Vector2 index, Dictionary<int, WallFlags> loc)
    {
        _configByIndex[index].Location.SetAllianceWall(loc);
    }

    /// <summary>
    /// Clears the location and the alliance wall of every cell, but leaves tiles and decor as they
    /// are.
    /// </summary>
    public void Clear()
    {
        for (var i = 0; i < Config.Count; i++)
        {
            Config[i].Location.ClearLocation();
            Config[i].Location.SetAllianceWall(null);
        }
    }

    public void UpdateNavigationHighlight()
    {
        for (var i = 0; i < Config.Count; i++)
        {
            Config[i].Location.UpdateNavigationHighlightState();
        }
    }

    /// <summary>
    /// UVs follow the quad's vertex order: the (-0.5, -0.5) corner maps to (offsetX, offsetY) and
    /// the (0.5, 0.5) corner to (offsetX + Width, offsetY + Height), so region offsets and sizes
    /// are in atlas UV units.
    /// </summary>
    protected Mesh CreateTextureInfoMesh(AtlasHelper.TextureInfo ti)
    {
        var localUv = new[]
        {
            new Vector2(ti.offsetX, ti.offsetY),
            new Vector2(ti.offsetX + ti.Width, ti.offsetY + ti.Height),
            new Vector2(ti.offsetX + ti.Width, ti.offsetY),
            new Vector2(ti.offsetX, ti.offsetY + ti.Height),
        };

        var mesh = new Mesh
        {
            vertices = TileVertices,
            triangles = TileTriangles,
            uv = localUv
        };
        return mesh;
    }
}
