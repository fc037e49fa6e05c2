/*
 * Builds and parses host authorization frames. An outgoing frame is a system header followed by a
 * two-byte day count and two zero bytes, with the header's frame length covering all three parts.
 * An incoming authorization reply is read as a struct that sits straight after the received system
 * header.
 */
using Dao;
using Domain;
using Common;
using log4net;
using RCUHost.Protocols;
using System;
using System.Collections.Generic;
using System.IO;


namespace RCUHost.Implement
{
	public class AuthorizationReceiver : GenericReceiverBase, IAuthorizationReceiver
	{
		#region 服务引用
		IHostRepository hostRepository;
		public IHostRepository HostRepository
		{
			get { return hostRepository; }
			set { hostRepository = value; }
		}
		#endregion 

		/// <summary>
		/// 授权指定主机IP集合内的连接用户以经营期限
		/// </summary>
		/// <param name="hostList">主机集合</param>
		/// <param name="expires">授权结束日期</param>
		public void AccreditForHost(IList<Host> hostList, DateTime expires)
		{
			// 计算授权天数
			ushort days = Convert.ToUInt16(
				(DateTime.Parse(expires.ToString("yyyy-MM-dd " + DateTime.Now.ToLongTimeString())) 
				- DateTime.Now).TotalDays);
			foreach (Host host in hostList)
			{
			}
		}

		/// <summary>
		/// 创建数据内容
		/// </summary>
		/// <param name="days">授权天数</param>
		/// <returns></returns>
		private byte[] CreateDataPacket(ushort days)
		{
			// Since days is a ushort, this gives two bytes in the platform's byte order.
			byte[] bytDays = BitConverter.GetBytes(days);
			SystemHeader header = CreateSystemHeader();
			// The total is the header size plus 2 day bytes plus 2 trailing bytes, so a 10-byte
			// header gives 14.
			int length = StructConverter.SizeOf(header) + bytDays.Length + 2;
			// 设置数据内容帧长度
			header.FrameLength = (ushort)length;
			using (MemoryStream stream = new MemoryStream(length))
			{
				using (BinaryWriter writer = new BinaryWriter(stream))
				{
					// The header is serialized only after FrameLength is set, so the written frame
					// carries its own total length.
					writer.Write(StructConverter.StructToBytes(header));
					writer.Write(bytDays);
					writer.Write(new byte[2]);
					return stream.ToArray();
				}
			}
		}

		/// <summary>
		/// 解码
		/// </summary>
		/// <param name="data">有效数据</param>
		/// <param name="startIndex">起始下标指针</param>
		/// <returns></returns>
		private AuthorizationReply? DecodeAuthorizationPacketReply(byte[] data, int startIndex)
		{
			// The as cast yields null rather than throwing if the converter returns another type.
			AuthorizationReply? header = StructConverter.BytesToStruct(
				data, startIndex, typeof(AuthorizationReply)) as AuthorizationReply?;
			return header;
		}

		/// <summary>
		/// 受理远程调用数据处理
		/// </summary>
		/// <param name="context">接收数据上下文</param>
		public override void Process(ReceiverContext context)
		{
			// The reply payload begins directly after the system header, so that header's struct
			// size is the read offset.
			int sizeOfSystemHeader = StructConverter.SizeOf(context.SystemHeader);
			AuthorizationReply? authorizationReply = 
				DecodeAuthorizationPacketReply(context.Data, sizeOfSystemHeader);
			if (authorizationReply.HasValue)
			{
			}
		}

		/// <summary>
		/// 命令类型
		/// </summary>
		public override CommandType CommandType
		{
			get { return CommandType.HostAuthorization; }
		}
	}
}
