/// <summary>
/// Kinds of action a character can take: moving, or a melee attack.
/// </summary>
public enum ActionType
{
    MOVE,
    MELEE_ATTACK
}
