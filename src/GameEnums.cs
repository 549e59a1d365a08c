/// <summary>
/// Gameplay enums for modes, result screens, on-screen anchors, start-screen buttons, store layout,
/// traffic kinds, turns, tutorial steps, weather and world themes; every value is set explicitly.
/// </summary>
public enum GameplayMode
{
    NormalLevels = 0
}

public enum ResultSceneType
{
    Result = 0,
    Continue = 1
}

/// <summary>
/// Values form a 3x3 grid read row by row, value = row * 3 + column; for example, LowerRight is 2 *
/// 3 + 2 = 8.
/// </summary>
public enum ScreenPosition
{
    UpperLeft = 0,
    UpperMiddle = 1,
    UpperRight = 2,
    Left = 3,
    Middle = 4,
    Right = 5,
    LowerLeft = 6,
    LowerMiddle = 7,
    LowerRight = 8
}

public enum StartScreenButtonType
{
    /// <summary>
    /// None is 0, so a default StartScreenButtonType names no button.
    /// </summary>
    None = 0,
    Options = 1,
    Leaderboards = 2,
    Achievements = 3,
    Shop = 4,
    StartGame = 5,
    Vip = 6,
    RateMe = 7,
    GameCenter = 8
}

public enum StoreWindowOrientation
{
    Horizontal = 0,
    Vertical = 1,
    Square = 2,
    NoTexture = 3
}

public enum TrafficTypes
{
    Normal = 0,
    Fast = 1,
    Slow = 2,
    Wide = 3,
    Long = 4,
    Static = 5,
    WithHole = 6
}

public enum TurnDirection
{
    Left = 0,
    Right = 1,
    Forward = 2,
    Back = 3
}

public enum TutorialPart
{
    RightTurn = 0,
    LeftTurn = 1,
    GoodLuck = 2,
    FirstPartEnding = 3
}

public enum WeatherType
{
    Nothing = 0,
    Rain = 1,
    Snow = 2
}

public enum WorldType
{
    Miami = 0,
    China = 1,
    IceCity = 2,
    NewYork = 3,
    SinCity = 4,
    Surreal = 5,
    Modern = 6,
    Cyber = 7,
    Psycho = 8,
    London = 9,
    ChristmasCity = 10
}
