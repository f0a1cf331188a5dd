using UnityEngine;

/// <summary>
/// _WXPay has no packageX parameter; the other six fields match its arguments.
/// </summary>
public class PayInfo_wx{
	public	string appid;//应用ID
	public	string partnerid;//商户号
	public	string noncestr;//随机字符串
	public	string prepayid;//预支付交易会话ID
	public	string sign;//签名
	public	string packageX;//扩展字段 暂填写固定值“Sign=WXPay”
	public	string timeStamp;//时间戳
}
