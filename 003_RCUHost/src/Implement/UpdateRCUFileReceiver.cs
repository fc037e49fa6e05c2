/*
 * Applies a license file to hosts. Update first checks the input. It requires a non-empty host
 * list, a Href naming an existing file under the application path, a file that MyDes decodes, and
 * a license whose SystemTypeID is 3. Any failed check throws ApplicationException before any host
 * changes. It then turns the license end date into a count of days from now and saves that count
 * as AuthorizedHours on each host. Process has an empty body.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using RCUHost.Protocols;
using Common;
using Domain;
using Dao;

namespace RCUHost.Implement
{
    public class UpdateRCUFileReceiver : GenericReceiverBase, IUpdateRCUFileReceiver
    {
        private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(UpdateRCUFileReceiver));

        public IHostRepository HostRepository
        {
            get;
            set;
        }

        #region IUpdateRCUFileReceiver 成员

        public void Update(HostUpdate hostUpdate, IList<Host> hosts)
        {
            // A null or empty host list is rejected before any file is read.
            if (hosts == null || hosts.Count == 0)
            {
                throw new ApplicationException("更新失败，没有找到需要更新有效期的主机。");
            }

            #region 使用U控制器文件
            if (string.IsNullOrEmpty(hostUpdate.Href))
            {
                throw new ApplicationException("更新失败，无效的RCU有效期文件。");
            }
            // Href is appended to the application path as it is, so it must be relative to that
            // path.
            string fileUrl = Tools.GetApplicationPath() + hostUpdate.Href;

            if (!File.Exists(fileUrl))
            {
                throw new ApplicationException("更新失败，【" + fileUrl + "】不是有效的RCU有效期文件。");
            }

            string licenseStr = "";
            // DecodeFromFile reports failure through its return value; licenseStr is only used
            // when it returns true.
            if (!MyDes.DecodeFromFile(fileUrl, out licenseStr))
            {
                throw new ApplicationException("更新失败，【" + fileUrl + "】无效的RCU有效期文件。");
            }

            License info = MyDes.ReadLicense(licenseStr);
            if (info.SystemTypeID != 3)//防止其他文件混入
            {
                throw new ApplicationException("更新失败，【" + fileUrl + "】RCU有效期文件系统类型有误。");
            }

            ushort authorizedHours;

            // The end date is given the current time of day, so the difference is close to whole
            // days. For example, an end date ten days ahead gives just under 10.0, which rounds to
            // 10. Convert.ToUInt16 rounds the double, and it throws OverflowException when the end
            // date is before today or more than 65535 days ahead. The value stored is a day count.
            authorizedHours = Convert.ToUInt16((DateTime.Parse(info.EndDate.ToString("yyyy-MM-dd " + DateTime.Now.ToLongTimeString())) - DateTime.Now).TotalDays);



            // Each host is saved on its own. An exception while updating one host is swallowed, so
            // the remaining hosts still get the value.
            foreach (var host in hosts)
            {
                try
                {
                    host.AuthorizedHours = authorizedHours;
                    HostRepository.Update(host);
                }
                catch (Exception)
                {
                }

            }

            #endregion

        }

        /// <summary>
        /// Frame layout: system header, then the two-day-count bytes from BitConverter in the
        /// machine's byte order, then two zero bytes. FrameLength is the whole size, which is the
        /// header size plus 4.
        /// </summary>
        private byte[] CreateDataPacket(ushort days)
        {
            var bytes = BitConverter.GetBytes(days);
            var header = this.CreateSystemHeader();

            int length = StructConverter.SizeOf(header) + bytes.Length + 2;
            header.FrameLength = (ushort)length;

            using (MemoryStream stream = new MemoryStream(length))
            {
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    writer.Write(StructConverter.StructToBytes(header));
                    writer.Write(bytes);
                    writer.Write(new byte[2]);
                    return stream.ToArray();
                }
            }
        }

        #endregion

        public override void Process(ReceiverContext context)
        {
        }

        /// <summary>
        /// Reports HostAuthorization as the command this receiver handles.
        /// </summary>
        public override CommandType CommandType
        {
            get
            {
                return CommandType.HostAuthorization;
            }
        }

        /// <summary>
        /// Reads an AuthorizationReply from data at startIndex; it returns null when the conversion
        /// yields another type.
        /// </summary>
        private AuthorizationReply? DecodeAuthorizationPacketReply(byte[] data, int startIndex)
        {
            return StructConverter.BytesToStruct(data, startIndex, typeof(AuthorizationReply)) as AuthorizationReply?;
        }
    }
}
