/// <summary>
/// Heroes by index; Evilz is the special hero unlocked by payment.
/// </summary>
public enum PlayerIndex
{
    Evilz = 0,
}
