/// <summary>
/// Holds the tag strings for the player and for enemies as static fields.
/// </summary>
public class TagManager
{
    public static string PLAYER_TAG = "Player";
    public static string ENEMY_TAG = "Enemy";
}
