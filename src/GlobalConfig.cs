/// <summary>
/// Holds static game-wide settings: integer amounts for five purchase packs, cost tables for start
/// boosts and boosts with description strings, limits and counts for levels, maps, spins and an
/// event mode, and a list of tip texts. All fields are public static and not readonly, so any code
/// can change them at run time.
/// </summary>
public static class GlobalConfig
{
    public static int IAP_Pack1 = 100;
    public static int IAP_Pack2 = 540;
    public static int IAP_Pack3 = 1100;
    public static int IAP_Pack4 = 2300;
    public static int IAP_Pack5 = 5900;

    public static int[] START_BOOST = new int[] { 30, 60, 90 };
    public static int[] BOOST = new int[] { 30, 75, 75, 150 };

    public static int CONTINUE = 20;
    public static int FULL_LIVE = 100;

    /// <summary>
    /// Three descriptions, the same count as the entries in START_BOOST.
    /// </summary>
    public static string[] START_BOOST_DES = new string[] {
        "Start with a Strip-Strip combo", "Start with a Rainbow candy", "Start with a Wrap-Strip combo"
    };
    /// <summary>
    /// Four descriptions, the same count as the entries in BOOST.
    /// </summary>
    public static string[] BOOST_DES = new string[] {
        "Remove any object on the board", "Remove a row on the board", "Remove a column on the board", "Remove all candies with same color"
    };
    
    public static int MAX_LEVEL = 150;
    public static int TOTAL_MAP = 9;

    /// <summary>
    /// Ten tip strings, each a separate array element.
    /// </summary>
    public static string[] sTipString = new string[] {
        "Match 3 candies of the same color to match them", "Match 4 in a row or column to create Stripped Candy",
        "Match 5 in a row or column to create powerful Rainbow Candy", "Match 2-by-2 square shape to create a Butterfly",
        "Match a T or L shape to create Bomb Candy", "Combine special candies to create powerful combo",
        "Use special Candy to clear hard-to-reach object","IceCube have layers, match next to them to remove a layer",
        "Cookie have layers, collect candy above them to remove a layer" ,"Combine Rainbow Candy with any others and see what happen" };

    public static int SPIN_COST = 15;
    public static int LEVEL_UNLOCK_STARTBOOST = 11;
    public static int LEVEL_UNLOCK_BOOST = 7;
    public static int EVENT_MAX_LEVEL = 8;
    public static string EVENT_MODE_DESCRIPTION = "Help the Santa!!";
}
