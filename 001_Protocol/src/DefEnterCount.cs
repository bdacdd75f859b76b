/*
 * Loads table rows that each carry an index, a count, a category and two text fields: a comma list
 * of weekday names and a comma list of hh:mm~hh:mm ranges. When a row is offered to CanAddData,
 * OnAdd parses those texts into a weekday set and a list of TimeRange objects, which the two
 * IsInTime overloads then test against a given moment. A row with no days allows every weekday,
 * and a row with no ranges allows every time of day. Otherwise the weekday must be listed and at
 * least one range must contain the time. Lookups by index fall back to a shared empty row when
 * nothing is found.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Protocol;
using Table;
using UnityEngine;

public class DefEnterCount : DictionaryTable<DefEnterCount.Data>
{
    [Serializable]
    public class Data : IData
    {
        /// <summary>
        /// Parses one daily window into seconds since midnight and tests times against it as a
        /// half-open interval, with the start included and the end excluded. Example: "09:30~18:00"
        /// splits into 9, 30, 18, 0, which gives 34200 to 64800 seconds, so 18:00:00 falls outside.
        /// Any parse or range failure leaves the instance invalid, and an invalid range matches no
        /// time at all.
        /// </summary>
        public class TimeRange
        {
            /// <summary>
            /// The pattern is not anchored, so it passes any text that merely contains a time
            /// window. The constructor then rejects extra text through a parse failure or the count
            /// check in CheckValid.
            /// </summary>
            public static readonly Regex _regex = new Regex(@"[0-2]?\d:[0-5]?\d~[0-2]?\d:[0-5]?\d");
            /// <summary>
            /// Splitting on both separators turns "hh:mm~hh:mm" into four numeric parts: start
            /// hour, start minute, end hour, end minute.
            /// </summary>
            private static readonly Regex _timeRegex = new Regex(@"[:~]");

            private readonly DateTime _startTime;
            private readonly DateTime _endDateTime;
            private readonly long _startTotalSec;
            private readonly long _endTotalSec;

            private readonly bool _isValid = true;

            public TimeRange(string times)
            {
                List<int> digits = null;

                try
                {
                    // Empty parts are dropped before parsing, and any part int.Parse cannot read
                    // throws and is caught below.
                    digits = _timeRegex.Split(times).Where(e => !e.IsNullOrEmpty()).Select(e => int.Parse(e)).ToList();
                }
                catch (Exception)
                {
                    _isValid = false;
                    return;
                }

                _isValid = CheckValid(digits);

                if (_isValid is false)
                {
                    return;
                }

                _startTotalSec = digits[0] * 3600 + digits[1] * 60;
                _endTotalSec = digits[2] * 3600 + digits[3] * 60;

                // Equal or reversed bounds are invalid, so a window cannot wrap past midnight;
                // "22:00~02:00" is rejected.
                _isValid = _startTotalSec < _endTotalSec;

                if (_isValid is false)
                {
                    return;
                }

                try
                {
                    _startTime = new DateTime(1, 1, 1, digits[0], digits[1], 0);
                }
                catch (Exception)
                {
                    _isValid = false;
                    return;
                }

                // An end hour of 24, which CheckValid lets through, is the next midnight.
                _endDateTime = new DateTime(1, 1, 1).AddSeconds(_endTotalSec);
            }

            public DateTime StartTime => _startTime;
            public DateTime EndDateTime => _endDateTime;

            /// <summary>
            /// Start hour must be 0-23, end hour may be up to 24, and minutes must be 0-59.
            /// Negative values are refused, and a list of any length other than four fails.
            /// </summary>
            private static bool CheckValid(IList<int> digits)
            {
                if (digits is null)
                {
                    return false;
                }
                
                return 
                    digits.Count == 4 && 
                    digits.All(e => e >= 0) &&
                     digits[0] < 24 && digits[2] <= 24 &&
                     digits[1] < 60 && digits[3] < 60;
            }

            public bool IsInTime(DateTime dateTime)
            {
                if (_isValid is false)
                {
                    return false;
                }
                
                // Only the clock part of the argument counts; its date is ignored.
                var totalSec = GetTotalSec(dateTime);
                return _startTotalSec <= totalSec && _endTotalSec > totalSec;
            }

            private static long GetTotalSec(DateTime dateTime) =>
                dateTime.Hour * 3600 +
                dateTime.Minute * 60 +
                dateTime.Second;
        }

        [SerializeField] private int _index;
        [SerializeField] private int _enterCount;
        [SerializeField] private ENTER_COUNT_CATEGORY _category;
        [SerializeField] private string _enterCountCategoryDay;
        [SerializeField] private string _enterCountCategoryTime;

        /// <summary>
        /// Filled by OnAdd; when empty, there is no weekday restriction.
        /// </summary>
        private readonly HashSet<DayOfWeek> _dayOfWeeks = new();
        /// <summary>
        /// Filled by OnAdd; when empty, there is no time-of-day restriction.
        /// </summary>
        private readonly List<TimeRange> _timeRanges = new();
        
        public Data()
        {
        }

        public int Index
        {
            get => _index;
            private set => _index = value;
        }

        public int EnterCount
        {
            get => _enterCount;
            private set => _enterCount = value;
        }

        public ENTER_COUNT_CATEGORY ENTER_COUNT_CATEGORY
        {
            get => _category;
            private set => _category = value;
        }

        public string ENTER_COUNT_CATEGORY_DAY
        {
            get => _enterCountCategoryDay;
            private set => _enterCountCategoryDay = value;
        }

        public string ENTER_COUNT_CATEGORY_TIME
        {
            get => _enterCountCategoryTime;
            private set => _enterCountCategoryTime = value;
        }
        
        /// <summary>
        /// Checks the day first, then the time, and a time matching any one range is enough.
        /// Example: with days MON only and range 09:30~18:00, Monday 12:00 gives true and Tuesday
        /// 12:00 gives false.
        /// </summary>
        public bool IsInTime(DateTime dateTime)
        {
            if (_dayOfWeeks.Count > 0)
            {
                if (!_dayOfWeeks.Contains(dateTime.DayOfWeek))
                {
                    return false;
                }
            }
            
            if (_timeRanges.Count > 0)
            {
                if (_timeRanges.All(e => e.IsInTime(dateTime) is false))
                {
                    return false;
                }
            }

            return true;
        }
        
        /// <summary>
        /// Runs the same test from a weekday, hour and minute placed on a dummy date. Hours outside
        /// 0-23 or minutes outside 0-59 throw from the DateTime constructor, but only when the row
        /// has ranges.
        /// </summary>
        public bool IsInTime(DayOfWeek dow, int h, int m)
        {
            if (_dayOfWeeks.Count > 0)
            {
                if (!_dayOfWeeks.Contains(dow))
                {
                    return false;
                }
            }
            
            if (_timeRanges.Count > 0)
            {
                if (_timeRanges.All(e => e.IsInTime(new DateTime(1, 1, 1, h, m, 0)) is false))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Rebuilds both collections from the text fields, clearing them first so a repeated call
        /// adds no duplicates. Both texts must be non-null, since Split is called on them directly.
        /// </summary>
        public void OnAdd()
        {
            _dayOfWeeks.Clear();
            _timeRanges.Clear();
            var dayArray = ENTER_COUNT_CATEGORY_DAY.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
            dayArray.Each(e => e = e.Trim());
            dayArray.Each(e =>
            {
                var dow = DAY_OF_WEEK.NONE;
                
                try
                {
                    // A name not in DAY_OF_WEEK is logged and skipped; Enum.Parse also accepts
                    // numeric text.
                    dow = (DAY_OF_WEEK) Enum.Parse(typeof(DAY_OF_WEEK), e);
                }
                catch (Exception)
                {
                    DebugAtUnity.LogErrorFormat("[{0}] {1}은 DAY_OF_WEEK 형식이 아닙니다.", _index, e);
                    return;
                }

                try
                {
                    // HashSet.Add ignores a repeated day, so "MON,MON" yields one entry.
                    _dayOfWeeks.Add(DefEnterCount.DAY_OF_WEEKToDayOfWeek(dow));
                }
                catch (Exception)
                {
                    // 행여나 DAY_OF_WEEK에 범위 벗어난 값이 지정된 경우
                }
            });
            
            // Quotes and spaces around each entry are trimmed before the pattern check.
            var timeArray = ENTER_COUNT_CATEGORY_TIME.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(e => e.Trim('"', ' '));
            timeArray.Each(e =>
                {
                    if (TimeRange._regex.IsMatch(e) is false)
                    {
                        DebugAtUnity.LogErrorFormat("[{0}] {1}은 hh:mm~hh:mm 형식이 아닙니다.", _index, e);
                        return;
                    }
                
                    // A range that matches the pattern but fails validation is still stored, where
                    // it matches nothing. If every stored range is invalid, Data.IsInTime returns
                    // false for every time.
                    _timeRanges.Add(new TimeRange(e));    
            });
        }
    };

    public DefEnterCount(IEnumerable<IData> datas) : base(datas)
    {
    }

    public const int ENTER_COUNT_KEY_FRIENDSHIP_GIFT_COUNT = 737000001;
    public const int ENTER_COUNT_KEY_TODAY_PLAY_MINUTE = 987000000;

    public const int ENTER_COUNT_KEY_WEEKLY_ACC_WEEKLY_LOGIN = 987020000;
    public const int ENTER_COUNT_KEY_WEEKLY_REWARD_WEEKLY_LOGIN = 987020001;
    public const int ENTER_COUNT_KEY_WEEKLY_PVP_VIRTUAL_WIN = 987020100;
    public const int ENTER_COUNT_KEY_DAILY_PVP_VIRTUAL_CHANCE = 987020101;

    public const int ENTER_COUNT_KEY_QUIZ = 1000000000;
    public const int ENTER_COUNT_KEY_DAILY_QUEST = 1100000000;
    public const int ENTER_COUNT_FREE_REVIVE_COUNT = 1000000001;
    public const int ENTER_COUNT_COST_REVIVE_COUNT = 1000000002;
    public const int ENTER_COUNT_KEY_DAILY_GUILD_QUEST = 1100000001;
    public const int ENTER_COUNT_KEY_DAILY_TREASURE_BOX = 1100000002;
    public const int ENTER_COUNT_KEY_WEEKLY_DICE_POS = 1100000003;
    public const int ENTER_COUNT_KEY_WEEKLY_DICE_DROP = 1100000004;
    public const int ENTER_COUNT_KEY_DAILY_SANCTUM_SHOP_RESET = 1100000005;

    public const int ENTER_COUNT_KEY_DAILY_ACTIVITY_MILEAGE = 1100000006;
    public const int ENTER_COUNT_KEY_DAILY_ACTIVITY_MILEAGE_SPEND = 1100000007;

    public const int ENTER_COUNT_KEY_ACC_DAILY_DIA_CHARGE = 110010001;
    public const int ENTER_COUNT_KEY_ACC_DAILY_DIA_CONSUME = 110010002;
    public const int ENTER_COUNT_KEY_ACC_MONTHLY_DIA_CHARGE = 110020001;
    public const int ENTER_COUNT_KEY_ACC_MONTHLY_DIA_CONSUME = 110020002;

    public const int ENTER_COUNT_KEY_REST_MIN = 1110000072;
    public const int ENTER_COUNT_KEY_REVIVE = 1110000073;
    public const int ENTER_COUNT_KEY_TOWER_RETRY_CHANCE = 1110000074;
    public const int ENTER_COUNT_KEY_CURR_TOWER_FLOOR = 1110000075;
    public const int ENTER_COUNT_KEY_SWEEP_TOWER_REMAIN_TIME_SEC = 1110000076;
    public const int ENTER_COUNT_KEY_CARD_TOWER_INDEX = 1110000077;
    public const int ENTER_COUNT_KEY_CARD_FREE_RESET = 1110000078;
    public const int ENTER_COUNT_KEY_CARD_TOWER_STAMINA = 1110000079;

    public const int ENTER_COUNT_KEY_STAMINA_CHARGE_COUNT = 1110000080;
    public const int ENTER_COUNT_KEY_SANCTUM_SHOP_FREE_RESET = 1110000081;
    public const int ENTER_COUNT_KEY_SANCTUM_SHOP_PAY_RESET = 1110000082;

    /// <summary>
    /// This row never passes through OnAdd, so its strings stay null and its collections stay
    /// empty. As a result, both IsInTime overloads return true for it.
    /// </summary>
    private static readonly Data NullData = new ();

    public static Data NullIEnterCountData => NullData;

    /// <summary>
    /// Returns the row for index, or logs an error and returns the shared NullData when FindData
    /// yields null, so this method never returns null.
    /// </summary>
    public Data FindDataEnterCount(int index)
    {
        var data = FindData(index);

        if (data != null)
        {
            return data;
        }
        
        DebugAtUnity.LogErrorFormat("DefEnterCount not find index : " + index);
        return NullData;
    }

    /// <summary>
    /// Parses each offered row's texts in place and accepts every row.
    /// </summary>
    protected override bool CanAddData(Data data)
    {
        data.OnAdd();
        return true;
    }
    
    /// <summary>
    /// SUN through SAT map; NONE is SUN's value, so it maps to Sunday. Any other value throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public static DayOfWeek DAY_OF_WEEKToDayOfWeek(DAY_OF_WEEK dow)
    {
        switch (dow)
        {
            case DAY_OF_WEEK.MON: return DayOfWeek.Monday;
            case DAY_OF_WEEK.TUE: return DayOfWeek.Tuesday;
            case DAY_OF_WEEK.WED: return DayOfWeek.Wednesday;
            case DAY_OF_WEEK.THU: return DayOfWeek.Thursday;
            case DAY_OF_WEEK.FRI: return DayOfWeek.Friday;
            case DAY_OF_WEEK.SAT: return DayOfWeek.Saturday;
            case DAY_OF_WEEK.SUN: return DayOfWeek.Sunday;
            default: throw new ArgumentOutOfRangeException("dow", dow, null);
        }
    }
}
