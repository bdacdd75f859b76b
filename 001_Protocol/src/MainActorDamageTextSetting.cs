/*
 * Formats HUD text for the main actor. Damage works as for other actors, with smaller base scale
 * and a fixed height of 70 for criticals. Exp and gold gains are shown at fixed screen offsets in
 * their own colours at half scale. The two SetTextToGameObject overloads both write into the "Num"
 * label of the object HUDText spawns, one formatting an int and one taking a ready string.
 */
using UnityEngine;

public class MainActorDamageTextSetting : IDamageTextSetting
{
	public MainActorDamageTextSetting()
	{
	}

	public void SetHudText(HUDText text)
	{
		this._hudText = text;
	}

	public void AddDamage(int damage, bool isCritical, GameObject prefab)
	{
		if( null == this._hudText || null == prefab )
		{
			return;
		}
		
		// A positive value takes _negative and anything else takes _positive, and the magnitude is
		// shown afterwards.
		var color = damage > 0 ? _negative : _positive;
		
		if( 0 > damage )
		{
			damage *= -1;
		}

		Vector3 offset = Vector3.zero;
		offset.x = Random.Range( -100f, 100f );
		offset.y = Random.Range( - 0f,  50f );

		// Base scale 0.8, raised to 1.2 for criticals, which also drop the random offset.
		float effect = 0.8f;

		if( isCritical )
		{
			effect = 1.2f;
			color = _critical;
			offset = Vector3.zero;
			offset.y = +70;
		}

		if( 0 > damage )
		{
			offset = Vector3.zero;
			offset.y = +70;
		}
		
		SetTextToGameObject( damage, isCritical, this._hudText.AddGameObject( prefab, color, effect, offset, _stayTime ) );
	}

	private static void SetTextToGameObject(int damage, bool isCritical, GameObject obj)
	{
		if( null == obj )
		{
			return;
		}
		
		UILabel label = null;
		
		obj.transform.LinkComponent("Num", ref label);
		
		if( null == label )
		{
			return;
		}
		
		label.text = damage.ToString("#,##0");
	}

	public void AddExp(long exp, GameObject prefab)
	{
		if( null == this._hudText || null == prefab )
		{
			return;
		}
		Vector3 offset = Vector3.zero;
		// Exp text sits at (-280, -400) and gold text at (220, -400).
		offset.x = -280;
		offset.y = -400;
		string text = string.Empty;
		// Built from the localized "expUI" text, "+ " and the formatted amount.
		text = StrBuilder.AppendThis(text, Localization.Get("expUI"), "+ ", StrBuilder.ToNumberString(exp));
		
		SetTextToGameObject( text, false, this._hudText.AddGameObject( prefab, _expColor, 0.5f, offset, _stayTime ) );
	}

	public void AddGold(long gold, GameObject prefab)
	{
		if( null == this._hudText || null == prefab )
		{
			return;
		}
		Vector3 offset = Vector3.zero;
		offset.x = 220;
		offset.y = -400;
		string text = string.Empty;
		// Built the same way as exp text, from the "goldUI" localized text.
		text = StrBuilder.AppendThis(text, Localization.Get("goldUI"), "+ ", StrBuilder.ToNumberString(gold));
		
		SetTextToGameObject( text, false, this._hudText.AddGameObject( prefab, _goldColor, 0.5f, offset, _stayTime ) );
	}

	private static void SetTextToGameObject(string text, bool isCritical, GameObject obj)
	{
		if( null == obj )
		{
			return;
		}
		
		UILabel label = null;
		
		obj.transform.LinkComponent("Num", ref label);
		
		if( null == label )
		{
			return;
		}
		label.text = text;
	}

	private static readonly Color _negative		= new Color(0.419f,0.792f,0,1);
	private static readonly Color _positive		= new Color(0.913f,0.266f,0.266f,1);
	private static readonly Color _critical		= new Color(0.647f,0.094f,0.094f,1);
	private static readonly Color _expColor		= new Color(0.486f,0.117f,0.764f,1);
	private static readonly Color _goldColor	= new Color(0.976f,0.733f,0.274f,1);
	
	private const float _stayTime = 0;
	private HUDText _hudText = null;
}
