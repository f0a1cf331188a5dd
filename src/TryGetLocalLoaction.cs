/*
 * Obtains the device's coordinates with Unity's LocationService and turns them into a readable
 * address through two chained map web service requests. On Awake it asks ThirdParty for the
 * location permission string. On "1" it starts the service and a coroutine that waits up to five
 * seconds for initialization. Results are stored in static fields (coordinates, address text and a
 * failure flag), so other code can read them without a reference to the component. The component
 * disables itself when the attempt finishes, whether it succeeded or not.
 */
using System.Collections;
using UnityEngine;
using LitJson; 
using System;

public class TryGetLocalLoaction : MonoBehaviour
{

    public static string Loaction = "";
    public static LocationService locationServer;
    private LocationServiceStatus locationServerStatus;
    private LocationInfo locationInfo;
    private bool isCould = false;
    private float altitude;
    private float horizontalAccuracy;
    private float verticalAccuracy;
    private float latitude;
    private float longitude;
    private double timestamp;
    public static bool CanNotGetLoction = false;
    public static float m_latitude;
    public static float m_longitude;
    private void Awake()
    {

        // This depends on ThirdParty's Init having already run. "0" and any value other than "1"
        // leave location untouched.
        string DD = ThirdParty.instance.GetlocationPermission();
        if (DD == "0")
        {
           
        }
        else if (DD == "1")
        {
            TryGetLoactionOneMoreTime();
        }
    }
    public IEnumerator GetLoaction()
    {
        // Yielding once defers the checks by one frame.
        yield return null;
        //不确定定位服务是否可以使用  首先确认定位服务可用
        if (!locationServer.isEnabledByUser)
        {
            Debug.LogError("位置服务不可用");
            CanNotGetLoction = true;
            this.enabled = false;
            yield break;
        }

        //等待服务初始化完毕
        int maxWait = 5;
        // Polls once a second, at most five times; the check below treats maxWait reaching 0 as a
        // timeout.
        while (locationServer.status == LocationServiceStatus.Initializing && maxWait > 0)
        {
            yield return new WaitForSeconds(1);
            maxWait--;
        }
        //超时，也代表失败
        if (maxWait < 1)
        {
            Debug.LogError("服务初始化超时");
            CanNotGetLoction = true;
            this.enabled = false;
            yield break;
        }


        //给出位置信息
        locationInfo = locationServer.lastData;
        altitude = locationInfo.altitude;
        horizontalAccuracy = locationInfo.horizontalAccuracy;
        verticalAccuracy = locationInfo.verticalAccuracy;
        latitude = locationInfo.latitude;
        longitude = locationInfo.longitude;
        timestamp = locationInfo.timestamp;
        Debug.Log("海拔     :   " + altitude);
        Debug.Log("纬度     :   " + latitude);
        Debug.Log("经度     :   " + longitude);
        Debug.Log("时间戳   :   " + timestamp);
        Debug.Log("水平精度 :   " + horizontalAccuracy);
        Debug.Log("垂直经度 :   " + verticalAccuracy);
        // The coordinates are copied into the static fields before the address lookup starts, so
        // they can be read even if that lookup fails.
        m_latitude = latitude;
        m_longitude = longitude;
        StartCoroutine(GetLoactionData(m_latitude.ToString(), m_longitude.ToString(), null));
        CanNotGetLoction = false;
        this.enabled = false;
    }
    public void TryGetLoactionOneMoreTime()
    {
        locationServer = Input.location;
        isCould = locationServer.isEnabledByUser;
        locationServerStatus = locationServer.status;
        // Start takes the desired accuracy and the update distance in metres, 100 and 50 here.
        locationServer.Start(100f, 50f);
        //给出位置信息
        locationInfo = locationServer.lastData;
        altitude = locationInfo.altitude;
        horizontalAccuracy = locationInfo.horizontalAccuracy;
        verticalAccuracy = locationInfo.verticalAccuracy;
        latitude = locationInfo.latitude;
        longitude = locationInfo.longitude;
        timestamp = locationInfo.timestamp;
        StartCoroutine(GetLoaction());
    }
    public static IEnumerator GetLoactionData(string lat, string lng, Action<string> CallBack = null)
    {
        // The first request converts the coordinates; the query sends longitude first and latitude
        // second.
        WWW ww = new WWW("http://api.map.baidu.com/geoconv/v1/?coords=" + lng + "," +lat + "&from=1&to=5&ak=YOUR_BAIDU_AK");
        yield return ww;
        if (ww.isDone)
        {
            JsonData locationdata = JsonMapper.ToObject(ww.text);
            if (locationdata["status"].ToString().Equals("0")) //返回转换后的经纬度
            {
                // The converted result's y is sent as the first coordinate and x as the second in
                // the reverse-geocoding request.
                WWW www = new WWW("http://api.map.baidu.com/geocoder/v2/?output=json&ak=YOUR_BAIDU_AK&location=" + locationdata["result"][0]["y"].ToString() + "," + locationdata["result"][0]["x"].ToString());
                yield return www;
                JsonData jd = JsonMapper.ToObject(www.text);
                if (www.isDone)
                {
                    if (jd["status"].ToString().Equals("0"))
                    {
                        // The address is the formatted address and the semantic description joined
                        // by a comma. It goes to the callback first, then into the static
                        // Loaction.
                        var wegeegg = jd["result"]["formatted_address"] + "," + jd["result"]["sematic_description"];
                        if (CallBack != null)
                        {
                            CallBack(wegeegg);
                        }
                        Loaction = wegeegg;
                        yield return wegeegg;
                    }
                    else
                    {
                        Debug.Log("获取地址失败");
                    }
                }
            }
            else
            {
                Debug.Log("转换经度纬度失败");
            }

        }
    }
}
