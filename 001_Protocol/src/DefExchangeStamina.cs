/*
 * Holds rows that each pair a money type and an amount of it with a stamina amount. The fields are
 * marked for Unity serialization and exposed through properties with private setters. Rows get no
 * extra processing when added.
 */
using System.Collections.Generic;
using Protocol;
using Table;
using UnityEngine;

public class DefExchangeStamina : DictionaryTable<DefExchangeStamina.Data>
{
    [System.Serializable]
    public class Data : IData
    {
        [SerializeField] private int _index;
        [SerializeField] private MONEY_TYPE _moneyType;
        [SerializeField] private int _count;
        [SerializeField] private int _staminaCount;

        public Data()
        {
        }

        public int Index
        {
            get => _index;
            private set => _index = value;
        }

        public MONEY_TYPE Money_Type
        {
            get => _moneyType;
            private set => _moneyType = value;
        }

        public int Count
        {
            get => _count;
            private set => _count = value;
        }

        public int STAMINA_COUNT
        {
            get => _staminaCount;
            private set => _staminaCount = value;
        }
    };

  

    public DefExchangeStamina(IEnumerable<IData> datas) : base(datas)
    {
    }
}
