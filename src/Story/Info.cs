public static class Info
{
    // the tab a shop opens on (csShop.ShopPageTab), passed as a scene init type
    public static class SHOP_ACTION_TYPE
    {
        public const byte T_00 = 0;
    }
}
