/// <summary>
/// Fixed length of one round in seconds, which GameManager.nextloop restores.
/// </summary>
public class GameConfig
{
    // 一局的时长(秒)
    public const float arenaTime = 120;
}
