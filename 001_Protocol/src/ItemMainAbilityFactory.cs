using Zenject;

/// <summary>
/// Makes an item's main ability through the container, handing it the item.
/// </summary>
public class ItemMainAbilityFactory : IFactory<IItemData, IItemMainAbility>
{
    private readonly DiContainer _container;

    public ItemMainAbilityFactory(DiContainer container)
    {
        _container = container;
    }

    public IItemMainAbility Create(IItemData data) => _container.Instantiate<ItemMainAbility>(data);
}
