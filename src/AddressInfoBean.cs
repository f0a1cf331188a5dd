/// <summary>
/// 地址: one place of the region tree (code, name, longitude, latitude).
/// </summary>
public class AddressInfoBean
{
    public string bm { get; set; }
    public string mc { get; set; }
    public string jd { get; set; }
    public string wd { get; set; }
}
