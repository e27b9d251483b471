/// <summary>
/// Holds one product's item id, numeric price and price text.
/// </summary>
public class ProductInfo
{
    public string ItemID;
    public float  Price;
    public string PriceString;
}
