/*
 * Builds a label's text from a tree of nodes whose kinds are literal format strings, localized
 * words, bound data values and selectors that pick one child by a bound value. A node's text is
 * its own format string with its children's texts filled into the {0}, {1}… placeholders, in child
 * order. StaticTextGeneratorBinding stores the tree as a flat serialized list linked by ParentId,
 * and Init rebuilds the child links. Bind subscribes each bound property so any change regenerates
 * the whole text, and a language change does the same. TextGeneratorBinding writes the result into
 * a UILabelBase and can convert a component of the older nested-tree form into the flat form.
 */
using System;
using System.Collections.Generic;
using EZData;
using UnityEngine;

public abstract class StaticTextGeneratorBinding : NguiBinding
{
    public enum NodeType
    {
        FormatedString,
        Language,
        Binding,
        Selector
    }

    [Serializable]
    public class Node
    {
        /// <summary>
        /// TypeInt holds a NodeType by its integer position, so reordering the NodeType members
        /// would change the meaning of stored nodes.
        /// </summary>
        public int TypeInt;
        public string Path;
        public int Key;

        /// <summary>
        /// Index into the owning Nodes list of this node's parent; -1 marks the root, Nodes[0].
        /// </summary>
        public int ParentId = -1;
        public string Format = "{0}";
        public string Category = string.Empty;
        public string Word = string.Empty;
        /// <summary>
        /// -1 means no fixed index, so GetLanguageIndex falls back to the bound property.
        /// </summary>
        public int Index = -1;

        /// <summary>
        /// Not serialized, so these links are empty after loading until Init rebuilds them from
        /// ParentId.
        /// </summary>
        [NonSerialized]
        public readonly List<Node> Children = new List<Node>();

        public NodeType Type
        {
            get {return (NodeType) this.TypeInt;}
        }

        private Property _property;

        private Dictionary<int, Node> _childrenDic;

        /// <summary>
        /// A fixed Index wins; otherwise the bound int property's current value is used, and -1 if
        /// neither exists.
        /// </summary>
        private int GetLanguageIndex()
        {
            if (this.Index != -1)
            {
                return this.Index;
            }
            if (_property != null)
            {
               return (int)_property.GetOjectValue();
            }
            return -1;
        }

        /// <summary>
        /// Built once from Children on first use and cached, so children added later are not seen;
        /// with duplicate Keys the last child wins.
        /// </summary>
        public Dictionary<int, Node> ChildrenDic
        {
            get
            {
                if (this._childrenDic != null)
                    return this._childrenDic;

                this._childrenDic = new Dictionary<int, Node>();
                foreach (var child in Children)
                {
                    _childrenDic[child.Key] = child;
                }

                return this._childrenDic;
            }
        }

        public void Bind(StaticTextGeneratorBinding binding)
        {
            // Because && binds tighter than ||, Binding and Selector nodes always try to bind, but
            // Language nodes only when Path is non-empty.
            if (Type == NodeType.Binding
                || Type == NodeType.Selector
                || Type == NodeType.Language
                    && !string.IsNullOrEmpty(Path))
            {
                var context = binding.GetContext(Path);
                
                if (context != null)
                {
                    switch (Type)
                    {
                        case NodeType.Selector:
                            // Types are tried in order int, long, Enum, bool and the first match
                            // is kept; all of them convert to the int key used in GenerateText.
                            if (!binding.TryFindProperty<int>(context, Path, out _property)
                                && !binding.TryFindProperty<long>(context, Path, out _property)
                                && !binding.TryFindProperty<Enum>(context, Path, out _property))
                            {
                                binding.TryFindProperty<bool>(context, Path, out _property);
                            }
                            break;
                        case NodeType.Language:
                            // A Language node only takes an int property, which GetLanguageIndex
                            // uses as the word index.
                            binding.TryFindProperty<int>(context, Path, out _property);
                            break;
                        default:
                            _property = context.FindProperty(Path, binding);
                            break;
                    }
                }
                
                if (_property != null)
                {
                    // Subscribing to the binding's OnChange means a change in any node's property
                    // regenerates the text of the whole tree.
                    _property.OnChange += binding.OnChange;
                }
            }

            foreach (var child in Children)
            {
                child.Bind(binding);
            }
        }

        public void Unbind(StaticTextGeneratorBinding binding)
        {
            if (_property != null)
            {
                _property.OnChange -= binding.OnChange;
            }

            foreach (var child in Children)
            {
                child.Unbind(binding);
            }
        }

        /// <summary>
        /// Recursive: children are generated first and fed as format arguments into this node's own
        /// text.
        /// </summary>
        public string GenerateText()
        {
            string val;
            switch (Type)
            {
                case NodeType.Selector:
                    if (_property == null)
                        return string.Empty;
                    // The bound value becomes a Key, e.g. true gives 1 and an enum member with
                    // value 2 gives 2; that child's text is returned unchanged, and a missing key
                    // gives an empty string.
                    int index = Convert.ToInt32(_property.GetOjectValue());
                    if(!ChildrenDic.ContainsKey(index))
                        return string.Empty;
                    return ChildrenDic[index].GenerateText();
                case NodeType.Binding:
                    val = string.Format(Format, _property != null ? _property.GetOjectValue() : null);
                    break;
                case NodeType.Language:
                    val = string.Format(Format,
                        LanguageHelper.GetLocalizationText(Category, Word, GetLanguageIndex()));
                    break;
                default:
                    val = Format;
                    break;
            }

            // A leaf returns its text as is; formatting it again with no arguments would throw
            // FormatException on any {n} it still contained.
            if (Children.Count == 0)
                return val;

            // Example: Format "{0}/{1}" with children yielding "3" and "10" gives "3/10"; extra
            // children are ignored and too few placeholders' worth of children throws.
            object[] parameters = new object[Children.Count];

            for (int idx = 0; idx < Children.Count; idx++)
            {
                parameters[idx] = Children[idx].GenerateText();
            }

            return string.Format(val, parameters);
        }

        public void FillPaths(List<string> list)
        {
            // Language nodes are not listed, even when they have a Path.
            if (Type == NodeType.Binding || Type == NodeType.Selector)
            {
                list.Add(Path);
            }

            foreach (var node in Children)
            {
                node.FillPaths(list);
            }
        }
    }

    /// <summary>
    /// Starts with one default root node so Nodes[0] exists for a new component.
    /// </summary>
    public List<Node> Nodes = new List<Node>()
    {
        new Node()
    };

    public override IList<string> ReferencedPaths
    {
        get {
            var list = new List<string>();
            // Only nodes reachable from Nodes[0] through Init's links are visited.
            Nodes[0].FillPaths(list);
            return list;
        }
    }

    protected abstract void AppyNewValue(string text);

    /// <summary>
    /// Clearing all child lists first lets Init run repeatedly without duplicating links; children
    /// are attached in list order, which fixes their placeholder positions.
    /// </summary>
    public void Init()
    {
        foreach (var node in Nodes)
        {
            node.Children.Clear();
        }

        foreach (var child in Nodes)
        {
            if (child.ParentId >= 0)
            {
                Nodes[child.ParentId].Children.Add(child);
            }
        }
    }

    public override void Awake()
    {
        // The tree has to be linked before Translate walks it from Nodes[0].
        Init();
        
        base.Awake();

        Translate();

        LanguageInitializer.LanguageChanged += LanguageChangedHandler;
    }

    public override void Start()
    {
        base.Start();

        Translate();
    }

    protected void LanguageChangedHandler()
    {
        Translate();
    }

    protected override void Bind()
    {
        // A disabled component neither binds nor, in OnChange and Translate, updates its text.
        if (!this.enabled)
            return;; 
            
        base.Bind();

        Nodes[0].Bind(this);
    }

    protected override void Unbind()
    {
        // Unbinding is not gated on enabled, so subscriptions made while enabled are still
        // removed.
        base.Unbind();

        Nodes[0].Unbind(this);
    }

    protected override void OnChange()
    {
        if (!this.enabled)
            return;; 
        
        base.OnChange();

        AppyNewValue(GenerateText());
    }

    private void Translate()
    {
        if (!this.enabled)
            return;; 
        
        // Called on every translation, before the localization lookups in GenerateText.
        LanguageInitializer.Init();

        AppyNewValue(GenerateText());
    }

    private string GenerateText()
    {
        return Nodes[0].GenerateText();
    }

    protected override void  OnDestroy()
    {
        // Removing the handler from the static event stops a destroyed component from being called
        // on later language changes.
        LanguageInitializer.LanguageChanged -= LanguageChangedHandler;
    }
}

/// <summary>
/// Older form: the tree is serialized directly as nested Children arrays under Root, with no
/// ParentId links or enabled checks.
/// </summary>
[Obsolete]
public abstract class StaticTextGeneratorBindingOld : NguiBaseBinding
{
    public enum NodeType
    {
        FormatedString,
        Language,
        Binding,
        Selector
    }

    [Serializable]
    public class Node
    {
        public int TypeInt;
        public string Path;
        public int Key;
        [SerializeField]
        public Node[] Children;

        public string Format = "{0}";
        public string Category = string.Empty;
        public string Word = string.Empty;
        public int Index = -1;

        public NodeType Type
        {
            get { return (NodeType)TypeInt; }
        }

        private Property _property;

        private Dictionary<int, Node> _childrenDic;

        public Dictionary<int, Node> ChildrenDic
        {
            get
            {
                if (_childrenDic != null)
                    return _childrenDic;

                _childrenDic = new Dictionary<int, Node>();
                foreach (var child in Children)
                {
                    _childrenDic[child.Key] = child;
                }

                return _childrenDic;
            }
        }

        public void Bind(StaticTextGeneratorBindingOld binding)
        {
            if (Type == NodeType.Binding || Type == NodeType.Selector)
            {
                var context = binding.GetContext(Path);

                if (context != null)
                {
                    switch (Type)
                    {
                        case NodeType.Selector:
                            if (!binding.TryFindProperty<int>(context, Path, out _property)
                                && !binding.TryFindProperty<long>(context, Path, out _property)
                                && !binding.TryFindProperty<Enum>(context, Path, out _property))
                            {
                                binding.TryFindProperty<bool>(context, Path, out _property);
                            }

                            break;
                        default:
                            _property = context.FindProperty(Path, binding);
                            break;
                    }
                }

                if (_property != null)
                {
                    _property.OnChange += binding.OnChange;
                }
            }

            foreach (var child in Children)
            {
                child.Bind(binding);
            }
        }

        public void Unbind(StaticTextGeneratorBindingOld binding)
        {
            if (_property != null)
            {
                _property.OnChange -= binding.OnChange;
            }

            foreach (var child in Children)
            {
                child.Unbind(binding);
            }
        }

        public string GenerateText()
        {
            string val;
            switch (Type)
            {
                case NodeType.Selector:
                    if (_property == null)
                        return string.Empty;
                    int index = Convert.ToInt32(_property.GetOjectValue());
                    if (!ChildrenDic.ContainsKey(index))
                        return string.Empty;
                    return ChildrenDic[index].GenerateText();
                case NodeType.Binding:
                    val = string.Format(Format, _property != null ? _property.GetOjectValue() : null);
                    break;
                case NodeType.Language:
                    // The word index here is always the fixed Index; there is no fallback to a
                    // bound property.
                    val = string.Format(Format,
                        LanguageHelper.GetLocalizationText(Category, Word, Index));
                    break;
                default:
                    val = Format;
                    break;
            }

            // Every node, leaves included, is passed through string.Format with its children's
            // texts, an empty array for leaves.
            object[] parameters = new object[Children.Length];

            for (int idx = 0; idx < Children.Length; idx++)
            {
                parameters[idx] = Children[idx].GenerateText();
            }

            return string.Format(val, parameters);
        }

        public void FillPaths(List<string> list)
        {
            if (Type == NodeType.Binding || Type == NodeType.Selector)
            {
                list.Add(Path);
            }

            foreach (var node in Children)
            {
                node.FillPaths(list);
            }
        }
    }

    public Node Root = new Node();

    public override IList<string> ReferencedPaths
    {
        get
        {
            var list = new List<string>();
            Root.FillPaths(list);
            return list;
        }
    }

    protected abstract void AppyNewValue(string text);

    public override void Awake()
    {
        base.Awake();

        Translate();

        LanguageInitializer.LanguageChanged += LanguageChangedHandler;
    }

    public override void Start()
    {
        base.Start();

        Translate();
    }

    protected void LanguageChangedHandler()
    {
        Translate();
    }

    protected override void Bind()
    {
        base.Bind();

        Root.Bind(this);
    }

    protected override void Unbind()
    {
        base.Unbind();

        Root.Unbind(this);
    }

    protected override void OnChange()
    {
        base.OnChange();

        AppyNewValue(GenerateText());
    }

    private void Translate()
    {
        LanguageInitializer.Init();

        AppyNewValue(GenerateText());
    }

    private string GenerateText()
    {
        return Root.GenerateText();
    }

    protected override void  OnDestroy()
    {
        LanguageInitializer.LanguageChanged -= LanguageChangedHandler;
    }
}

public class TextGeneratorBinding : StaticTextGeneratorBinding
{
    private UILabelBase _label;

    public override void Awake()
    {
        base.Awake();

        // The label is fetched after base.Awake, so the Translate run there finds _label null and
        // writes nothing; the first visible text comes from Start.
        _label = GetComponent<UILabelBase>();
    }

    protected override void AppyNewValue(string text)
    {
        if (_label == null)
            return;

        _label.text = text;
    }

    [ContextMenu("Copy from Old Text Generator")]
    public void CopyFromTextGeneratorBindingOld(bool assets = false)
    {
        var oldBinding = GetComponent<TextGeneratorBindingOld>();
        if(!oldBinding)
            return;
        
        Nodes.Clear();
        CopyNode(oldBinding.Root, -1);
        
        DestroyImmediate(oldBinding, assets);
    }

    private void CopyNode(StaticTextGeneratorBindingOld.Node source, int parentIndex)
    {
        // Pre-order copy: a node's index is taken before it is added, so its children record it as
        // ParentId. A root with children A (holding A1) and B becomes [root -1, A 0, A1 1, B 0].
        int index = Nodes.Count;
        Nodes.Add(new Node()
        {
            ParentId = parentIndex, 
            TypeInt = source.TypeInt,
            Format = source.Format,
            Category = source.Category,
            Word = source.Word,
            Index = source.Index,
            Path = source.Path,
            Key = source.Key
        });

        foreach (var child in source.Children)
        {
            CopyNode(child, index);
        }
    }
}

[Obsolete]
public class TextGeneratorBindingOld : StaticTextGeneratorBindingOld
{
    private UILabelBase _label;

    public override void Awake()
    {
        base.Awake();

        // As above, the label is only known after base.Awake, so Awake's own Translate has nothing
        // to write into.
        _label = GetComponent<UILabelBase>();
    }

    protected override void AppyNewValue(string text)
    {
        if (_label == null)
            return;

        _label.text = text;
    }
}
