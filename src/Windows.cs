/// <summary>
/// Window identifiers. Callers subtract one, so StatsWindow (value 8) is passed as 7.
/// </summary>
public enum Windows
{
    None,
    StartWindow,
    HFWindow,
    GameWindow,
    LevelWindow,
    MapWindow,
    BattleWindow,
    InnWindow,
    StatsWindow,
    MessageWindow,
    GameOverWindow,
    TreasureWindow,
    TrapWindow,
    CustomizeWindow
}
