/*
 * Reads gesture rows, each with up to five localize IDs and one animation index, and maps every ID
 * to that index. CanAddData calls Complete on each offered row, which copies the row's non-empty
 * IDs into its list. The constructor then walks Values and fills a string-to-index dictionary from
 * those lists, and AddGestureData extends the same dictionary with one more row. Where two rows
 * share an ID, the row seen first keeps the mapping.
 */
using System.Collections.Generic;
using Table;
using UnityEngine;

public class DefGesture : DictionaryTable<DefGesture.Data>
{
	[System.Serializable]
	public class Data : IData
	{
		[SerializeField]
		private int _index;
		[SerializeField]
		private string _gestureCommand_LocalizeID_01;
		[SerializeField]
		private string _gestureCommand_LocalizeID_02;
		[SerializeField]
		private string _gestureCommand_LocalizeID_03;
		[SerializeField]
		private string _gestureCommand_LocalizeID_04;
		[SerializeField]
		private string _gestureCommand_LocalizeID_05;
		[SerializeField]
		private int _gestureAnimationIndex;
		
		private readonly List<string> _gestureCommand_LocalizeIDList = new List<string>();
		
		public Data() { }

		public int Index
		{
			get => _index;
			private set => _index = value;
		}

		public string GestureCommand_LocalizeID_01
		{
			get => _gestureCommand_LocalizeID_01;
			private set => _gestureCommand_LocalizeID_01 = value;
		}

		public string GestureCommand_LocalizeID_02
		{
			get => _gestureCommand_LocalizeID_02;
			private set => _gestureCommand_LocalizeID_02 = value;
		}

		public string GestureCommand_LocalizeID_03
		{
			get => _gestureCommand_LocalizeID_03;
			private set => _gestureCommand_LocalizeID_03 = value;
		}

		public string GestureCommand_LocalizeID_04
		{
			get => _gestureCommand_LocalizeID_04;
			private set => _gestureCommand_LocalizeID_04 = value;
		}

		public string GestureCommand_LocalizeID_05
		{
			get => _gestureCommand_LocalizeID_05;
			private set => _gestureCommand_LocalizeID_05 = value;
		}
		public List<string>  GestureCommand_LocalizeIDList => _gestureCommand_LocalizeIDList;

		public int GestureAnimationIndex
		{
			get => _gestureAnimationIndex;
			private set => _gestureAnimationIndex = value;
		}

		/// <summary>
		/// Appends IDs in slot order 01 to 05, skipping empty ones. Each slot must be non-null,
		/// because Length is read directly.
		/// </summary>
		internal void Complete()
		{
			if (_gestureCommand_LocalizeID_01.Length > 0) {
				_gestureCommand_LocalizeIDList.Add(_gestureCommand_LocalizeID_01);
			}

			if (_gestureCommand_LocalizeID_02.Length > 0) {
				_gestureCommand_LocalizeIDList.Add(_gestureCommand_LocalizeID_02);
			}

			if (_gestureCommand_LocalizeID_03.Length > 0) {
				_gestureCommand_LocalizeIDList.Add(_gestureCommand_LocalizeID_03);
			}

			if (_gestureCommand_LocalizeID_04.Length > 0) {
				_gestureCommand_LocalizeIDList.Add(_gestureCommand_LocalizeID_04);
			}

			if (_gestureCommand_LocalizeID_05.Length > 0) {
				_gestureCommand_LocalizeIDList.Add(_gestureCommand_LocalizeID_05);
			}
		}

	};
	
	/// <summary>
	/// Keyed by localize ID, with the animation index as the value.
	/// </summary>
	private readonly Dictionary<string, int> _gestureDatas = new();

	public DefGesture(IEnumerable<IData> datas): base(datas)
	{
		// Relies on Complete having filled each row's list; a row whose list is empty adds
		// nothing.
		foreach (var DatasValue in Values) {
			foreach (var data in DatasValue.GestureCommand_LocalizeIDList)
			{
				if (_gestureDatas.ContainsKey(data) is false)
				{
					_gestureDatas.Add(data, DatasValue.GestureAnimationIndex);
				}
			}
		}
	}
	
	/// <summary>
	/// Adds only to the ID map, not to the table's rows. The row's list must already have been
	/// filled by Complete.
	/// </summary>
	public void AddGestureData(Data data)
	{
		foreach (var strData in data.GestureCommand_LocalizeIDList)
		{
			if (_gestureDatas.ContainsKey(strData) is false)
			{
				_gestureDatas.Add(strData, data.GestureAnimationIndex);
			}
		}
	}

	public Dictionary<string, int>.Enumerator Enumerator()
	{
		return _gestureDatas.GetEnumerator();
	}

	/// <summary>
	/// Returns the live dictionary, so changes made by a caller alter this table's map.
	/// </summary>
	public Dictionary<string, int> Datas()
	{
		return _gestureDatas;
	}
	
	
	protected override bool CanAddData(Data data)
	{
		data.Complete();
		return true;
	}
}
