/*
 * Draws one card slot of a reusable grid from the data it is handed. SetCellData stores the
 * CardCellData and redraws. UpdateDataSelf looks up each optional child by name on every call and
 * fills it, or blanks it when the slot is empty.
 */
using UnityEngine;
using Zenject;

// One card slot of a reusable grid: portrait, grade, count and selection mark of its CardCellData.
public class ReuseCardSlotCell : MonoBehaviour, UIReuseGrid.ICell
{
    /// <summary>
    /// Optional: without a pool the icon keeps whatever atlas it had and only its sprite name
    /// changes.
    /// </summary>
    IAtlasPool _atlasPool;

    [Inject]
    void Construct([InjectOptional] IAtlasPool atlasPool)
    {
        _atlasPool = atlasPool;
    }

    public CardCellData Data { get; private set; }

    public void SetCellData(object data)
    {
        // Data of any other type becomes null, which draws the slot as empty.
        Data = data as CardCellData;
        UpdateDataSelf();
    }

    public void UpdateDataSelf()
    {
        UISprite icon = null, grade = null, iconBg = null;
        UILabel count = null;
        GameObject select = null;
        transform.LinkComponent("Icon", ref icon, false);
        transform.LinkComponent("Grade", ref grade, false);
        transform.LinkComponent("IconBg", ref iconBg, false);
        transform.LinkComponent("Label_Count", ref count, false);
        transform.LinkGameobject("Select", ref select, false);
        // No data, or a card index of 0, counts as empty: sprites and count text are blanked and
        // the select mark is hidden.
        var empty = Data == null || Data.CardIndex == 0;
        // Each child may be missing; a missing one is skipped and the rest are still drawn.
        if (icon != null)
        {
            UIAtlas atlas;
            if (!empty && _atlasPool != null && _atlasPool.TryGetAtlas(Data.Atals, out atlas)) icon.atlas = atlas;
            icon.spriteName = empty ? string.Empty : Data.SpriteName;
        }
        if (grade != null) grade.spriteName = empty ? string.Empty : Data.GradeSpriteName;
        if (iconBg != null) iconBg.spriteName = empty ? string.Empty : Data.IconBgSpriteName;
        if (count != null) count.text = empty ? string.Empty : Data.Count;
        if (select != null) select.SetActive(!empty && Data.IsSelected);
    }
}
