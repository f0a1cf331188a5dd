using System;
using System.IO;
using System.Net.Http;
using System.Threading;

/// <summary>
/// 文件下载: downloads a file to a folder on a thread of its own, with its progress (0 to 1) for a
/// progress bar; the callback runs on that thread once the file is written.
/// </summary>
public class HttpDownLoad
{
    public float progress { get; private set; }
    public bool isDone { get; private set; }
    private volatile bool isStop;

    public void DownLoad(string url, string savePath, string fileName, Action callBack)
    {
        new Thread(() =>
        {
            using (var client = new HttpClient())
            using (var response = client.GetAsync(url, HttpCompletionOption.ResponseHeadersRead).Result)
            using (var stream = response.Content.ReadAsStreamAsync().Result)
            using (var file = new FileStream(Path.Combine(savePath, fileName), FileMode.Create))
            {
                long length = response.Content.Headers.ContentLength ?? -1;
                byte[] buffer = new byte[81920];
                int read;
                while (!isStop && (read = stream.Read(buffer, 0, buffer.Length)) > 0)
                {
                    file.Write(buffer, 0, read);
                    if (length > 0)
                    {
                        progress = (float)file.Length / length;
                    }
                }
            }
            if (isStop)
            {
                return;
            }
            progress = 1;
            isDone = true;
            callBack?.Invoke();
        }) { IsBackground = true }.Start();
    }

    /// <summary>Stops the download.</summary>
    public void Close()
    {
        isStop = true;
    }
}
