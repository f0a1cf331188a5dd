/// <summary>
/// 扑克牌: left over from the card games this code came from; ILRuntimeDelegateHelper still names it.
/// </summary>
public class PokerCard
{
}
