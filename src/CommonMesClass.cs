/// <summary>
/// Holds one integer key paired with one integer value.
/// </summary>
public class CommonMesClass
{
    public int key;
    public int value;
}
