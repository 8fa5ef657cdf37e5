/// <summary>
/// 攻城单位动作类型
/// </summary>
public enum SiegeMotionType
{
    /// <summary>
    /// Siege unit animation states; member order fixes the underlying integers, starting with stand
    /// = 0.
    /// </summary>
    stand,
    attack,
    run,
    die,
    win,
    Standup,
    hit,
    attack01,
    attack02,
    attack03,
    readyIn,
    readyOut
}
