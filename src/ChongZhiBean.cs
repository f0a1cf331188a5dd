/// <summary>
/// Describes one recharge option; JsonMapper fills it from the GetYuanBaoList reply.
/// </summary>
public class ChongZhiBean {

	public int Id {get;set;}
	public string Title {get;set;}
	public int Number {get;set;}
	public int Price {get;set;}
	public string Remarks {get;set;}
	public string Icon {get;set;}
}
