using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 버프, 디버프 : EFFECT
/// 클라이언트 전용, 테이블 없음
/// </summary>
public class DefEffect : Table.DictionaryTable<DefEffect.Data>
{
    public DefEffect(IEnumerable<Table.IData> datas)
        : base(datas)
    {
    }

    protected override bool CanAddData(Data data)
    {
        data.Complete();
        return true;
    }

    public enum EFFECT_TYPE
    {
        NONE = 0,       
        GOOD,       //버프
        BAD         //디버프
    }

    [Serializable]
    public class Data : Table.IData
    {
        readonly Dictionary<ABIL_TYPE, float> _immediateAbils = new Dictionary<ABIL_TYPE, float>(new AbilTypeEqualityComparer());        
        readonly Dictionary<ABIL_TYPE, float> _keepAbils = new Dictionary<ABIL_TYPE, float>(new AbilTypeEqualityComparer());
        readonly Dictionary<ABIL_TYPE, float> _tickAbils = new Dictionary<ABIL_TYPE, float>(new AbilTypeEqualityComparer());

        [SerializeField] private int _index;
        [SerializeField] private string _nameId;
        [SerializeField] private string _explainId;
        [SerializeField] private EFFECT_TYPE _effectType;
        [SerializeField] private string _effectPrefabPath;
        [SerializeField] private int _portait;        
        [SerializeField] private float _keepTimeSec;
        [SerializeField] private ABIL_TYPE _immAbilType1;
        [SerializeField] private ABIL_TYPE _immAbilType2;
        [SerializeField] private ABIL_TYPE _immAbilType3;
        [SerializeField] private float _immAbilValue1;
        [SerializeField] private float _immAbilValue2;
        [SerializeField] private float _immAbilValue3;
        [SerializeField] private ABIL_TYPE _keepAbilType1;
        [SerializeField] private ABIL_TYPE _keepAbilType2;
        [SerializeField] private ABIL_TYPE _keepAbilType3;
        [SerializeField] private float _keepAbilValue1;
        [SerializeField] private float _keepAbilValue2;
        [SerializeField] private float _keepAbilValue3;
        [SerializeField] private float _tickPeriod;
        [SerializeField] private ABIL_TYPE _tickAbilType1;
        [SerializeField] private ABIL_TYPE _tickAbilType2;
        [SerializeField] private ABIL_TYPE _tickAbilType3;
        [SerializeField] private float _tickAbilValue1;
        [SerializeField] private float _tickAbilValue2;
        [SerializeField] private float _tickAbilValue3;

        public int Index
        {
            get { return _index; }
            private set { _index = value; }
        }

        public string NameId
        {
            get { return _nameId; }
            private set { _nameId = value; }
        }

        public string ExplainId
        {
            get { return _explainId; }
            private set { _explainId = value; }
        }

        public EFFECT_TYPE EffectType
        {
            get { return _effectType; }
            private set { _effectType = value; }
        }

        public string EffectPrefabPath
        {
            get { return _effectPrefabPath; }
            private set { _effectPrefabPath = value; }
        }

        public int Portrait
        {
            get { return _portait; }
            private set { _portait = value; }
        }
                
        public float KeepTime_Sec
        {
            get { return _keepTimeSec; }
            private set { _keepTimeSec = value; }
        }

        public ABIL_TYPE Imm_AbilType_1
        {
            get { return _immAbilType1; }
            private set { _immAbilType1 = value; }
        }

        public ABIL_TYPE Imm_AbilType_2
        {
            get { return _immAbilType2; }
            private set { _immAbilType2 = value; }
        }

        public ABIL_TYPE Imm_AbilType_3
        {
            get { return _immAbilType3; }
            private set { _immAbilType3 = value; }
        }

        public float Imm_AbilValue_1
        {
            get { return _immAbilValue1; }
            private set { _immAbilValue1 = value; }
        }

        public float Imm_AbilValue_2
        {
            get { return _immAbilValue2; }
            private set { _immAbilValue2 = value; }
        }

        public float Imm_AbilValue_3
        {
            get { return _immAbilValue3; }
            private set { _immAbilValue3 = value; }
        }

        public ABIL_TYPE Keep_AbilType_1
        {
            get { return _keepAbilType1; }
            private set { _keepAbilType1 = value; }
        }

        public ABIL_TYPE Keep_AbilType_2
        {
            get { return _keepAbilType2; }
            private set { _keepAbilType2 = value; }
        }

        public ABIL_TYPE Keep_AbilType_3
        {
            get { return _keepAbilType3; }
            private set { _keepAbilType3 = value; }
        }

        public float Keep_AbilValue_1
        {
            get { return _keepAbilValue1; }
            private set { _keepAbilValue1 = value; }
        }

        public float Keep_AbilValue_2
        {
            get { return _keepAbilValue2; }
            private set { _keepAbilValue2 = value; }
        }

        public float Keep_AbilValue_3
        {
            get { return _keepAbilValue3; }
            private set { _keepAbilValue3 = value; }
        }

        public float TickPeriod
        {
            get { return _tickPeriod; }
            private set { _tickPeriod = value; }
        }

        public ABIL_TYPE Tick_AbilType_1
        {
            get { return _tickAbilType1; }
            private set { _tickAbilType1 = value; }
        }

        public ABIL_TYPE Tick_AbilType_2
        {
            get { return _tickAbilType2; }
            private set { _tickAbilType2 = value; }
        }

        public ABIL_TYPE Tick_AbilType_3
        {
            get { return _tickAbilType3; }
            private set { _tickAbilType3 = value; }
        }

        public float Tick_AbilValue_1
        {
            get { return _tickAbilValue1; }
            private set { _tickAbilValue1 = value; }
        }

        public float Tick_AbilValue_2
        {
            get { return _tickAbilValue2; }
            private set { _tickAbilValue2 = value; }
        }

        public float Tick_AbilValue_3
        {
            get { return _tickAbilValue3; }
            private set { _tickAbilValue3 = value; }
        }

        public Dictionary<ABIL_TYPE, float> ImmediateAbils
        {
            get { return _immediateAbils; }
        }

        public Dictionary<ABIL_TYPE, float> KeepAbils
        {
            get { return _keepAbils; }
        }

        public Dictionary<ABIL_TYPE, float> TickAbils
        {
            get { return _tickAbils; }
        }

        internal void Complete()
        {
            if (_immAbilType1 != ABIL_TYPE.NONE)
            {
                ImmediateAbilsAdd(_immAbilType1, _immAbilValue1);
            }
            if (_immAbilType2 != ABIL_TYPE.NONE)
            {
                ImmediateAbilsAdd(_immAbilType2, _immAbilValue2);
            }
            if (_immAbilType3 != ABIL_TYPE.NONE)
            {
                ImmediateAbilsAdd(_immAbilType3, _immAbilValue3);
            }
            if (_keepAbilType1 != ABIL_TYPE.NONE)
            {
                KeepAbilsAdd(_keepAbilType1, _keepAbilValue1);
            }
            if (_keepAbilType2 != ABIL_TYPE.NONE)
            {
                KeepAbilsAdd(_keepAbilType2, _keepAbilValue2);
            }
            if (_keepAbilType3 != ABIL_TYPE.NONE)
            {
                KeepAbilsAdd(_keepAbilType3, _keepAbilValue3);
            }
            if (_tickAbilType1 != ABIL_TYPE.NONE)
            {
                TickAblisAdd(_tickAbilType1, _tickAbilValue1);
            }
            if (_tickAbilType2 != ABIL_TYPE.NONE)
            {
                TickAblisAdd(_tickAbilType2, _tickAbilValue2);
            }
            if (_tickAbilType3 != ABIL_TYPE.NONE)
            {
                TickAblisAdd(_tickAbilType3, _tickAbilValue3);
            }
        }

        private void TickAblisAdd(ABIL_TYPE type, float value)
        {
            if (!TickAbils.ContainsKey(type))
            {
                TickAbils.Add(type, value);
            }
            else
            {
#if UNITY_EDITOR
                UnityEngine.Debug.LogErrorFormat("TickAbilsAddError : {0}-{1}", (ABIL_TYPE)type, value);
#endif
            }
        }

        private void KeepAbilsAdd(ABIL_TYPE type, float value)
        {
            if (!KeepAbils.ContainsKey(type))
            {
                KeepAbils.Add(type, value);
            }
            else
            {
#if UNITY_EDITOR
                UnityEngine.Debug.LogErrorFormat("KeepAbilsAddError : {0}-{1}", (ABIL_TYPE)type, value);
#endif
            }
        }

        private void ImmediateAbilsAdd(ABIL_TYPE type, float value)
        {
            if (!ImmediateAbils.ContainsKey(type))
            {
                ImmediateAbils.Add(type, value);
            }
            else
            {
#if UNITY_EDITOR
                UnityEngine.Debug.LogErrorFormat("ImmediateAbilsAddError : {0}-{1}", (ABIL_TYPE)type, value);
#endif
            }
        }
    }    
}
