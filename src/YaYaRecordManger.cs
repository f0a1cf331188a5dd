/*
 * Wraps the YunVa IM voice SDK for recording, uploading and playing voice clips. SetUserInfo must
 * be called before StartInitAndLogin, which initializes the SDK once per object and logs in with
 * JSON built from the nickname and uid. FinishRecord stops a recording and, once the upload
 * returns a URL, stores it in RecordPath and invokes SendRecordFunciton, which the caller must
 * assign. StopRecord stops recording the same way but only logs the results.
 */
using UnityEngine;
using System; 
using System.Collections.Generic;
using System.Collections;
using YunvaIM;
using ILRuntime.Runtime.Enviorment;
using ILRuntime.Runtime;
using ILRuntime.CLR.Method;

public class YaYaRecordManger : MonoSingleton<YaYaRecordManger>  {
   /// <summary>
   /// Set before SDK init, so a reconnect that calls StartInitAndLogin again exits immediately,
   /// even if the first init returned an error.
   /// </summary>
   private bool InitOnce = false;//初始化一次
    //游戏公共信息，一进入就发送给服务器
    public string mynickname;
    public int Uid;
    public string RecordPath;
    public System.Action SendRecordFunciton;
    public static uint RecordTime;

    public void SetUserInfo(int uid, string nickName) {
        mynickname = nickName;
        Uid = uid;
    }
    /// <summary>
    /// 初始化SDK设置，先判定是否先进行初始化过了，
    /// 防止重连时重新进行初始化
    /// </summary>
    public IEnumerator StartInitAndLogin()
    {

        if (InitOnce) {
            Debug.LogError("已经初始化过防止再次初始化");
              yield break;
        }
        InitOnce = true;


        // A return of 0 means success. Other values are only logged, and login is still attempted.
        int ret = YunvaIM.MonoSingleton<YunVaImSDK>.instance.YunVa_Init(0, 1003361, Application.persistentDataPath,false,false);

        if (ret == 0)
        {
            Debug.Log("初始化成功...");
        }
        else
        {
            Debug.Log("初始化失败...");
        }


        // Doubled braces become literal braces in String.Format: nickname "a" and uid 5 give
        // {"nickname":"a","uid":"5"}.
        string jsonString = "{{\"nickname\":\"{0}\",\"uid\":\"{1}\"}}";
        Debug.Log(jsonString);
        // mynickname must be set through SetUserInfo first; a null nickname throws
        // NullReferenceException here.
        string userInfo = String.Format(jsonString, mynickname.ToString(), Uid.ToString());
        Debug.Log(userInfo);
        Debug.Log(userInfo.Length);

        //j大厅为0x001 单挑游戏为0x002

        string[] roomTypeList = new string[2];
        roomTypeList[0] = "0x001";
        roomTypeList[1] = "0x002";
        Debug.Log("请求登录呀呀云");
        // The catch covers only exceptions thrown by the login call itself. The login outcome
        // arrives through the callback, which only logs it.
        try
        {
          
        YunvaIM.MonoSingleton<YunVaImSDK>.instance.YunVaOnLogin(userInfo, "1", roomTypeList, 0, (ImThirdLoginResp data) => {
            if (data.result == 0)
            {
                Debug.Log(string.Format("登录成功，昵称:{0},用户id:{1}", data.nickName, data.userId));
             
            }
            else
            {
                Debug.Log(data.result + string.Format("登录失败，错误消息：{0}", data.msg));
            }
        });
        }
        catch { Debug.LogError("尝试登陆呀呀失败"); }
        yield return 0;

    }
    //开始录制
    public void StartReocrd() {
        Debug.Log("kaishi !!!  录音");
        // File names come from the current time as a Windows file time, so recordings started at
        // different ticks get different names.
        string filePath = string.Format("{0}/{1}.amr", Application.persistentDataPath, DateTime.Now.ToFileTime());


        Debug.Log("FilePath:" + filePath);

        YunvaIM.MonoSingleton<YunVaImSDK>.instance.RecordStartRequest(filePath, 1, "");
    }
    //停止录音并取消，
    public void StopRecord()
    {
        Debug.Log("停止录音");

        //开启录音回调
        YunvaIM.MonoSingleton<YunVaImSDK>.instance.RecordStopRequest(
            RecordStop => {
                string fileUrl = RecordStop.strfilepath;

                Debug.Log("停止录音返回:" + fileUrl);
            }, RecordStartUploadFile => {
                //录音上传文件
                string downUrl = RecordStartUploadFile.fileurl;

                Debug.Log("上传返回:" + RecordStartUploadFile.fileurl);

            }, TransforTextRecord => {
                //录音语音转换为文字
                string msg = TransforTextRecord.text;

                Debug.Log("识别返回:" + TransforTextRecord.text);

            });
    }

    /// <summary>
    /// 完成录制，上传至服务器,并通过Sendmessage发送给服务器
    /// </summary>
    public void FinishRecord() {
        uint recordLength = 0;
        Debug.Log("结束录制，并上传至服务器");
        // The three callbacks receive the stop, upload and speech-to-text results.
        YunvaIM.MonoSingleton<YunVaImSDK>.instance.RecordStopRequest(
         RecordStop => {
             string fileUrl = RecordStop.strfilepath;
             Debug.Log("此条录音时长为" + RecordStop.time);
             recordLength = RecordStop.time;
             // The duration also goes to the static RecordTime, so it stays readable after this
             // method returns.
             RecordTime = RecordStop.time;
             Debug.Log("停止录音返回:" + fileUrl);
         }, RecordStartUploadFile =>
         {
             //录音上传文件
             string downUrl = RecordStartUploadFile.fileurl;

             Debug.Log("上传返回:" + RecordStartUploadFile.fileurl);

             // A null upload URL skips sending. SendRecordFunciton must be assigned beforehand,
             // since it is invoked without a null check.
             if (RecordStartUploadFile.fileurl != null) { 
             //获得到语音地址链接

             RecordPath = RecordStartUploadFile.fileurl;
             Debug.Log("上传上传返回至服务器");
             //发送到其他玩家
             SendRecordFunciton();
             }
         }, TransforTextRecord =>
         {
             //录音语音转换为文字
             string msg = TransforTextRecord.text;

             Debug.Log("识别返回:" + TransforTextRecord.text);

         });
    }
    /// <summary>
    /// 播放录音
    /// </summary>
    /// <param name="path"></param>
    public void PlayRecord(string path) {
        

        Debug.Log("播放录音");

        Debug.Log("播放路径为" + path);

        // The current file time is passed as the third argument, so each call sends a different
        // value; the first argument is empty.
        YunvaIM.MonoSingleton<YunVaImSDK>.instance.RecordStartPlayRequest("", path, DateTime.Now.ToFileTime().ToString(),
            RecordStartPlay =>
            {
                if (RecordStartPlay.result == 0)
                {
                    Debug.Log("播放成功");
                    
                }else Debug.Log("播放失败");
           
            });
    }




    protected Dictionary<byte, object> MesSendParameter = new Dictionary<byte, object>();


    //显示房间英文信息
    string totalRoomNumber;
    public void SetTotalRoomNumber(string str) {
        totalRoomNumber = str;
    }
}
