/// <summary>
/// 日冲: the clash of the day (animal, direction, explanation).
/// </summary>
public class RiChong
{
    public string rc { get; set; }
    public string cx { get; set; }
    public string js { get; set; }
}
