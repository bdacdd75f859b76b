using Protocol;

// The normal shop; CShopItemInfos is one goods entry as the purchase popup shows it.
public class MainHUDShopNormalViewModel : ViewModel
{
    public class CShopItemInfos
    {
        public int ShopElementIndex { get; set; }
        public string Name { get; set; }
        public string Atlas { get; set; }
        public string Sprite { get; set; }
        public MONEY_TYPE ExchangeMoneyType { get; set; }
        public long Count { get; set; }
        public int MoneyAmount { get; set; }
    }
}
