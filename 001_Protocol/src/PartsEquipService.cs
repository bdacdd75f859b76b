/*
 * Attaches prefab instances to bone nodes of a character and edits them afterwards. Equip loads
 * each prefab through the bundle service and instantiates it. It then hands the instance to the
 * PartsModelInfo for its exterior type, which parents it under the node found through
 * ExteriorTypeToNodeType and the EquipPosLinker. The colour, model and texture methods find parts
 * by exterior type through GetPartsGameObject. UnEquip, a repeated Equip and OnDespawned destroy
 * the instances but keep each type's PartsModelInfo in the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using Bundle;
using Zenject;

public class PartsEquipService : MonoBehaviour
{
    #region value
    /// <summary>
    /// Owns the instances equipped for one exterior type; each entry records the node type it
    /// should sit on in battle and when idle.
    /// </summary>
    public class PartsModelInfo
    {
        public class Part
        {
            public GameObject Root;
            public ATTACH_NODE_TYPE IdleAttachNode;
            public ATTACH_NODE_TYPE BattleAttachNode;
        }

        private readonly List<Part> _partRoots = new List<Part>();
        public List<Part> PartRoots { get { return _partRoots; } }

        public PartsModelInfo()
        {
        }

        /// <summary>
        /// A zero offsetScale counts as unset and becomes (1,1,1), so passing Vector3.zero gives
        /// unit scale rather than an invisible part. With a null parent no offsets or layer are
        /// applied, but the part is still recorded and later destroyed by Detach.
        /// </summary>
        public void Add(GameObject part, Transform parent, bool isUIModel, ATTACH_NODE_TYPE battleAttachNode, ATTACH_NODE_TYPE idleAttachNode, Vector3 offsetPosition, Vector3 offsetScale)
        {
            if (null != parent)
            {
                if (offsetScale == Vector3.zero)
                    offsetScale = Vector3.one;

                var partTransform = part.transform;

                // ì›ë³¸ì˜ íšŒì „ê°’ì„ ìœ ì§€í•´ì•¼ í•¨.
                var orgRotation = partTransform.localRotation;
                // Assigning parent keeps the world pose and so changes the local rotation; writing
                // orgRotation back keeps the prefab's authored rotation relative to the node.
                partTransform.parent = parent;
                partTransform.localPosition = offsetPosition;
                partTransform.localRotation = orgRotation;
                partTransform.localScale = offsetScale;
                part.transform.ChangeLayersRecursively(parent.gameObject.layer);
            }

            if (isUIModel)
            {
                var renderers = part.GetComponentsInChildren<Renderer>();
                foreach (var render in renderers)
                {
                    var materials = render.materials;
                    ShaderController.SetUIMode(ref materials, isUIModel);
                }
            }

            var newPart = new Part();
            newPart.Root = part;
            newPart.BattleAttachNode = battleAttachNode;
            newPart.IdleAttachNode = idleAttachNode;

            _partRoots.Add(newPart);
        }

        /// <summary>
        /// Moves one recorded part to another node, writing its old local position, rotation and
        /// scale back after reparenting. For example, a part at local (0, 0.2, 0) under one hand
        /// ends up 0.2 above the new node. An out-of-range index or a null parent changes nothing.
        /// </summary>
        public void ChangeParent(int partsIndex, Transform parent)
        {
            if (partsIndex < 0 || partsIndex >= _partRoots.Count)
                return;

            var part = _partRoots[partsIndex];
            if (parent != null)
            {
                Transform partTransform = part.Root.transform;
                var localPosition = partTransform.localPosition;
                var localRotation = partTransform.localRotation;
                var localScale = partTransform.localScale;
                partTransform.parent = parent;
                partTransform.localPosition = localPosition;
                partTransform.localRotation = localRotation;
                partTransform.localScale = localScale;
            }
        }

        private void Clear()
        {
            _partRoots.Clear();
        }

        /// <summary>
        /// The list is emptied at once, even though Unity destroys the objects at the end of the
        /// frame, so a later Add starts from an empty list.
        /// </summary>
        public void Detach()
        {
            foreach (var part in _partRoots)
            {
                Destroy(part.Root);
            }

            Clear();
        }
    }

    /// <summary>
    /// RestoreTransform writes the world values first and the local ones last, so under the current
    /// parent the local values decide the final pose.
    /// </summary>
    internal class BoneTransform
    {
        private readonly Vector3 position;
        private readonly Vector3 localPosition;
        private readonly Quaternion rotation;
        private readonly Quaternion localRotation;
        private readonly Vector3 localScale;

        public BoneTransform(Transform transform)
        {
            position = transform.position;
            localPosition = transform.localPosition;
            rotation = transform.rotation;
            localRotation = transform.localRotation;
            localScale = transform.localScale;
        }

        public void RestoreTransform(Transform transform)
        {
            transform.position = position;
            transform.rotation = rotation;
            transform.localPosition = localPosition;
            transform.localRotation = localRotation;
            transform.localScale = localScale;
        }
    }
    #endregion

    #region inspector
    [Inject]
    private IService _bundleService;

    private EquipPosLinker _equipPosLinker;

    private bool _isUiModel = false;

    private readonly Dictionary<Protocol.EXTERIOR_TYPE, PartsModelInfo> _parts = new Dictionary<Protocol.EXTERIOR_TYPE, PartsModelInfo>(new Protocol.ExteriorTypeEqualityComparer());
    private readonly List<PartsModelInfo> _soulWeaponParts = new List<PartsModelInfo>();

    /// <summary>
    /// The flag is read only when Equip adds a part, so changing it later does not affect parts
    /// already equipped.
    /// </summary>
    public bool IsUIModel
    {
        private get { return _isUiModel; }
        set { _isUiModel = value; }
    }
    #endregion

    private void Awake()
    {
        _equipPosLinker = GetComponent<EquipPosLinker>();
        if (null == _equipPosLinker)
        {
            Debug.LogFormat("EquipPosLinker가 없습니다. {0}", name);
        }
    }

    /// <summary>
    /// Returns the live list owned by the type's PartsModelInfo, or null if the type was never
    /// equipped; after UnEquip it is an empty list, not null.
    /// </summary>
    public List<PartsModelInfo.Part> GetPartsGameObject(Protocol.EXTERIOR_TYPE pos)
    {
        return !_parts.ContainsKey(pos) ? null : _parts[pos].PartRoots;
    }

    public void ChangePartsColor(Protocol.EXTERIOR_TYPE type, int colorId, Color color)
    {
        List<PartsModelInfo.Part> partsGameObjectList = GetPartsGameObject(type);
        if (partsGameObjectList == null)
            return;

        // DECO_WEAPON_2 is searched under the DECO_WEAPON name, because the lookup key is the
        // enum's name string.
        Protocol.EXTERIOR_TYPE searchType = type;
        if (searchType == Protocol.EXTERIOR_TYPE.DECO_WEAPON_2)
            searchType = Protocol.EXTERIOR_TYPE.DECO_WEAPON;

        foreach (var partsGameObject in partsGameObjectList)
        {
            Material[] materials = partsGameObject.Root.transform.GetMaterialsInChildren(searchType.ToString());
            // A part without matching materials ends the whole method, so parts after it in the
            // list keep their colour.
            if (materials == null)
                return;

            materials.SetColor(colorId, color);
        }
    }

    /// <summary>
    /// enableNodes is a '/'-separated list of direct child names and must not be null.
    /// </summary>
    public void ChangePartsModel(Protocol.EXTERIOR_TYPE type, byte level, string enableNodes)
    {
        var partsGameObjectList = GetPartsGameObject(type);
        if (partsGameObjectList == null)
            return;

        // ëª¨ì–‘ì´ ë°”ë€Œë¯€ë¡œ ì¼ë‹¨ ë‹¤ ë¦¬ì…‹ì‹œí‚¨ë‹¤.
        foreach (var partsGameObject in partsGameObjectList)
        {
            for (int i = 0, size = partsGameObject.Root.transform.childCount; i < size; ++i)
                partsGameObject.Root.transform.GetChild(i).gameObject.SetActive(false);
        }

        // í™œì„±í™” í•  ë…¸ë“œê°€ ì§€ì •ë˜ì–´ìˆì„ ê²½ìš° ì§€ì •ëœ ë…¸ë“œë§Œ í‚¨ë‹¤.
        var nodeNames = enableNodes.Split('/');
        // Every child was hidden above; here "Wing/Tail" enables the children Wing and Tail on
        // every root that has them, and names with no match are skipped.
        foreach (var node in nodeNames)
        {
            foreach (var partsGameObject in partsGameObjectList)
            {
                Transform findTr = partsGameObject.Root.transform.Find(node);
                if (findTr != null)
                    findTr.gameObject.SetActive(true);
            }
        }
    }

    public void ChangePartsTexture(Protocol.EXTERIOR_TYPE type, byte level, string prefabPath)
    {
        var partsGameObjectList = GetPartsGameObject(type);
        if (partsGameObjectList == null)
            return;

        var searchType = type;
        if (searchType == Protocol.EXTERIOR_TYPE.DECO_WEAPON_2)
            searchType = Protocol.EXTERIOR_TYPE.DECO_WEAPON;

        // The level is appended to the path, so "Tex/Cape" with level 3 loads "Tex/Cape_3". If
        // that fails, nothing changes. Only a renderer on each root itself is updated, not those
        // on its children.
        var findPath = string.Format("{0}_{1}", prefabPath, level);

        Texture loadedTexture = null;
        if (_bundleService.TryLoadAsset(findPath, out loadedTexture))
        {
            foreach (var partsGameObject in partsGameObjectList)
            {
                var renderer = partsGameObject.Root.transform.GetComponent<Renderer>();
                if (renderer != null)
                    renderer.material.mainTexture = loadedTexture;
            }
        }
    }

    /// <summary>
    /// Replaces what was equipped for this type. Empty prefab paths and paths that fail to load are
    /// skipped silently. If no EquipPosLinker exists, the type is left empty.
    /// </summary>
    public void Equip(Protocol.EXTERIOR_TYPE type, Vector3 offsetPosition, Vector3 offsetScale, params string[] prefabs)
    {
        UnEquip(type);

        PartsModelInfo partsInfo;
        if (!_parts.TryGetValue(type, out partsInfo))
        {
            partsInfo = new PartsModelInfo();
            _parts.Add(type, partsInfo);
        }

        if (null == _equipPosLinker)
            return;

        var attachNodeType = ExteriorTypeToNodeType(type);
        var node = _equipPosLinker.GetNode(attachNodeType);
        // A missing node is logged and P_EF_STAR is tried instead; if that is missing too, nothing
        // is equipped.
        if (node == null)
        {
            Debug.LogErrorFormat("{0} is null", attachNodeType);
            attachNodeType = ATTACH_NODE_TYPE.P_EF_STAR;
            node = _equipPosLinker.GetNode(attachNodeType);
            if (node == null)
                return;
        }

        foreach (var prefab in prefabs)
        {
            if (string.IsNullOrEmpty(prefab))
                continue;

            GameObject go = null;
            if (_bundleService.TryLoadAssetOrResource(prefab, out go))
            {
                var tempGo = Instantiate(go);
                tempGo.LinkShaders();
                // The same node type is stored for battle and idle, so SetBattleMode keeps such
                // parts on their node.
                partsInfo.Add(tempGo, node, _isUiModel, attachNodeType, attachNodeType, offsetPosition, offsetScale);
            }
        }
    }

    public void UnEquip(Protocol.EXTERIOR_TYPE type)
    {
        if (!_parts.ContainsKey(type))
            return;

        PartsModelInfo partsInfo;
        if (!_parts.TryGetValue(type, out partsInfo))
            return;

        partsInfo.Detach();
    }

    /// <summary>
    /// Maps an exterior slot to its attach node; for example, DECO_WEAPON_2 gives WP_L_HAND. CHAIR,
    /// and any type without a case, gives NONE.
    /// </summary>
    public static ATTACH_NODE_TYPE ExteriorTypeToNodeType(Protocol.EXTERIOR_TYPE type)
    {
        ATTACH_NODE_TYPE nodeType = ATTACH_NODE_TYPE.NONE;

        switch (type)
        {
            case Protocol.EXTERIOR_TYPE.DECO_BACKPACK:
            case Protocol.EXTERIOR_TYPE.ORBITER_MODEL:
                nodeType = ATTACH_NODE_TYPE.P_PT_BACK;
                break;
            case Protocol.EXTERIOR_TYPE.DECO_HEAD:
                nodeType = ATTACH_NODE_TYPE.P_EF_HEAD;
                break;
            case Protocol.EXTERIOR_TYPE.DECO_WEAPON:
                nodeType = ATTACH_NODE_TYPE.WP_R_HAND;
                break;
            case Protocol.EXTERIOR_TYPE.DECO_WEAPON_2:
                nodeType = ATTACH_NODE_TYPE.WP_L_HAND;
                break;
            case Protocol.EXTERIOR_TYPE.CHAIR:
                nodeType = ATTACH_NODE_TYPE.NONE;
                break;
        }

        return nodeType;
    }

    /// <summary>
    /// Moves each soul-weapon part to its battle node when enable is true, otherwise to its idle
    /// node. A part whose target node is missing stays put. Parts are walked by index because
    /// ChangeParent addresses them by position.
    /// </summary>
    public void SetBattleMode(bool enable)
    {
        foreach (var soulWeaponPart in _soulWeaponParts)
        {
            for (var i = 0; i != soulWeaponPart.PartRoots.Count; ++i)
            {
                var part = soulWeaponPart.PartRoots[i];

                Transform node = null;

                ATTACH_NODE_TYPE targetNodeType = enable ? part.BattleAttachNode : part.IdleAttachNode;

                node = _equipPosLinker.GetNode(targetNodeType);
                if (node != null)
                {
                    soulWeaponPart.ChangeParent(i, node);
                }
            }
        }
    }

    /// <summary>
    /// Destroys the parts of every exterior type but keeps the dictionary entries, so Equip can
    /// fill them again later.
    /// </summary>
    private void OnDespawned(PathologicalGames.SpawnPool pool)
    {
        if (_parts == null)
            return;

        foreach (var each in _parts)
        {
            each.Value.Detach();
        }
    }

    public class Factory : Zenject.Factory<GameObject, PartsEquipService> { }
}
