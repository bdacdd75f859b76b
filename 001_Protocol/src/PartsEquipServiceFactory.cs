using UnityEngine;
using Zenject;

/// <summary>
/// PartsEquip ê¸°ë³¸íŒ©í† ë¦¬
/// 
/// why? ê¸°ë³¸ íŒ©í† ë¦¬ëŠ” ì»¨í…Œì´ë„ˆê°€ ë§Œë“ ê²ƒì„ ì°¾ì•„ë³´ê³  ì—†ìœ¼ë©´ 
/// ê·¸ë•Œ ì»¨í…Œì´ë„ˆì—ê²Œ ë§Œë“¤ë¼ê³  ë§¡ê¸°ëŠ”ë° ì•„ë¬´ë˜ë„ FindInjectableMonoBehavioursê°€ ë¬¸ì œê°€ ìˆëŠ”ê²ƒê°™ì•„ì„œ 
/// ì´ë ‡ê²Œí•˜ì—¬ ì»¨í…Œì´ë„ˆì—ê²Œ ë§¡ê¸°ë„ë¡í•¨.
/// </summary>
public class PartsEquipServiceFactory : IFactory<GameObject, PartsEquipService>
{
    private readonly DiContainer _container;

    public PartsEquipServiceFactory(DiContainer container)
    {
        _container = container;
    }

    /// <summary>
    /// Reuses a component already on the object. Only when there is none does the container add
    /// one, which fills its injected fields.
    /// </summary>
    public PartsEquipService Create(GameObject go)
    {
        var existing = go.GetComponent<PartsEquipService>();
        return existing != null ? existing : _container.InstantiateComponent<PartsEquipService>(go);
    }
}
