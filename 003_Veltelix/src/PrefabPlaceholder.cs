using System;
using System.Collections.Generic;
using Braredex.Vikings.Server.API.Dictionary;
using UnityEngine;

/// <summary>
/// The plainest working form of the framework's prefabs, for a build that has none (the engine
/// hands out a blank object for every resource): a control's root widget (a list's is its list
/// widget), and the nodes that the framework's own controls put their children in.
/// </summary>
public static class PrefabPlaceholder
{
    private static readonly Dictionary<string, Action<GameObject>> Prefabs = new Dictionary<string, Action<GameObject>>
    {
        { "EmptyPanel", go => go.AddComponent<UIPanel>() },
        { "QuestPanel", go => { go.AddComponent<UIPanel>(); AddCommandButton(go, "TakeAward", "TakeAwardClick"); } },
        { "Blocks/Progress", go => { AddCommandButton(go, "FreeBoost", "FreeBoostClick"); AddCommandButton(go, "Boost", "BoostClick"); } },
        { "EmptyDialog", AddDialogNodes },
        { "EmptyDialogWithShading", AddDialogNodes },
        { "BackgroundControl", go => AddNode(go, "content", false) },
        { "World/WorldBackground", go => AddNode(go, "content", false) },
        { "AlliancePanel/AllianceSearchControl", go => AddInput(go, "AllyName") },
        { "AlliancePanel/AllianceListBox", go => go.AddComponent<AllianceUIListBox>() },
        { "AlliancePanel/AllianceExpelUserDialogContent", go => AddInput(go, "MessageInput") },
        { "Competitions/CompetitionDescriptionControl", go => go.AddComponent<PreferableSizeController>() },
        { "Competitions/CompetitionAllianceDescriptionControl", go => go.AddComponent<PreferableSizeController>() },
        { "Competitions/ThroneBattle/ThroneBattleMoveToKingdomControl", go => { go.AddComponent<PreferableSizeController>(); AddPath(go, "Text"); } },
        { "AlertBackground", go => AddNode(go, "content", false) },
        { "ModalBackground", go => AddNode(go, "content", false) },
        { "World/SendHeroBlock", go => AddPath(go, "Image/Icon").AddComponent<UITexture>() },
        { "Monsters/NotEnoughEnergyControl", go => go.AddComponent<PreferableSizeController>() },
        { "World/KingdomsBattle/WorldKingdomsBattleAllianceBlock", go => go.AddComponent<PreferableSizeController>() },
        { "World/WorldItemInfoControl", go => { go.AddComponent<PreferableSizeController>(); AddPath(go, "Text"); } },
        { "WorldThrone/Presents/ThroneEmperorSendGiftBlock", go => AddNodes(go, "UserIdInput", typeof(UILabel), typeof(UIInputEx)) },
        { "WorldThrone/Presents/ArmorInfo/ThroneEmperorArmorInformationBonuses", go => { go.AddComponent<PreferableSizeController>(); AddPath(go, "Table"); } },
        { "BuildingsPanel/CommandCenter/Units/Units", go => { go.AddComponent<PreferableSizeController>(); AddPath(go, "units/content"); } },
        { "BuildingsPanel/CommandCenter/MarchDetail/Info", go => go.AddComponent<PreferableSizeController>() },
        { "BuildingsPanel/Embassy/EmbassyListItem", go => AddLabels(go, "Background/Building/TextContent/left/", "MigthText", "UnitText", "NameText") },
        { "ListBox", go => go.AddComponent<UIListBox>() },
        { "Scroll", go => go.AddComponent<UIListBox>() },
        { "Gym/UnitTypeListItem", go => go.AddComponent<PreferableSizeController>() },
        { "GameItem", go => AddNodes(go, "Background", typeof(UIWidget)) },
        { "BoostItem", go => go.AddComponent<PreferableSizeController>() },
        { "BuildingsPanel/Jewelry/Combination/Combination", go =>
            {
                AddNodes(go, "Combine", typeof(UIButton));
                AddNodes(go, "Donate", typeof(UIButton));
                AddNodes(go, "Free", typeof(UIButton));
                AddNodes(go, "ResultElement/MaterialClass", typeof(UISprite));
                AddNodes(go, "ResultElement/Texture", typeof(UITexture), typeof(TweenAlpha), typeof(TweenScale));
            }
        },
        { "BuildingsPanel/Jewelry/JewelInfo/JewelryStoneDetailsIconBlock", go => go.AddComponent<PreferableSizeController>() },
        { "BuildingsPanel/Jewelry/Safe/JewelStashElementTile", go => AddPath(go, "content/childs") },
        { "BuildingsPanel/Jewelry/Safe/JewelElementClassesContainer", go => AddPath(go, "jewels") },
        { "BuildingsPanel/RuneShop/Combination/MassStoneCombinationBlock", go => go.AddComponent<PreferableSizeController>() },
        { "BuildingsPanel/RuneShop/Combination/Combination", go =>
            {
                AddNodes(go, "ResultElement/MaterialClass", typeof(UISprite));
                AddNodes(go, "ResultElement/Texture", typeof(UITexture), typeof(TweenAlpha), typeof(TweenScale));
                AddNodes(go, "StoneCount/Label", typeof(UILabel));
            }
        },
        { "Settings/SettingsControl", go => go.AddComponent<PreferableSizeController>() },
        { "ChatPanel/InputChat", go => AddNodes(go, "Tiles/Background", typeof(UIWidget)) },
        { "ChatPanel/ChatMessage", AddChatMessageNodes },
        { "ChatPanel/SystemChatMessage", AddChatMessageNodes },
        { "NotificationsWidget/NotificationContent", go => go.AddComponent<NotificationAnimation>().Animator = go.AddComponent<Animator>() },
        { "Mail/Common/MailDescriptionBlock", go => go.AddComponent<PreferableSizeController>() },
        { "BuildingsPanel/Blacksmith/Craft/CraftArmorPanel/SelectMaterialBlock", go => AddPath(go, "CraftCompleteFX") },
        { "RenameHeroControl", go => AddNodes(go, "TopContent/HeroNameInput", typeof(UILabel), typeof(UIInputEx)) },
        { "Hero/HeroSets/CreateChangeHeroSetDialogContent", go => AddNodes(go, "SetNameInput", typeof(UILabel), typeof(UIInputEx)) },
        { "Research/ResearchRace", go => AddResearchTile(go, ResearchType.Race) },
        { "Research/ClassListItem", go => { go.AddComponent<PreferableSizeController>(); AddPath(go, "childs"); } },
        { "BuildingsPanel/AllianceCity/Improve/AllianceCityBuildingImproveBlock", go => AddPath(go, "Table") },
        { "Mail/Report/Block/ResourceGain", go => { go.AddComponent<PreferableSizeController>(); AddPath(go, "content"); } },
        { "BuildingsPanel/Castle/StatisticItems/Economy/EconomyDetailButtons", go => AddPath(go, "content") },
        { "WorldThrone/WinnersTab/ThroneBattleWinnersInfoAllWinnersControl", go => AddPath(go, "content") },
    };

    /// <summary>
    /// The scene prefabs' placeholders by resource path: the scripts the views find on them.
    /// </summary>
    private static readonly Dictionary<string, Action<GameObject>> ViewPrefabs = new Dictionary<string, Action<GameObject>>
    {
        { "ViewPrefabs/CellView/CellView", go => go.AddComponent<CellView>() },
        { "ViewPrefabs/GlobalMap/LocationUI/LocationUIBookmark", go => go.AddComponent<LocationUIBookmark>() },
        { "ViewPrefabs/GlobalMap/LocationUI/LocationUIName", go => go.AddComponent<LocationUIName>() },
        { "ViewPrefabs/GlobalMap/LocationUI/LocationUIWonderName", go => go.AddComponent<LocationUIWonderName>() },
        { "ViewPrefabs/GlobalMap/LocationUI/LocationUIWonderTitle", go => go.AddComponent<LocationUIWonderTitle>() },
        { "ViewPrefabs/GlobalMap/LocationUI/LocationUIMonsterName", go => go.AddComponent<LocationUIMonsterName>() },
        { "ViewPrefabs/GlobalMap/LocationUI/LocationUILevel", go => go.AddComponent<LocationUILevel>() },
        { "ViewPrefabs/GlobalMap/LocationUI/LocationUIMonsterLevel", go => go.AddComponent<LocationUIMonsterLevel>() },
        { "ViewPrefabs/GlobalMap/LocationUI/LocationUITimer", go => go.AddComponent<LocationUITimer>() },
        { "ViewPrefabs/GlobalMap/LocationUI/LocationUIWaiter", go => go.AddComponent<LocationUIWaiter>() },
        { "ViewPrefabs/GlobalMap/LocationUI/LocationUIEmperor", go => go.AddComponent<LocationUIEmperor>() },
        { "ViewPrefabs/GlobalMap/LocationUI/LocationUIAllianceCityName", go => go.AddComponent<LocationUIAllianceCityName>() },
        { "ViewPrefabs/ViewLabel/ViewLabel_v2", go => go.AddComponent<ViewLabel_v2>() },
        { "ViewPrefabs/KingdomsMap/KingdomsInfo", AddKingdomsInfoNodes },
        { "ViewPrefabs/KingdomsMap/KingdomsBack", go => go.AddComponent<SpriteRenderer>() },
        { "ViewPrefabs/KingdomsMap/KingdomUILabel", go => { go.AddComponent<UIPanel>(); go.AddComponent<KingdomUILabel>(); } },
    };

    /// <summary>
    /// A kingdom on the kingdoms map: its wonder's picture is a renderer with its material.
    /// </summary>
    private static void AddKingdomsInfoNodes(GameObject go)
    {
        MeshRenderer texture = AddPath(go, "Texture").AddComponent<MeshRenderer>();
        texture.sharedMaterial = new Material(Shader.Find("Custom/Building"));
        go.AddComponent<KingdomsInfoView>().Texture = texture;
    }

    /// <summary>
    /// A city building's skin (a bundle the city loads as a native resource): the sprite the view sorts and the
    /// effects node the academy's view looks up.
    /// </summary>
    private static void AddBuildingNodes(GameObject go)
    {
        go.AddComponent<SpriteRenderer>();
        AddPath(go, "effects");
    }

    [RuntimeInitializeOnLoadMethod]
    private static void CompleteViewPrefabs()
    {
        Resources.prefabPlaceholder = (path, prefab) =>
        {
            Action<GameObject> build;
            if (ViewPrefabs.TryGetValue(path, out build))
            {
                build(prefab);
            }
            else if (path.StartsWith("resources/buildings/"))
            {
                AddBuildingNodes(prefab);
            }
            else if (path.StartsWith("ViewPrefabs/GlobalMap/AllianceCityWall/"))
            {
                // A piece of a clan city's wall, of each WallType: its script, with no renderer to colour.
                prefab.AddComponent<AllianceCityWall>().Renderers = new MeshRenderer[0];
            }
        };
    }

    /// <summary>
    /// Completes a blank instance of the named prefab (one without any widget or panel) of the control.
    /// </summary>
    public static void Complete(GameObject instance, string prefabName, DynamicControl control)
    {
        if (instance.GetComponent<UIRect>())
        {
            return;
        }
        // The roots the prefab binds as the control's content root (and its bonus rows' root) are nodes of their own.
        foreach (string root in new[] { "ContentRoot", "BonusesRoot" })
        {
            var rootProperty = control.Resolve(root) as EZData.Property<GameObject>;
            if (rootProperty != null && rootProperty.GetValue() == null)
            {
                rootProperty.SetValue(AddPath(instance, root));
            }
        }
        // The widgets the prefab binds for the tutorial to point at: an improve block's button, a research class's rect,
        // a world dialog's attack button, a send block's send button.
        foreach (string pointed in new[] { "ImproveButtonGameObject", "TutorialRectGameObject", "ButtonGameObject", "SendButtonGameObject" })
        {
            var pointedProperty = control.Resolve(pointed) as EZData.Property<GameObject>;
            if (pointedProperty != null && pointedProperty.GetValue() == null)
            {
                pointedProperty.SetValue(AddPath(instance, pointed));
                pointedProperty.GetValue().AddComponent<UIWidget>();
            }
        }
        Action<GameObject> build;
        if (prefabName != null && Prefabs.TryGetValue(prefabName, out build))
        {
            build(instance);
        }
        if (!instance.GetComponent<UIRect>())
        {
            instance.AddComponent<UIWidget>();
        }
    }

    /// <summary>
    /// A world map block with no cells (a blank prefab) gets its 4 by 8 cells: a ground tile and a
    /// decor tile under the block's child node, and the location with its click renderer and material; the block's
    /// background tile sits on the block.
    /// </summary>
    public static void CompleteKingdomBlock(KingdomBlock block)
    {
        if (block.Config.Count > 0)
        {
            return;
        }
        block.ChildsTransform = AddPath(block.gameObject, "Childs").transform;
        block.BgTile = AddTile(block.gameObject, "Background");
        for (int x = 0; x < KingdomHelper.BlockWidth; x++)
        {
            for (int y = 0; y < KingdomHelper.BlockHeight; y++)
            {
                string cell = "Cell" + x + "_" + y;
                GameObject location = AddPath(block.gameObject, cell);
                var config = new KingdomBlock.KingdomBlockConfig
                {
                    Index = new Vector2(x, y),
                    Tile = AddTile(block.ChildsTransform.gameObject, cell + "Tile"),
                    Decor = AddTile(block.ChildsTransform.gameObject, cell + "Decor"),
                    Location = location.AddComponent<KingdomLocation>()
                };
                config.Location.rdr = AddPath(location, "Click").AddComponent<MeshRenderer>();
                config.Location.SharedMaterial = new Material(Shader.Find("Unlit/Transparent"));
                block.Config.Add(config);
            }
        }
    }

    private static KingdomTile AddTile(GameObject parent, string name)
    {
        KingdomTile tile = AddPath(parent, name).AddComponent<KingdomTile>();
        tile.tr = tile.transform;
        tile.mr = tile.gameObject.AddComponent<MeshRenderer>();
        tile.MeshFilter = tile.gameObject.AddComponent<MeshFilter>();
        return tile;
    }

    /// <summary>
    /// The node at the path (made with its parents where missing) with the components a control finds there.
    /// </summary>
    private static void AddNodes(GameObject go, string path, params Type[] components)
    {
        GameObject node = AddPath(go, path);
        foreach (Type component in components)
        {
            node.AddComponent(component);
        }
    }

    /// <summary>
    /// A button of the prefab: its widget, and the binding of its click to the control's command.
    /// </summary>
    private static void AddCommandButton(GameObject go, string path, string command)
    {
        GameObject button = AddPath(go, path);
        button.AddComponent<UIWidget>();
        button.AddComponent<NguiCommandBinding>().Path = command;
    }

    /// <summary>
    /// A research tree's tile of the research, bound to its selection; its drawing (skin, icon, labels) is art
    /// that isn't shipped, so it stays switched off.
    /// </summary>
    private static void AddResearchTile(GameObject go, ResearchType research)
    {
        GameObject tile = AddPath(go, "Tiles/" + research);
        tile.AddComponent<UIWidget>();
        var binding = tile.AddComponent<Veltelix.ResearchContextBinding>();
        binding.enabled = false;
        binding.ResearchType = research;
        binding.Path = "Select";
    }

    private static void AddDialogNodes(GameObject go)
    {
        go.AddComponent<UIPanel>();
        AddNode(go, "background", true);
    }

    /// <summary>
    /// A chat row: its size follows the message label, and the row's helper holds its labels and sprites.
    /// </summary>
    private static void AddChatMessageNodes(GameObject go)
    {
        go.AddComponent<PreferableSizeController>();
        var helper = go.AddComponent<BaseMessageHelper>();
        helper.Content = AddPath(go, "Content");
        helper.Time = AddPath(go, "Content/Time").AddComponent<UILabel>();
        helper.Name = AddPath(go, "Content/Name").AddComponent<UILabel>();
        helper.VipLevel = AddPath(go, "Content/VipLevel").AddComponent<UILabel>();
        helper.Message = AddPath(go, "Content/Message").AddComponent<UILabelEx>();
        helper.Vip = AddPath(go, "Content/Vip").AddComponent<UISprite>();
        helper.Rank = AddPath(go, "Content/Rank").AddComponent<UISprite>();
    }

    /// <summary>
    /// An input field, with its label, whose text binds the control's property at the path.
    /// </summary>
    private static void AddInput(GameObject go, string path)
    {
        GameObject input = NGUITools.AddChild(go);
        input.AddComponent<UIInputEx>().label = input.AddComponent<UILabel>();
        input.AddComponent<NguiTextBinding>().Path = path;
    }

    private static void AddNode(GameObject go, string name, bool fillPanel)
    {
        GameObject child = NGUITools.AddChild(go);
        child.name = name;
        var node = child.AddComponent<PlaceholderNode>();
        node.FillPanel = fillPanel;
    }

    /// <summary>
    /// The nodes of a path under the instance (the prefab's image a control finds by path).
    /// </summary>
    private static GameObject AddPath(GameObject go, string path)
    {
        foreach (string name in path.Split('/'))
        {
            Transform node = go.transform.Find(name);
            if (node)
            {
                go = node.gameObject;
                continue;
            }
            go = NGUITools.AddChild(go);
            go.name = name;
        }
        return go;
    }

    private static void AddLabels(GameObject go, string path, params string[] names)
    {
        foreach (string name in names)
        {
            AddPath(go, path + name).AddComponent<UILabel>();
        }
    }

    /// <summary>
    /// A node anchored to its parent the way the prefab's would be: a dialog's background fills
    /// the panel's clip region, a content node takes its parent widget's height (the width is set
    /// by its control).
    /// </summary>
    public class PlaceholderNode : UIWidget
    {
        public bool FillPanel;

        protected override void OnAnchor()
        {
            base.OnAnchor();
            Transform parentTransform = transform.parent;
            if (!parentTransform)
            {
                return;
            }
            if (FillPanel)
            {
                UIPanel panel = parentTransform.GetComponent<UIPanel>();
                if (!panel)
                {
                    return;
                }
                Vector4 clip = panel.baseClipRegion;
                width = Mathf.RoundToInt(clip.z);
                height = Mathf.RoundToInt(clip.w);
                transform.localPosition = new Vector3(clip.x, clip.y, transform.localPosition.z);
                return;
            }
            UIWidget parentWidget = parentTransform.GetComponent<UIWidget>();
            if (parentWidget)
            {
                height = parentWidget.height;
            }
        }
    }
}
