/*
 * Holds per-content enter counts for today and for the previous day in two reactive dictionaries
 * keyed by index. Set replaces both maps from a full snapshot, and SetYesterday replaces only the
 * previous-day map when a reset arrives. Update writes one changed value into one of the maps and
 * then publishes that key through UpdateEnterCountId. Readers use GetEnterCount and
 * GetYesterdayEnterCount, which return 0 for a missing key. Clear zeroes every value but keeps the
 * keys.
 */
using Protocol;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

namespace Model
{
    public class EnterCountModel : Mvc.Model
    {
        // 현재 진행 중인 컨텐츠 관련 입장 횟수
        private readonly ReactiveDictionary<int, int> _contEnterCount = new ReactiveDictionary<int, int>();

        // 지난 일자 컨텐츠 관련 입장 횟수  
        private readonly ReactiveDictionary<int, int> _yesterdayEnterCount = new ReactiveDictionary<int, int>();

        private int _selectDungeonGroupId;
        private int _selectDungeonId;
        private int _updateEnterCountId;
        public ReactiveDictionary<int, int> EnterCountDic
        {
            get { return _contEnterCount; }
        }

        public ReactiveDictionary<int, int> YesterdayEnterCountDic
        {
            get { return _yesterdayEnterCount; }
        }

        /// <summary>
        /// Each setter in this group raises a change notification even when the new value equals
        /// the old one, because there is no equality check.
        /// </summary>
        public int SelectDungeonGroupId
        {
            get { return _selectDungeonGroupId; }
            set
            {
                _selectDungeonGroupId = value;
                OnPropertyChanged("SelectDungeonGroupId");
            }
        }

        public int SelectDungeonId
        {
            get { return _selectDungeonId; }
            set
            {
                _selectDungeonId = value;
                OnPropertyChanged("SelectDungeonId");
            }
        }

        /// <summary>
        /// Update assigns this after every change so observers learn which key was written. Writing
        /// the same key twice notifies twice.
        /// </summary>
        public int UpdateEnterCountId
        {
            get { return _updateEnterCountId; }
            set
            {
                _updateEnterCountId = value;
                OnPropertyChanged("UpdateEnterCountId");
            }
        }

        public void Set(ref EnterCount_ kEnterCount)
        {
            // Today's map is emptied first so that keys missing from the new snapshot do not
            // linger.
            EnterCountDic.Clear();
            kEnterCount._kContEnterCount_Today.Each(e => EnterCountDic.Add(e.Key, e.Value));
            SetYesterday(kEnterCount._kContEnterCount_Yesterday);
        }

        public void SetYesterday(ref Changed_EnterCount_Reset_ reset)
        {
            SetYesterday(reset._kContEnterCount_Yesterday);
        }

        private void SetYesterday(IEnumerable<KeyValuePair<int, int>> yesterDay)
        {
            YesterdayEnterCountDic.Clear();
            // The map is cleared before the null check, so a null set leaves yesterday's counts
            // empty instead of stale.
            if (null == yesterDay) return;
            YesterdayEnterCountDic.AddRange(yesterDay);
        }

        public void Update(ref Changed_EnterCount_Value_ kChangedEnterCount)
        {
            // _bIsYesterday picks the target map. A key not yet present is added, and an existing
            // key is overwritten.
            var kCont = kChangedEnterCount._bIsYesterday ? YesterdayEnterCountDic : EnterCountDic;
            if(kCont.ContainsKey(kChangedEnterCount._iEnterCountIDX))
            {
                kCont[kChangedEnterCount._iEnterCountIDX] = kChangedEnterCount._kNew;
            }
            else
            {
                kCont.Add(kChangedEnterCount._iEnterCountIDX, kChangedEnterCount._kNew);
            }

            // This is published only after the dictionary has been written, so observers reading
            // the map see the new value.
            UpdateEnterCountId = (int)kChangedEnterCount._iEnterCountIDX;
        }

        public int GetEnterCount(int index)
        {
            var value = 0;
            return EnterCountDic.TryGetValue(index, out value) ? value : 0;
        }

        public int GetYesterdayEnterCount(int index)
        {
            var value = 0;
            return YesterdayEnterCountDic.TryGetValue(index, out value) ? value : 0;
        }

        /// <summary>
        /// Counts are zeroed in place rather than removed. Unlike the Clear calls in Set and
        /// SetYesterday, every key survives.
        /// </summary>
        public void Clear()
        {
            // Keys are copied to a list before writing, so the loop does not modify the collection
            // it is enumerating.
            var list = EnterCountDic.Keys.ToList();
            list.Each((e) =>
            {
                EnterCountDic[e] = 0;
            });

            list = YesterdayEnterCountDic.Keys.ToList();
            list.Each((e) =>
            {
                YesterdayEnterCountDic[e] = 0;
            });
        }
    }
}
