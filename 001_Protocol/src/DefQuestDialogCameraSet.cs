/*
 * Keyed table of camera position and rotation rows; the CanAddData override calls Complete on each
 * row so the raw X, Y, Z and rotation columns are copied into cached Vector3 values that the
 * getters return.
 */
using System;
using UnityEngine;

public class DefQuestDialogCameraSet : Table.DictionaryTable<DefQuestDialogCameraSet.Data>
{
    public DefQuestDialogCameraSet(System.Collections.Generic.IEnumerable<Table.IData> datas) : base(datas) { }

    protected override bool CanAddData(Data data)
    {
        data.Complete();

        return true;
    }

#region Data Structure

    [Serializable]
	public class Data : Table.IData
	{
		[SerializeField] private int _index;
		public int Index
		{
			get { return _index; }
			private set { _index = value; }
		}

		/// <summary>
		/// Not serialized; stays at zero until Complete copies X, Y and Z into it.
		/// </summary>
		private Vector3 _pos;
		[SerializeField] private float _x;
		public float X
		{
			get { return _x; }
			private set { _x = value; }
		}
		[SerializeField] private float _y;
		public float Y
		{
			get { return _y; }
			private set { _y = value; }
		}
		[SerializeField] private float _z;
		public float Z
		{
			get { return _z; }
			private set { _z = value; }
		}
		public Vector3 GetVector3() { return _pos; }

		/// <summary>
		/// Same as _pos: zero until Complete copies the three rotation columns in.
		/// </summary>
		private Vector3 _rot;
		[SerializeField] private float _rx;
		public float RotationX
		{
			get { return _rx; }
			private set { _rx = value; }
		}
		[SerializeField] private float _ry;
		public float RotationY
		{
			get { return _ry; }
			private set { _ry = value; }
		}
		[SerializeField] private float _rz;
		public float RotationZ
		{
			get { return _rz; }
			private set { _rz = value; }
		}
		public Vector3 GetRotateVector3() { return _rot; }
		/// <summary>
		/// Copies the cached rotation into the caller's vector component by component instead of
		/// returning a new one.
		/// </summary>
		public void GetRotateVector3(ref Vector3 rot)
		{
			rot.x = _rot.x;
			rot.y = _rot.y;
			rot.z = _rot.z;
		}

		public void Complete()
		{
			_pos.x = X;
			_pos.y = Y;
			_pos.z = Z;

			_rot.x = RotationX;
			_rot.y = RotationY;
			_rot.z = RotationZ;
		}
    }

#endregion
}
