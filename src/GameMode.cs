/// <summary>
/// Only lists the two game modes; the class has no other members.
/// </summary>
public class GameMode
{
    public enum eGameMode
    {
        Deathmatch,
        Survive
    }
}
