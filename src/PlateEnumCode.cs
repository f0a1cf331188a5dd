/// <summary>
/// 板块: the app's plates. It numbers the GameStart and names the chat rooms ("Master", "KeFu", "Notice").
/// </summary>
public enum PlateEnumCode
{
    Master = 0,
    KeFu = 1,
    Notice = 2,
}
