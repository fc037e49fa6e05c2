/*
 * Records a host's reported version and publishes upgrade progress. Process decodes the reply
 * struct right after the system header and loads the host by number. When the reported version
 * differs, Process marks the update status record, saves the version and hands a BarData to
 * UP_Grade_Json. UP_Grade_Json merges it into the per-host Redis entry and posts it as JSON under
 * a hotel-specific topic.
 */
using Common;
using Dao;
using Domain;
using log4net;
using RCUHost.Protocols;
using System;
using RestSharp;
using CommonEntity;
using Newtonsoft.Json;

namespace RCUHost.Implement
{
   public class UploadCurrentVersionReceiver: GenericReceiverBase
   {
	   private static ILog logger = LogManager.GetLogger(typeof(UploadCurrentVersionReceiver));

	   private IHostRepository m_hostRepository;
	   public IHostRepository HostRepository
	   {
		   get { return m_hostRepository; }
		   set { m_hostRepository = value; }
	   }


	   private IHostUpdateStatusRepository m_hostUpdateStatusRepository;
	   public IHostUpdateStatusRepository HostUpdateStatusRepository
	   {
		   get { return m_hostUpdateStatusRepository; }
		   set { m_hostUpdateStatusRepository = value; }
	   }


	   public override void Process(ReceiverContext context)
	   {
		   var startIndex = StructConverter.SizeOf(context.SystemHeader);

		   var result = DecodeUploadCurrentVersionPacketReply(context.Data,startIndex);

		   if (result != null)
		   {
			   Host host = HostRepository.GetByHostNumber(context.SystemHeader.Value.HostNumber.ToString(),"");
			   if (host != null)
			   {
				   #region 修改数据库状态
				   // This check must run before host.Version is overwritten below, since both
				   // checks compare the stored version with the reported one. After that
				   // assignment they would always match.
				   HostUpdateStatus hostUpdateStatus = HostUpdateStatusRepository.Get(host, 0);
				   if (hostUpdateStatus != null)
				   {
					   if (host.Version != result.Value.Version)
					   {
						   hostUpdateStatus.Status = 1;
						   hostUpdateStatus.UpdatedTime = DateTime.Now;
						   HostUpdateStatusRepository.Update(hostUpdateStatus);
					   }
				   }
				   #endregion

				   if (host.Version != result.Value.Version)
				   {
					   host.Version = result.Value.Version;
					   HostRepository.Update(host);
					   BarData bar = new BarData();
					   bar.HostID = host.ID;
					   bar.Version = host.Version;
					   UP_Grade_Json(host,bar);
				   }
			   }
		   }
	   }

		/// <summary>
		/// Merges bbb into the cached progress, or stores bbb as it is when nothing is cached.
		/// Exceptions thrown synchronously are logged, not rethrown.
		/// </summary>
		public static void UP_Grade_Json(Host host,BarData bbb)
		{
			try
			{
				var cacheKey = CacheKey.UPGradeProgressBar + "_" + host.ID.ToString();
				
				var result2 = CSRedisCacheHelper.Get<BarData>(cacheKey);
				if (result2 != null)
				{
					// These fields are copied whatever their values, so a call from Process, which
					// sets only HostID and Version, writes BarData's default values over the rest.
					result2.BaiFenBi = bbb.BaiFenBi;
					result2.Upgrade_status = bbb.Upgrade_status;
					result2.Upgrade_DateTime = bbb.Upgrade_DateTime;
					result2.Version = bbb.Version;
					result2.ConfiguraVersion = bbb.ConfiguraVersion;
					result2.FileBlockTotalCount = bbb.FileBlockTotalCount;
					result2.FileCurrentNumber = bbb.FileCurrentNumber;
					// Only progress reports carry a file type; they bring the file name with it.
					if (!string.IsNullOrEmpty(bbb.UpgradeFileType))
					{
						result2.FileName = bbb.FileName;
						result2.UpgradeFileType = bbb.UpgradeFileType;
					}
					CSRedisCacheHelper.Set(cacheKey, result2);

				}
				else
					CSRedisCacheHelper.Set(cacheKey, bbb);
					

				// The posted payload is bbb as passed in, not the merged cached object.
				var jsonStr = JsonConvert.SerializeObject(bbb);

				int SysHotel_ID = host.SysHotel.ID;

				var baseurl = TimingHelper.Common.debug_log_report_url;
				// For example, hotel ID 12 gives the topic dordarel/upgrade_progress/report/12.
				string topic = "dordarel/upgrade_progress/report/" + SysHotel_ID;
				RestSharp.RestClient client = new RestSharp.RestClient(baseurl);

				RestRequest request = new RestRequest("/", Method.POST);
				request.AddParameter("topic", topic);
				request.AddParameter("payload", jsonStr);

				// The request runs asynchronously with an empty callback, so the response and any
				// HTTP failure never reach the catch below.
				client.ExecuteAsync(request, response =>
				{
				});
			}
			catch (Exception ex)
			{
				logger.Error("升级进度更新失败：" + ex.ToString());
			}
		}


	   /// <summary>
	   /// 获取消息类型
	   /// </summary>
	   public override CommandType CommandType
	   {
		   get
		   {
			   return CommandType.UploadCurrentVersion;
		   }
	   }




	   private UploadCurrentVersionPacketReply? DecodeUploadCurrentVersionPacketReply(byte[] data, int startIndex)
	   {
		   // The as-cast to a nullable struct yields null when the conversion does not produce
		   // this struct, and Process then does nothing.
		   return StructConverter.BytesToStruct(data, startIndex, typeof(UploadCurrentVersionPacketReply)) as UploadCurrentVersionPacketReply?;
	   }





   }
}
