using UnityEngine;
using Zenject;

/// <summary>
/// Makes the item menu's category view of a recipe through the container, handing it its arguments.
/// </summary>
public class CategoryViewInItemMenuFactory : IFactory<GameObject, GameObject, Recipe, CategoryViewInItemMenu>
{
    private readonly DiContainer _container;

    public CategoryViewInItemMenuFactory(DiContainer container)
    {
        _container = container;
    }

    public CategoryViewInItemMenu Create(GameObject a, GameObject b, Recipe recipe) => _container.Instantiate<CategoryViewInItemMenu>(a, b, recipe);
}
