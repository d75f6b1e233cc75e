public static class Const
{
    /// <summary>
    /// The layer of what blocks the player (walls, jars, boxes, bombs).
    /// </summary>
    public const int COLLIDER_LAYER = 8;
}
