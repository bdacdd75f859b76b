/*
 * Scene component that exposes its serialized sprites as an IMiniMapIconInfo. It delegates to a
 * MiniMapIconInfo built in Init. Until Init runs, the inner object is null and every member
 * throws.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MiniMapIconInfoMono : MonoBehaviour, IMiniMapIconInfo
{
    [SerializeField]
    private UISprite[] _groupSprite;

    private IMiniMapIconInfo _miniMapIconInfo;

    public Transform Owner
    {
        get
        {
            return _miniMapIconInfo.Owner;
        }
    }
    public int ClassNo
    {
        get
        {
            return _miniMapIconInfo.ClassNo;
        }
    }

    public UISprite Icon
    {
        get
        {
            return _miniMapIconInfo.Icon;
        }
    }

    public void SetQuestIcon()
    {
        _miniMapIconInfo.SetQuestIcon();
    }

    public void ClearQuestIcon()
    {
        _miniMapIconInfo.ClearQuestIcon();
    }

    /// <summary>
    /// Each call replaces the previous wrapper, and the enum type can differ between calls.
    /// </summary>
    public void Init<TEnum>(Transform ownerTr, int classNo, bool isQuest, TEnum defaultValue, TEnum questValue, IEqualityComparer<TEnum> comparer) where TEnum : struct, IConvertible, IFormattable, IComparable
    {
        _miniMapIconInfo = new MiniMapIconInfo<TEnum>(_groupSprite, ownerTr, classNo, isQuest, defaultValue, questValue, comparer);
    }
}
