/// <summary>
/// Slots of Data.TutorialPassed.
/// </summary>
public enum Tutorial
{
    BattleTutorial
}
