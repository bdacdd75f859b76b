/*
 * Loads quest support-talk rows and groups them under a key made of the quest id and the condition
 * type, so a lookup returns every row for that pair in table order. The constructor walks the rows
 * once. It calls Complete on each row to gather its five talk ids into ContTalkID, then files the
 * row under its key. FindSupportTalkList is the read path afterwards and hands back the stored
 * list, or null when the pair has no rows.
 */
using System.Collections.Generic;
using Table;
using UnityEngine;

// 퀘스트 조력 데이터의 한 행(row)의 정보를 담습니다.
public class DefQuestSupportTalk : ListTable<DefQuestSupportTalk.Data>
{
    /// <summary>
    /// Each row's ContTalkID receives five entries, the same count as this value.
    /// </summary>
    public const int MAX_TALK_COUNT = 5;

    /// <summary>
    /// KeyValuePair is a struct, so two keys with the same quest id and condition type are equal
    /// and land in one list. Rows for the same quest but another condition type go to a separate
    /// list.
    /// </summary>
    private readonly Dictionary<KeyValuePair<int, CONDITION_TYPE>, List<Data>> _supportTalkDic = new Dictionary<KeyValuePair<int, CONDITION_TYPE>, List<Data>>();

    public DefQuestSupportTalk(IEnumerable<IData> datas)
        : base(datas)
    {
        using (IEnumerator<Data> enumerator = GetEnumerator())
        {
            Data data;
            while (enumerator.MoveNext())
            {
                data = enumerator.Current;

                KeyValuePair<int, CONDITION_TYPE> key = new KeyValuePair<int, CONDITION_TYPE>(data.QuestId, data.Condition_Type);
                // Each call to Complete appends five more ids, so a second call on the same row
                // would leave ten entries in ContTalkID.
                data.Complete();

                List<Data> value;
                // The first row for a key creates its list, and later rows with the same key are
                // appended, keeping enumeration order.
                if (_supportTalkDic.TryGetValue(key, out value) == false)
                {
                    value = new List<Data>();
                    _supportTalkDic.Add(key, value);
                }

                value.Add(data);
            }
        }
    }
    
    // 현재 조력 데이터 정보를 가지고 있는지 확인합니다.
    public List<Data> FindSupportTalkList(KeyValuePair<int, CONDITION_TYPE> key)
    {
        List<Data> supportTalkList;
        if (_supportTalkDic.TryGetValue(key, out supportTalkList))
            return supportTalkList;

        return null;
    }

    // 조건 유형
    public enum CONDITION_TYPE : byte
    {
        NONE = 0,
        ADD = 1,
        REMOVE = 2,
        UPDATE = 3
    }
    
    // 주체
    public enum TALKER
    {
        NONE = 0,
        ME = 1,
        OPERATOR = 2        
    }

    [System.Serializable]
    public class Data : IData
    {
        [SerializeField] private int _index = 0; // 번호 (pk)
        [SerializeField] private int _questId = 0; // 퀘스트 ID(quest_table.quest_id)
        [SerializeField] private CONDITION_TYPE _conditionType = CONDITION_TYPE.NONE; // 퀘스트 조건 타입
        [SerializeField] private int _conditionValue = 0; // 퀘스트 조건 값

        [SerializeField] private TALKER _talker = TALKER.NONE; // 주체
        [SerializeField] private int _portait = 0; // 초상화
        [SerializeField] private string _talkNameId;
        
        [SerializeField] private string talkId;
        [SerializeField] private string talkId1;
        [SerializeField] private string talkId2;
        [SerializeField] private string talkId3;
        [SerializeField] private string talkId4;
        
        public readonly List<string> ContTalkID = new List<string>();

        public int Index
        {
            get { return _index; }
            private set { _index = value; }
        }
        public int QuestId
        {
            get { return _questId; }
            private set { _questId = value; }
        }
        public CONDITION_TYPE Condition_Type
        {
            get { return _conditionType; }
            private set { _conditionType = value; }
        }
        public int CONDITION_VALUE
        {
            get { return _conditionValue; }
            private set { _conditionValue = value; }
        }
        public TALKER TALKER
        {
            get { return _talker; }
            private set { _talker = value; }
        }
        public int Portrait
        {
            get { return _portait; }
            private set { _portait = value; }
        }
        public string TalkNameId
        {
            get { return _talkNameId; }
            private set { _talkNameId = value; }
        }
        public string TalkId
        {
            get { return talkId; }
            private set { talkId = value; }
        }
        public string TalkId_Me_1
        {
            get { return talkId1; }
            private set { talkId1 = value; }
        }
        public string TalkId_Me_2
        {
            get { return talkId2; }
            private set { talkId2 = value; }
        }
        public string TalkId_Me_3
        {
            get { return talkId3; }
            private set { talkId3 = value; }
        }
        public string TalkId_Me_4
        {
            get { return talkId4; }
            private set { talkId4 = value; }
        }

        /// <summary>
        /// Adds all five slots in the order talkId, talkId1 to talkId4, including null or empty
        /// ones. Position 0 is always TalkId and positions 1 to 4 match TalkId_Me_1 to TalkId_Me_4.
        /// </summary>
        internal void Complete()
        {
            ContTalkID.Add(talkId);
            ContTalkID.Add(TalkId_Me_1);
            ContTalkID.Add(TalkId_Me_2);
            ContTalkID.Add(TalkId_Me_3);
            ContTalkID.Add(TalkId_Me_4);
        }
    }
}
