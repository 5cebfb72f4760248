// Stand-in for the billing service: the products the player owns, none unless a test marks one bought.
using System.Collections.Generic;

public static class Store
{
    static List<string> owned = new List<string>();

    public static List<string> OwnedProducts()
    {
        return new List<string>(owned);
    }

    /// A buy is paid only for a product a test marked bought; a player always gets unpaid.
    public static bool Buy(string productName)
    {
        return owned.Contains(productName);
    }

    public static void MarkBought(string productName)
    {
        if (!owned.Contains(productName))
            owned.Add(productName);
    }

    public static void Reset()
    {
        owned.Clear();
    }
}
