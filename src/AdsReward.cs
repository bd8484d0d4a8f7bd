/// <summary>
/// Holds one ad reward entry: its order, a time value, and the item type and amount it grants, all
/// set together by the constructor.
/// </summary>
[System.Serializable]
public class AdsReward {

    public int      order   = 0;
    public float    time    = 0.0f;

    public DataType.Item    itemType    = DataType.Item.NONE;
    public int              itemValue   = 0;

    public AdsReward(int _order, float _time, DataType.Item _itemType, int _itemValue) {

        order = _order;
        time = _time;

        itemType = _itemType;
        itemValue = _itemValue;
    }

}
