/*
 * Handles the RCU-info frame a host reports and saves it as that host's registration record; it
 * also builds the request frame that asks a host for this information. Process finds the host by
 * the header's host number and reads the fixed-width body field by field. It fills an existing or
 * new HostRCU matched by the reported host ID, starts a detached task that pushes the config
 * version through UploadCurrentVersionReceiver, then updates the host row and saves the record.
 * Frames from unknown host numbers are ignored, and any parse or save error is logged, not
 * rethrown.
 */
using System;
using System.Linq;
using System.Text;
using log4net;
using Domain;
using System.IO;
using Common;
using Dao;
using System.Threading.Tasks;
using RCUHost.Protocols;

namespace RCUHost.Implement
{
    public class HostRegisterReceiver : GenericReceiverBase, IHostRegisterReceiver
    {
        private static ILog logger = LogManager.GetLogger(typeof(HostRegisterReceiver));

        private IHostRepository hostRepository;
        public IHostRepository HostRepository { get => hostRepository; set => hostRepository = value; }


        private IHostRCURepository hostRCURepository;
        public IHostRCURepository HostRCURepository { get => hostRCURepository; set => hostRCURepository = value; }

        private IRoomStatusRepository roomStatusRepository;
        public IRoomStatusRepository RoomStatusRepository { get => roomStatusRepository; set => roomStatusRepository = value; }


        /// <summary>
        /// Sends the info request to one host, addressed by its host number and MAC.
        /// </summary>
        public void Send(Domain.Host host)
        {
            byte[] data = CreateHostSecretPacket(host);//需要发送的包

            Send(data, host.HostNumber, host.MAC);
        }

        public void Send(string hostnumber, string mac)
        {
            byte[] data = CreateHostSecretPacket();
            Send(data, hostnumber, mac);
        }


        /// <summary>
        /// The frame is the header, four zero flag bytes and two zero check bytes, so FrameLength
        /// comes to the header size + 6.
        /// </summary>
        public byte[] CreateHostSecretPacket()
        {
            SystemHeader header = CreateSystemHeader();//system头

            byte[] flag = new byte[] { 0x00, 0x00, 0x00, 0x00 };// "标志/在线设备数";

            int len = StructConverter.SizeOf(header)
                + +2//check + "结尾"
                + flag.Length
                ;

            // Set before the header is serialized by bw.Write below, since the struct is written
            // by value.
            header.FrameLength = (ushort)len;

            using (var ms = new MemoryStream(len))
            using (var bw = new BinaryWriter(ms))
            {
                bw.Write(StructConverter.StructToBytes(header));
                bw.Write(flag);

                bw.Write(new byte[2]);
                return ms.ToArray();
            }
        }

        public byte[] CreateHostSecretPacket(Host host)
        {
            SystemHeader header = CreateSystemHeader();//system头

            byte[] flag = new byte[] { 0x00, 0x00, 0x00, 0x00 };// "标志/在线设备数";

            int len = StructConverter.SizeOf(header)
                + +2//check + "结尾"
                + flag.Length
                ;

            header.FrameLength = (ushort)len;

            using (var ms = new MemoryStream(len))
            using (var bw = new BinaryWriter(ms))
            {
                bw.Write(StructConverter.StructToBytes(header));
                bw.Write(flag);

                bw.Write(new byte[2]);
                return ms.ToArray();
            }
        }

        public override void Process(ReceiverContext context)
        {
            // Endpoint plus raw frame text, used only in the error log in the catch block.
            string log = context.RemoteEndPoint.Address.ToString() + ":" + context.RemoteEndPoint.Port.ToString() + ":" + Tools.ByteToString(context.Data);

            string ReceiveStr = Tools.ByteToString(context.Data);

            var hostNumber = context.SystemHeader.Value.HostNumber.ToString();
            // If no host matches this host number, processing ends with nothing logged or saved.
            var host = HostRepository.GetByHostNumber(hostNumber, "");
            if (host != null)
            {
                try
                {
                    int sheaderlen = StructConverter.SizeOf(context.SystemHeader);//system头长度
                    // The body leaves out the header and the two trailing check bytes. For a
                    // 300-byte frame and a 20-byte header it would be 278 bytes.
                    int datalen = context.Data.Length - sheaderlen - 2;//过滤尾部校验

                    using (var ms = new MemoryStream(context.Data, sheaderlen, datalen))
                    {
                        using (var br = new BinaryReader(ms))
                        {

                            #region 版本 01
                            var iptype = br.ReadByte();
                            // Each fixed-width text field is decoded as GBK, stripped of padding
                            // NULs and U+F8F5, then trimmed. Every string field below follows the
                            // same pattern.
                            var typenumber = System.Text.Encoding.GetEncoding("GBK").GetString(br.ReadBytes(16)).Replace("\u0000", "").Replace("\uF8F5", "").Trim();
                            var lanip = string.Join(".", br.ReadBytes(4));
                            var serverip = string.Join(".", br.ReadBytes(4));
                            var subnetmask = string.Join(".", br.ReadBytes(4));
                            var gateway = string.Join(".", br.ReadBytes(4));
                            var lanport = BitConverter.ToInt32(br.ReadBytes(4), 0);
                            var dns = string.Join(".", br.ReadBytes(4));
                            var version = System.Text.Encoding.GetEncoding("GBK").GetString(br.ReadBytes(20)).Replace("\u0000", "").Replace("\uF8F5", "").Trim();
                            byte year = br.ReadByte();
                            byte hour = br.ReadByte();
                            byte min = br.ReadByte();
                            byte sec = br.ReadByte();
                            byte week = br.ReadByte();
                            byte day = br.ReadByte();
                            // The six bytes are formatted into a date-like string. If TryParse
                            // rejects it, rundt becomes DateTime.MinValue, and RunTime then falls
                            // back to DateTime.Now below.
                            string dt = string.Format("20{0}-{1}-{2} {3}:{4}:{5}", year, hour, min, sec, week, day);
                            DateTime rundt = DateTime.Now;
                            DateTime.TryParse(dt, out rundt);
                            var launcher = System.Text.Encoding.GetEncoding("GBK").GetString(br.ReadBytes(20)).Replace("\u0000", "").Replace("\uF8F5", "").Trim();
                            // Six MAC bytes as hyphenated hex, for example "00-1A-2B-3C-4D-5E".
                            var mac = BitConverter.ToString(br.ReadBytes(6));
                            var hotelcode = Common.Tools.Byte4ToLong(br.ReadBytes(4));//酒店编码
                            // Integers read with BitConverter follow the machine's byte order,
                            // which is little-endian on common hardware.
                            var hostID = BitConverter.ToInt32(br.ReadBytes(4), 0);//主机ID
                            var Roomtypeid = BitConverter.ToInt32(br.ReadBytes(4), 0);//客房类型ID                          

                            var configverson = string.Join(".", br.ReadBytes(4));//配置文件版本号

                            var roomstatusid = BitConverter.ToInt32(br.ReadBytes(4), 0);//客房状态
                            var season = br.ReadBytes(4);//室内风机定速功率季节bit0~1:seasonCool

                            // The first three season bytes are split into twelve two-bit values,
                            // lowest bits first, and each is written as a digit from 0 to 3. A
                            // byte of 0x1B gives "3210".
                            StringBuilder sb = new StringBuilder();
                            sb.Append(season[0] & 3);
                            sb.Append((season[0] >> 2) & 3);
                            sb.Append((season[0] >> 4) & 3);
                            sb.Append((season[0] >> 6) & 3);
                            sb.Append(season[1] & 3);
                            sb.Append((season[1] >> 2) & 3);
                            sb.Append((season[1] >> 4) & 3);
                            sb.Append((season[1] >> 6) & 3);
                            sb.Append(season[2] & 3);
                            sb.Append((season[2] >> 2) & 3);
                            sb.Append((season[2] >> 4) & 3);
                            sb.Append((season[2] >> 6) & 3);
                            var lockstatus = BitConverter.ToInt32(br.ReadBytes(4), 0);//锁状态 该房门是否启用密码开锁 0x00：解锁 0x01：主锁
                            var setexpiretime = BitConverter.ToUInt32(br.ReadBytes(4), 0);//设置有效时间
                            var expiretime = BitConverter.ToUInt32(br.ReadBytes(4), 0);//到期时间
                            var RoomNumber = System.Text.Encoding.GetEncoding("GBK").GetString(br.ReadBytes(16)).Replace("\u0000", "").Replace("\uF8F5", "").Trim();
                            var RoomType = System.Text.Encoding.GetEncoding("GBK").GetString(br.ReadBytes(16)).Replace("\u0000", "").Replace("\uF8F5", "").Trim();
                            string RoomRemark = System.Text.Encoding.GetEncoding("GBK").GetString(br.ReadBytes(96)).Replace("\u0000", "").Replace("\uF8F5", "").Trim();//备注
                            var Core = System.Text.Encoding.GetEncoding("GBK").GetString(br.ReadBytes(64)).Replace("\u0000", "").Replace("\uF8F5", "").Trim();//内核版本 
                            var Model = System.Text.Encoding.GetEncoding("GBK").GetString(br.ReadBytes(64)).Replace("\u0000", "").Replace("\uF8F5", "").Trim();//型号
                            var HotelName = System.Text.Encoding.GetEncoding("GBK").GetString(br.ReadBytes(32)).Replace("\u0000", "").Replace("\uF8F5", "").Trim();//酒店名称
                            var RoomTypeRemark = System.Text.Encoding.GetEncoding("GBK").GetString(br.ReadBytes(32)).Replace("\u0000", "").Replace("\uF8F5", "").Trim();//类型名称       
                            #endregion

                            #region 初始化主机注册信息
                            // A record with this host ID is updated in place; otherwise a new one
                            // is filled here and inserted later by SaveOrUpdate.
                            var rcu = HostRCURepository.GetByHostID(hostID);//尝试获取指定主机的注册记录
                            if (rcu == null)
                            {
                                rcu = new HostRCU();//创建一个将要注册的主机对象
                            }

                            rcu.HotelID = host.SysHotel.ID;
                            rcu.IPType = iptype;
                            rcu.TypeNumber = typenumber;
                            rcu.LanIP = lanip;
                            rcu.ServerIP = serverip;
                            rcu.SubnetMask = subnetmask;
                            rcu.Gateway = gateway;
                            rcu.LanPort = lanport;
                            rcu.DNS = dns;
                            rcu.Version = version;//version
                            // Rejects the MinValue left by a failed parse.
                            rcu.RunTime = rundt.Year < 1800 ? DateTime.Now : rundt;
                            rcu.LauncherVersion = launcher;
                            rcu.MAC = mac;
                            rcu.HotelCode = hotelcode.ToString();
                            rcu.HostID = hostID;
                            rcu.RoomTypeID = Roomtypeid;
                            rcu.ConfigVersion = HostSearchReceiver.NormalizeVersion(configverson, 3);

                        #region 设置客户端信息
                        //设置客户端信息
                        Tuple<Host, string> ccc = new Tuple<Host, string>(host, rcu.ConfigVersion);

                            // Runs detached. Host and version are passed as state, and exceptions
                            // raised inside are logged, not caught by the catch below.
                            Task.Factory.StartNew(State =>
                            {
                                // The task takes its inputs from the state tuple built above, not
                                // from captured locals, and normalizes the version again before
                                // building BarData.
                                Tuple<Host, string> kvp = (Tuple<Host, string>)State;
                                BarData brdata = new BarData();
                                brdata.HostID = kvp.Item1.ID;

                                var tmpVersion = HostSearchReceiver.NormalizeVersion(kvp.Item2, 3);
                                brdata.ConfiguraVersion = tmpVersion;

                                UploadCurrentVersionReceiver.UP_Grade_Json(kvp.Item1, brdata);
                            }, ccc).ContinueWith(t => logger.Error("设置客户端版本失败：" + t.Exception.ToString()), TaskContinuationOptions.OnlyOnFaulted);

                        #endregion
                        rcu.RoomStatusID = roomstatusid;
                            // If the repository does not know this status ID, RoomStatus keeps the
                            // name the record already had, or stays unset on a new record.
                            var rs = RoomStatusRepository.Get(roomstatusid);
                            if (rs != null)
                            {
                                rcu.RoomStatus = rs.Name;
                            }

                            rcu.Season = sb.ToString();//室内风机定速功率季节bit0~1:seasonCool 
                            rcu.LockStatus = lockstatus;//锁状态 该房门是否启用密码开锁 0x00：解锁 0x01：主锁
                            // Expiry values 0 and 65535 both map to 2100-12-31. Value 0 still
                            // records the set time, but 65535 leaves SetExpireTime as it already
                            // was on the record. Any other value is converted by
                            // TimeHelper.ToDateTime.
                            switch (expiretime)
                            {
                                case 0:
                                    rcu.ExpireTime = Convert.ToDateTime("2100-12-31");
                                    rcu.SetExpireTime = Common.TimeHelper.ToDateTime(setexpiretime);
                                    break;
                                case 65535://一直有效
                                    rcu.ExpireTime = Convert.ToDateTime("2100-12-31");
                                    break;
                                default:
                                    rcu.ExpireTime = TimeHelper.ToDateTime(expiretime);
                                    rcu.SetExpireTime = Common.TimeHelper.ToDateTime(setexpiretime);
                                    break;
                            }
                            rcu.RoomNumber = RoomNumber;//房间的编号，字符串
                            rcu.RoomType = RoomType;//房间的类型，字符串
                            rcu.RoomRemark = RoomRemark;//备注
                            rcu.Core = Core;// 该版本的内核版本 
                            rcu.Model = Model;// 该控制盒的型号
                            rcu.HotelName = HotelName;//  该房间所属酒店的名称
                            rcu.RoomTypeRemark = RoomTypeRemark;// 该房间的类型名称（此名称依据服务器的用户的需求）  
                            rcu.UpdateTime = DateTime.Now;

                            // The host row is updated before the registration record is saved, and
                            // both use the ExpireTime and SetExpireTime set above.
                            HostRepository.SetModelAndLauncher(host, lanip, lanport, Model, launcher, rcu.ExpireTime, rcu.SetExpireTime);
                            HostRCURepository.SaveOrUpdate(rcu);
                            #endregion
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Also reached on short frames: ReadBytes returns fewer bytes at the end of
                    // the stream, and BitConverter then throws.
                    logger.Error(string.Format("解释酒店({0})客房({1})主机信息失败，原因：{2}，数据：{3}", host.SysHotel.Name + host.SysHotel.Code, host.RoomNumber, ex.ToString(), log));
                }
            }
        }

        public override CommandType CommandType
        {
            get { return CommandType.RCUInfo; }
        }
    }
}
