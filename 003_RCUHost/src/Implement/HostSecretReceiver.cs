/*
 * Fetches and stores a room host's secret. Send builds a frame of the system header plus two zero
 * bytes and sends it to the host's number and MAC. Process parses the host's reply, puts the
 * 32-byte secret into the host record and saves it through HostRepository. The host record is
 * looked up in the memory cache first and loaded from the repository only on a miss.
 */
using Common;
using Dao;
using Domain;
using log4net;
using RCUHost.Protocols;
using RCUHost.TimingHelper;
using System;
using System.Linq;
using System.Text;
using CommonEntity;

namespace RCUHost.Implement
{
	/// <summary>
	/// 获取主机密钥
	/// </summary>
	public class HostSecretReceiver :GenericReceiverBase, IHostSecretReceiver
	{
		private static log4net.ILog logger = LogManager.GetLogger(typeof(HostSecretReceiver));
		private IHostRepository m_hostRepository;

		public IHostRepository HostRepository
		{
			get { return m_hostRepository; }
			set { m_hostRepository = value; }
		}


		public void Send(Host host)
		{
			var packet = CreateHostSecretPacket(host);

			Send(packet,host.HostNumber,host.MAC);
		}


		public byte[] CreateHostSecretPacket(Host host)
		{
			var systemHeader = CreateSystemHeader();


			// The frame is the header plus two trailing zero bytes, so a 20-byte header gives a
			// FrameLength of 22.
			var totalSize = StructConverter.SizeOf(systemHeader) + 2;

			systemHeader.FrameLength = (ushort)totalSize;

			using (var memoryStream = new System.IO.MemoryStream(totalSize))
			{
				using (var writer = new System.IO.BinaryWriter(memoryStream))
				{
					writer.Write(StructConverter.StructToBytes(systemHeader));

					writer.Write(new byte[2]);

					return memoryStream.ToArray();
				}

			}
		}




		public override void Process(ReceiverContext context)
		{
			string hostNumber = context.SystemHeader.Value.HostNumber.ToString();

			Host hostEntity = null;

			var cacheKey = CacheKey.HostInfo_Key_HostNumber + "_" + hostNumber;
			//优先从内存中取值
			var obj = MemoryCacheHelper.Get(cacheKey);
			if (obj != null)
			{
				hostEntity = obj as Host;
			}
			else
			{
				// On a miss the repository result is cached under the same key, so later replies
				// from this host number can skip the repository.
				hostEntity = HostRepository.GetByHostNumber(context.SystemHeader.Value.HostNumber.ToString(), "");
				MemoryCacheHelper.SlideSet(cacheKey, hostEntity);
			}

			if (hostEntity != null)
			{
				try
				{
					int dataLength = StructConverter.SizeOf(context.SystemHeader);

					// The payload excludes the header and the frame's last two bytes. A frame too
					// short for that makes this negative, the MemoryStream constructor throws, and
					// the catch below logs it.
					int remainingDataLength = context.Data.Length - dataLength - 2;

					using (var memoryStream = new System.IO.MemoryStream(context.Data, dataLength, remainingDataLength))
					{
						using (var binaryReader = new System.IO.BinaryReader(memoryStream))
						{
							// These ten bytes (4 then 6) are read to move past them, so the secret
							// starts ten bytes into the payload.
							var bbbbb = binaryReader.ReadBytes(4);
							var mmmm = binaryReader.ReadBytes(6);
							

							// ReadBytes returns fewer bytes at the end of the stream instead of
							// throwing, so a short payload gives a shorter secret rather than an
							// error.
							string hostSecret = System.Text.Encoding.UTF8.GetString(binaryReader.ReadBytes(32));

							hostEntity.HostSecret = hostSecret;
							HostRepository.Update(hostEntity);
						}
					}


				}
				catch (Exception ex)
				{
					// Logs the sender's address, port and the whole frame as text before the error
					// itself, so the bytes that failed can be inspected.
					logger.Error(context.RemoteEndPoint.Address.ToString() + ":"+ context.RemoteEndPoint.Port.ToString() +":"+ Tools.ByteToString(context.Data));
					logger.Error("解析【" + hostEntity.HostNumber + "】客房主机密钥出错。", ex);
				}

			}
		}


		/// <summary>
		/// 获取消息类型
		/// </summary>
		public override CommandType CommandType
		{
			get
			{
				return CommandType.GetHostSecret;
			}
		}

	}
}
