/*
 * Switches a group of minimap sprites by enum value. It builds a map from each enum value to the
 * sprite of the same name and gives EnumObjectGroup callbacks that turn a sprite's GameObject on
 * or off. The quest and default values choose between the quest icon and the normal icon, and
 * isQuest sets the starting state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MiniMapIconInfo<TEnum> : IMiniMapIconInfo where TEnum : struct, IConvertible, IFormattable, IComparable
{
    private readonly EnumObjectGroup<TEnum, UISprite> _enumSprites;

    private readonly TEnum _defaultValue;
    private readonly TEnum _questValue;

    /// <summary>
    /// Icon, the quest state and the owner are all valid once the constructor returns.
    /// </summary>
    public MiniMapIconInfo(UISprite[] sprites, Transform ownerTr, int classNo, bool isQuest, TEnum defaultValue, TEnum questValue, IEqualityComparer<TEnum> comparer)
    {
        _enumSprites = new EnumObjectGroup<TEnum, UISprite>(MakeEnumDictionary(sprites, comparer),
                                                                sprite =>  sprite.gameObject.SetActive(true),
                                                                sprite => sprite.gameObject.SetActive(false));

        Owner = ownerTr;
        ClassNo = classNo;

        _defaultValue = defaultValue;
        _questValue = questValue;

        if (isQuest)
            SetQuestIcon();
        else
            ClearQuestIcon();
    }

    public Transform Owner { get; private set; }
    public int ClassNo { get; private set; }

    public UISprite Icon
    {
        get
        {
            return _enumSprites.Object;
        }
    }

    /// <summary>
    /// Adds one entry per enum value; for example, enum names Normal and Quest map to sprites named
    /// "Normal" and "Quest". A name with no matching sprite gets a null entry. Enum members that
    /// share a value make Add throw.
    /// </summary>
    private static Dictionary<TEnum, UISprite> MakeEnumDictionary(UISprite[] sprites, IEqualityComparer<TEnum> comparer)
    {
        var dictionary = new Dictionary<TEnum, UISprite>(comparer);

        foreach (var e in Enum.GetValues(typeof(TEnum)))
        {
            var name = Enum.GetName(typeof(TEnum), e);
            // If several sprites share a name, the first one in array order wins.
            var sprite = sprites.FirstOrDefault(item => Equals(item.name, name));
            dictionary.Add((TEnum)e, sprite);
        }

        return dictionary;
    }

    public void SetQuestIcon()
    {
        _enumSprites.Set(_questValue);
    }

    public void ClearQuestIcon()
    {
        _enumSprites.Set(_defaultValue);
    }
}
