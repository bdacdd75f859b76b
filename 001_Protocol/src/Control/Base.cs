/*
 * Base MonoBehaviour for controls, giving a cached component lookup and a Visible property mapped
 * to the GameObject's own active flag.
 */
using UnityEngine;

namespace Control
{
	public abstract class Base : MonoBehaviour
	{
		//using for cache;
		protected T GetComponent<T>(ref T field)
			where T : Component
		{
			// Fetches the component once and stores it in the caller's field; later calls return
			// the cached value.
			return field ?? ( field = gameObject.GetComponent<T>() );
		}

		public virtual bool Visible
		{
			get { return ( null != gameObject ) ? gameObject.activeSelf : false; }
			set { if ( null != gameObject ) { gameObject.SetActive( value ); } }
		}
	}
}
