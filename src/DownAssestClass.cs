using System.Collections.Generic;

/// <summary>
/// 断网时未下载完的资源: what is left to download, for a listener to resume.
/// </summary>
public class DownAssestClass
{
    public string jsonname;
    public string path;
    public string url;
    public Queue<string> Queuename;
}
