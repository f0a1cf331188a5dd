/*
 * Turns a numeric command id from the YunvaIM IM library and its raw parser object into the
 * matching typed message object, for the YunvaMsg messages only.
 */
using YunvaIM;

/// <summary>
/// 只管理YunvaMsg类型的消息
/// </summary>
	public class YunvaMsgBase
	{
		
		/// <summary>
		/// Each known IMLowAPI value builds its own wrapper from Parser. The return type means
		/// every wrapper derives from YunvaMsgBase. Any unlisted id falls through and returns null,
		/// so callers must check before use.
		/// </summary>
		public static YunvaMsgBase GetMsg(uint CmdId, System.Object Parser)
		{
			switch(CmdId)
			{

				// Unqualified IMLowAPI names resolve through the using directive to the same enum
				// as the fully qualified ones below.
				case ((uint)IMLowAPI.ThirdLoginResp):	
						return new ImThirdLoginResp(Parser);

                case ((uint)YunvaIM.IMLowAPI.RecordStopResp):
                    return new YunvaIM.ImRecordStopResp(Parser);

                case ((uint)YunvaIM.IMLowAPI.SpeechStopResp):
                    return new YunvaIM.ImSpeechStopResp(Parser);

                case ((uint)YunvaIM.IMLowAPI.RecordFinishPlayResp):
                    return new YunvaIM.ImRecordFinishPlayResp(Parser);

                case ((uint)YunvaIM.IMLowAPI.NetStateNotify):
                    return new YunvaIM.ImNetStateNotify(Parser);

                case ((uint)YunvaIM.IMLowAPI.RecordVolumeNotify):
                    return new YunvaIM.ImRecordVolumeNotify(Parser);

                case ((uint)IMLowAPI.ReConnectionNotify):
                    return new YunvaIM.ImReconnectionNotify(Parser);

                case ((uint)YunvaIM.IMLowAPI.UploadFileResp):
                    return new YunvaIM.ImUploadFileResp(Parser);

                case ((uint)YunvaIM.IMLowAPI.DownLoadFileResp):
                    return new YunvaIM.ImDownLoadFileResp(Parser);

                case ((uint)YunvaIM.IMLowAPI.PlayPercentNotify):
                    return new YunvaIM.ImPlayPercentNotify(Parser);

                case ((uint)IMLowAPI.ImGetThirdBindInfoResp):
                    return new YunvaIM.ImGetThirdBindInfoResp(Parser);

                case ((uint)IMLowAPI.ChannelLoginResp):
                    return new YunvaIM.ImChannelLoginResp(Parser);
            }
			return null;
		}
	}
