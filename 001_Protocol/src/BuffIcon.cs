/*
 * A buff or debuff icon built on the cooldown icon. UpdateData resolves an effect number through
 * the effect definition, then its portrait, then the portrait's atlas. If any step fails it
 * returns early, leaving the old sprite, EffectNo and Priority as they were. On success it stamps
 * Priority with Time.time, which Sort uses to order icons, and shows a good or bad highlight frame
 * from the buff atlas.
 */
using UnityEngine;
using Zenject;

public class BuffIcon : Control.CoolTimeIcon
{
    readonly static string AltasName = "UI/Atlas/skill/BuffAtlas";
    /// <summary>
    /// Index 0 is the highlight for GOOD effects and index 1 for BAD ones.
    /// </summary>
    readonly static string[] BUFF_TYPE_SPRITE_NAME =
    {
        "Buff_icon_Highlight_Good",
        "Buff_icon_Highlight_Bad"
    };

    public UISprite Icon;
    public TweenAlpha Alpha;
    public UISprite Type;

    /// <summary>
    /// These fields are filled at runtime by UpdateData, not set in the inspector.
    /// </summary>
    [HideInInspector]
    public int EffectNo;
    [HideInInspector]
    public float Priority;
    [HideInInspector]
    public Protocol.EffectState_ EffectState;

    private IAtlasPool _atlasPool;
    private DefEffect _defEffect;
    private DefPortrait _defPortrait;
    
    [Inject]
    public void Inject(IAtlasPool atlasPool, DefEffect defEffect, DefPortrait defPortrait)
    {
	    _atlasPool = atlasPool;
	    _defEffect = defEffect;
	    _defPortrait = defPortrait;
    }

    public void UpdateData(int iEffectNo)
    {
	    var effect = _defEffect.FindData(iEffectNo);
	    if (effect == null)
		    return;

	    var portrait = _defPortrait.FindData(effect.Portrait);
	    if (portrait == null)
		    return;
	    
	    UIAtlas atlas = null;
	    if (_atlasPool.TryGetAtlas(portrait.Atals, out atlas))
	    {
	        this.Icon.atlas = atlas;
	        this.Icon.spriteName = portrait.Sprite;
	    }
	    else
	    {
		    return;
	    }
	    
	    // The frame is hidden first, so neutral effects or a failed buff-atlas lookup leave no
	    // stale highlight from an earlier effect.
	    Type.gameObject.SetActive(false);
	    
	    EffectNo = iEffectNo;
	    // Refreshing an icon gives it a newer timestamp, which moves it later in Sort order.
	    Priority = Time.time;

	    switch(effect.EffectType)
	    {
	        case DefEffect.EFFECT_TYPE.GOOD:

		        var goodAtlas = default(UIAtlas);
		        if (_atlasPool.TryGetAtlas(AltasName, out goodAtlas))
		        {
			        this.Type.gameObject.SetActive(true);
			        this.Type.atlas = goodAtlas;
			        this.Type.spriteName = BUFF_TYPE_SPRITE_NAME[0];
		        }
		            break;
	        case DefEffect.EFFECT_TYPE.BAD:
		        var badAtlas = default(UIAtlas);
		        if (_atlasPool.TryGetAtlas(AltasName, out badAtlas))
		        {
			        this.Type.gameObject.SetActive(true);
			        this.Type.atlas = badAtlas;
			        this.Type.spriteName = BUFF_TYPE_SPRITE_NAME[1];
		        }
		            break;
	        default:
	            break;
	    }
    }
    
    /// <summary>
    /// Comparison for Transforms that both carry a BuffIcon. It orders ascending by Priority, so
    /// the icon updated earliest comes first; equal timestamps compare as 0.
    /// </summary>
    public static int Sort(Transform a, Transform b)
    {
        BuffIcon left = a.gameObject.GetComponent<BuffIcon>();
        BuffIcon right = b.gameObject.GetComponent<BuffIcon>();

        if (left.Priority < right.Priority)
            return -1;
        else if (left.Priority > right.Priority)
            return 1;
        return 0;
    }
}
