/// <summary>
/// Left over from the games this code came from; ILRuntimeDelegateHelper still names it.
/// </summary>
public class UITool_Attribute
{
}
