/*
 * Formats damage numbers for non-main actors onto the HUDText given by SetHudText. AddDamage picks
 * a colour by sign and shows the absolute value with thousands separators, such as 1234 as
 * "1,234". It randomizes the offset for normal hits and uses a fixed, larger pop for criticals.
 */
using UnityEngine;

public class DamageTextSetting : IDamageTextSetting
{
	public DamageTextSetting()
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
		
		// A positive value takes _negative and anything else takes _positive; for example, -50 is
		// drawn in _positive as "50".
		var color = damage > 0 ? _negative : _positive;
		
		if( 0 > damage )
		{
			damage *= -1;
		}

		Vector3 offset = Vector3.zero;
		// Normal hits scatter within -100 to 100 horizontally and 0 to 50 vertically.
		offset.x = Random.Range( -100f, 100f );
		offset.y = Random.Range( - 0f,  50f );
		
		float effect = 1.0f;
			
		if( isCritical )
		{
			effect = 1.25f;
			color = _critical;
			offset = Vector3.zero;
			offset.y = +100;
		}

		if( 0 > damage )
		{
			effect = 1.1f;
			offset = Vector3.zero;
			offset.y = +80;
		}
		
		SetTextToGameObject( damage, isCritical, this._hudText.AddGameObject( prefab, color, effect, offset, _stayTime ) );
	}

	public void AddExp(long exp, GameObject prefab)
	{
	}

	public void AddGold(long gold, GameObject prefab)
	{
	}

	private static void SetTextToGameObject(int damage, bool isCritical, GameObject obj)
	{
		if( null == obj )
		{
			return;
		}
		
		UILabel label = null;
		
		// The number is written to the label on the spawned object's "Num" child.
		obj.transform.LinkComponent("Num", ref label);
		
		if( null == label )
		{
			return;
		}
		
		label.text = damage.ToString("#,##0");
	}
		
	private static readonly Color _negative		= new Color(0.4f,0.8f,0,1);
	private static readonly Color _positive		= new Color(1,1,1,1);
	private static readonly Color _critical		= new Color(1,0.8f,0,1);
		
	private const float _stayTime = 0;
	private HUDText _hudText = null;
}
