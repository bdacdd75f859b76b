/*
 * Keeps the clear grade for each clear key in a ReactiveDictionary that views can watch.
 * SetClearRerocdData replaces the whole set from a snapshot, while Update inserts or overwrites
 * one key from a change packet.
 */
using UniRx;
using Zenject;

public class ClearRecoredModel
{
    private readonly ReactiveDictionary<int, Protocol.CLEAR_RESULT_GRADE> _clearRecordDictionary = new ReactiveDictionary<int, Protocol.CLEAR_RESULT_GRADE>();
    public ReactiveDictionary<int, Protocol.CLEAR_RESULT_GRADE> Datas { get { return _clearRecordDictionary; }}
    
    public void SetClearRerocdData(ref Protocol.ClearRecord_ data)
    {
        // Cleared first, so a null or empty snapshot leaves no records.
        _clearRecordDictionary.Clear();

        if (data._kContClearRecord == null || data._kContClearRecord.Count == 0)
            return;
        
        data._kContClearRecord.Each(e=>{_clearRecordDictionary.Add(e.Key,e.Value);});
    }
        
    public void Update(ref Protocol.Changed_ClearRecord_ record)
    {
        if (Datas.ContainsKey(record._kClearKey))
        {
            Datas[record._kClearKey] = record._kNew;
        }
        else
        {
            Datas.Add(record._kClearKey,record._kNew);
        }
    }
}
