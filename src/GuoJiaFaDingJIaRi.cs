/// <summary>
/// 国家法定假日: a legal holiday or make-up work day (JRZT 1 is 班, a work day; else 休).
/// </summary>
public class GuoJiaFaDingJIaRi
{
    public int JRN { get; set; }
    public int JRY { get; set; }
    public int JRR { get; set; }
    public string JRMC { get; set; }
    public int JRZT { get; set; }
}
