/// <summary>
/// What an entity is; MissionManager counts by it.
/// </summary>
public enum Idenity
{
    Coin,
    Jar,
    Enemy,
    Boom,
    Ice,
    Box,
    Wall,
}
