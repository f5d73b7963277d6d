public class StoreKitProduct
{
    public string currencySymbol;
    public int number;
    public string price;
    public string productIdentifier;
    public string icon;
    public string description;

    // One product of the store's list: identifier, description, price and currency symbol joined by "|||".
    public static StoreKitProduct productFromString(string productString)
    {
        string[] f = productString.Split("|||");
        return new StoreKitProduct { productIdentifier = f[0], description = f[1], price = f[2], currencySymbol = f[3] };
    }
}
