/*
 * Serializable store catalog: one StoreItem list per category (clothes, helmets, bats, guards),
 * the category names and an int selection per category; each StoreItem carries its price,
 * ownership and availability flags, and its unlock requirements.
 */
using System.Collections.Generic;

[System.Serializable]
public class StoreItem
{
    public int id;
    public string name;
    public int price;
    public bool purchased;
    public bool available;
    public int min_challenge_level;
    public int min_bells_required;
    public bool only_real_cash_purchase;
    public string play_store_purchase_value;
}

[System.Serializable]
public class Store
{
    public List<StoreItem> clothes;
    public List<StoreItem> helmets;
    public List<StoreItem> bats;
    public List<StoreItem> guards;
    public List<string> categories;
    public int selected_cloth;
    public int selected_helmet;
    public int selected_bat;
    public int selected_guard;
}
