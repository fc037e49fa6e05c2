/*
 * Main runs a fixed sequence of experiments and pauses for console input between some of them.
 * First it posts one request per key of a JSON file, then drives a Redis stream consumer group
 * from creation through acknowledgement. It then unpacks bit fields from a 16-bit value both by
 * shifting and through a BitArray, renames a file, reads a Redis stream and publishes a JSON
 * message. The other static methods are standalone trials of HTTP calls, UDP sends, concurrent
 * queues, bit packing and time-window checks, and Main calls only some of them. StreamReaderPool
 * hands out one shared BinaryReader per byte array.
 */
using CommonEntity;
using CSRedis;
using DataInterchange;
using Domain;
using Domain.CustomModel;
using Common;
using Quartz;
using Quartz.Impl.Triggers;
using RestSharp;
using SimpleUdp;
using Domain.IoTAliGenieEntity;
using RCUHost.Protocols;
using SocketCode;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Security.Policy;
using Common.helper;
using Domain.FastDev;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using Domain.CustomModel.IoTOpenApi;

namespace ConsoleApplication1
{
    class Program
    {
        /// <summary>
        /// Base address that Login and JobRequest join with their relative paths. The nested
        /// QianLiMa_PMS class declares its own field with the same name, and inside that class the
        /// name refers to its own field.
        /// </summary>
        public static string FCSLoginUrl = "https://api.fcs1cloud.com";
        public static long LLL333 = 0;
        private static Action firstAction;
        private static Action secondAction;
        private static ConcurrentBag<ConcurrentQueue<string>> queueBag = new ConcurrentBag<ConcurrentQueue<string>>();
        /// <summary>
        /// Copies the last four entries of the array into the low nibble, lowest index first: the
        /// entry at Count-4 becomes bit 0 and the last entry becomes bit 3. For example, with 8
        /// entries where indexes 4 and 7 are true, the result is 1 + 8 = 9. It throws
        /// ArgumentException on null or on fewer than four entries, and it ignores all entries
        /// before the last four.
        /// </summary>
        public static byte ConvertLastFourBitsToByte(BitArray bitArray)
        {
            if (bitArray == null || bitArray.Count < 4)
                throw new ArgumentException("BitArray is too short or null.");

            byte result = 0;
            int j = 0;

            for (int i = bitArray.Count - 4; i < bitArray.Count; i++, j++)
            {
                if (bitArray[i])
                {
                    result |= (byte)(1 << j);
                }
            }

            return result;
        }
        /// <summary>
        /// Packs four flags into the low nibble, so (true, true, false, true) gives 8 + 4 + 0 + 1 =
        /// 13. The upper four bits of the result are always zero.
        /// </summary>
        public static byte CombineBitsToByte(bool bit0, bool bit1, bool bit2, bool bit3)
        {
            // bit0 对应最高位 (0x08), bit3 对应最低位 (0x01)
            byte result = (byte)((bit0 ? 1 : 0) << 3); // SC0
            result |= (byte)((bit1 ? 1 : 0) << 2);     // 固定为1
            result |= (byte)((bit2 ? 1 : 0) << 1);     // SC1
            result |= (byte)(bit3 ? 1 : 0);            // 固定为1

            return result;
        }

        public static void Login()
        {
            byte R = 5;
            
            // The "000" format pads to three digits, so the byte 5 becomes "005".
            var O3 = R.ToString("000");
            MemoryCacheHelper.Set("a", "0x19", DateTimeOffset.Now.AddSeconds(5));
            // The sleep is longer than the five-second expiry given to Set, so the Get below runs
            // after that entry's expiry time has passed.
            System.Threading.Thread.Sleep(6000);
            var o4 = Common.MemoryCacheHelper.Get("a");
            var js = Newtonsoft.Json.JsonConvert.SerializeObject("");
            var client = new RestClient(FCSLoginUrl);
            var request = new RestRequest("/api/security/authenticate", Method.POST);
            Dictionary<string, string> formData = new Dictionary<string, string>();

            User user = new User();
            user.username = "demo.user";
            user.password = "<password>";
            user.oauth_id = 1;
            request.AddJsonBody(user);

            var response = client.Execute(request);
            var statusCodee = response.StatusCode;
            var ll = response.Content;

            // JObject.Parse throws if the response body is not a JSON object, for example when the
            // request failed and the content is empty.
            JObject jo_json_content = JObject.Parse(ll);
            // SelectToken returns null when the path is absent, and the string cast then yields
            // null instead of throwing.
            string addressCity = (string)jo_json_content.SelectToken("Person.Address.City");

            FCS_ReturnInfo fCS_ReturnInfo = JsonConvert.DeserializeObject<FCS_ReturnInfo>(ll);
        }



        public static void JobRequest()
        {
            var client = new RestClient(FCSLoginUrl);
            var request = new RestRequest("/api-secure/job/request", Method.POST);

            FCS_JobRequest model_FCS_JobRequest = new FCS_JobRequest();
            model_FCS_JobRequest.location_uuid = new List<string>() { { "bd5bd36e-67a9-4a76-93ea-3e1acc8f5f1f" } };
            model_FCS_JobRequest.service_items = new List<FCS_service_items>() { { new FCS_service_items() { item_uuid = "f905590d-cae7-4d07-8d0d-f88b5b44b786", quantity = 1 } } };
            model_FCS_JobRequest.remark = "test_remark";
            model_FCS_JobRequest.assigned_to = "auto";
            model_FCS_JobRequest.user_type = 1;
            // The serialized model is sent as a plain "payload" parameter. On a POST, RestSharp
            // places such parameters in the form-encoded body, not as a JSON body.
            var aa_js = JsonConvert.SerializeObject(model_FCS_JobRequest);


            ////获取最新的token
            string FCS_Security_AuthenticateKEY = "FCS_Security_Authenticate";
            string tokeStr = Common.CSRedisCacheHelper.Get_Partition<string>(FCS_Security_AuthenticateKEY, 2);
            if (string.IsNullOrEmpty(tokeStr))
            {
            }
            else
            {


            }

            request.AddHeader("token", "<token>");
            request.AddHeader("property", "<property-id>");
            request.AddParameter("payload", aa_js);
            var response = client.Execute(request);
            var statusCodee = response.StatusCode;
            var ll = response.Content;

            JObject jo_json_content = JObject.Parse(ll);
            // SelectToken yields null when the reply has no "error" property, so the branch runs
            // only for replies that carry one.
            JToken error = jo_json_content.SelectToken("error");
            if (error != null)
            {

            }
        }

        public static void VVV_VVV()
        {
            string responseText = string.Empty;
            // TLS 1.2 (3072) | TLS 1.1 (768); these members are not named in the .NET Framework 4.0 enum
            ServicePointManager.SecurityProtocol = (SecurityProtocolType)3072 | (SecurityProtocolType)768;

            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create($"https://skyworth-business.com//skill-api/web/sync/remoteControl");
            webRequest.Method = "POST";
            webRequest.ContentType = "application/json";

            iotVoiceData reqData = new iotVoiceData();
            reqData.room = "0EC0";
            reqData.@event = 4;
            var js = Newtonsoft.Json.JsonConvert.SerializeObject(reqData);
            Byte[] data = System.Text.Encoding.UTF8.GetBytes(js);
            // ContentLength must be the UTF-8 byte count, not the string length, because non-ASCII
            // characters take several bytes.
            webRequest.ContentLength = data.Length;
            using (Stream resStream = webRequest.GetRequestStream())
            {
                resStream.Write(data, 0, data.Length);
            }

            // HttpWebRequest.GetResponse throws a WebException for non-success status codes, so
            // the read below runs only for successful replies.
            HttpWebResponse response = (HttpWebResponse)webRequest.GetResponse();
            using (Stream s = response.GetResponseStream())
            using (StreamReader sr = new StreamReader(s, Encoding.UTF8))
            {
                responseText = sr.ReadToEnd();
            }
        }

        public virtual void Run()
        {
            long l = 9223372036854775807;
            // long.MaxValue plus 5 wraps in the default unchecked context, so this prints
            // -9223372036854775804.
            Console.WriteLine(l += 5L);
            ISchedulerFactory schedf = new Quartz.Impl.StdSchedulerFactory();

            // Quartz returns the scheduler as a Task, and .Result blocks the calling thread until
            // it is ready.
            IScheduler sched = schedf.GetScheduler().Result;
        }

        public static void FanHui()
        {
            try
            {
                Console.WriteLine("111111111111111");
            }
            catch (Exception)
            {
                // A bare throw rethrows the same exception with its stack trace kept, so callers
                // see the exception exactly as if there were no try block.
                throw;
            }
            finally
            {

            }
        }

        public static void T_T()
        {
            // The counter is reset to 0 by the call whose increment reaches DefineLostPackage, so it
            // cycles from 1 up to that value.
            if (Interlocked.Increment(ref CommonEntity.DataTongJi.RecordLostPackage) == CommonEntity.DataTongJi.DefineLostPackage)
            {
                Interlocked.Exchange(ref CommonEntity.DataTongJi.RecordLostPackage, 0);

            }
        }

        public static void TcpClientInvoke()
        {
            var serverIP = "127.0.0.1";
            var serverPort = 11000;
            var hostStr = "Hello, UDP Server!";
            try
            {
                using (UdpClient udpClient = new UdpClient())
                {
                    Console.WriteLine("1111111111111");
                    byte[] sendBytes = Encoding.ASCII.GetBytes(hostStr);
                    // This sends a single UDP datagram with no connection or reply. Any socket
                    // exception is swallowed by the empty catch below.
                    udpClient.Send(sendBytes, sendBytes.Length, serverIP, serverPort);
                }
            }
            catch (Exception)
            {

            }
        }
        

        public static void DuoGeTask()
        {
            #region 12132123213
            
            var test11 = "UDPPackage_TotalRecvPackage";

            UDPPackageCount md;
            // TryGetValue leaves md null when the key is absent. Only then is a counter starting
            // at 1 added, and an entry that already exists is left unchanged.
            CommonEntity.DataTongJi.TotalCount.TryGetValue(test11, out md);
            if (md != null)
            {

            }
            else
            {
                UDPPackageCount tt = new Common.UDPPackageCount();
                tt.Count = 1;
                // TryAdd returns false if another thread added the key first, and in that case the
                // other thread's counter is kept.
                CommonEntity.DataTongJi.TotalCount.TryAdd(test11, tt);
            }

            #endregion
        }

        public static void SC()
        {
            #region MQΣAA

            var lists = Common.CSRedisCacheHelper.redis;

            lists.XAdd("MyStr", "*", ("d", "da"));
            lists.XAdd("MyStr", "*", ("d", "da"));
            lists.XAdd("MyStr", "*", ("d", "da"));
            // The "$" id reads only entries added after this call starts. The three entries added
            // above are therefore not returned, and the call blocks for up to 10000 ms waiting for
            // new ones, returning at most 3.
            var To = lists.XRead(3, 10000, ("MyStr", "$"));
            Common.CSRedisCacheHelper.StreamConsume(1, "", "");
            #endregion
        }

        private static void FileRe()
        {
            // 将文件1.txt重命名为2.txt


            var fileName_A = "1.txt";
            var fileName_B = "2.txt";

            // File.Move throws when the destination already exists, so any old 2.txt is deleted
            // first. Both names are relative to the current working directory, and Move throws
            // FileNotFoundException if 1.txt is missing.
            if (File.Exists(fileName_B))
            {
                File.Delete(fileName_B);
            }

            // 将文件1.txt重命名为2.txt
            File.Move(fileName_A, fileName_B);
        }

        /// <summary>
        /// Both tasks in YiQianQueue reach the same queue through the key "1". TryAdd keeps the
        /// existing queue if the key is already present, so entries left over from earlier calls
        /// stay.
        /// </summary>
        private static ConcurrentDictionary<string, System.Collections.Concurrent.ConcurrentQueue<string>> queueMap = new ConcurrentDictionary<string, System.Collections.Concurrent.ConcurrentQueue<string>>();
        private static void YiQianQueue()
        {
            queueMap.TryAdd("1", new ConcurrentQueue<string>());
            // The two tasks start with no ordering between them. The dequeuing task may run before
            // any item is enqueued, in which case TryDequeue returns false and leaves tt null.
            Task.Factory.StartNew(() =>
            {
                ConcurrentQueue<string> dsa = null;
                var a = queueMap.TryGetValue("1", out dsa);
                if (a)
                {
                    for (int i = 0; i < 100; i++)
                    {
                        dsa.Enqueue(i.ToString());
                    }
                }
            });

            Task.Factory.StartNew(() =>
            {
                ConcurrentQueue<string> dsa = null;
                var a = queueMap.TryGetValue("1", out dsa);
                if (a)
                {
                    string tt = null;
                    dsa.TryDequeue(out tt);
                }
            });
        }

        public static void UDPTTS()
        {
            UdpEndpoint udpEndpoint = new UdpEndpoint("127.0.0.1", 3350);

        }

		public class QianLiMa_PMS
		{
			public static string FCSLoginUrl = "http://rd-server.example:19056";
			public static void QiYong(string hotel_code, string add_or_remove)
			{

				var client = new RestClient(FCSLoginUrl);
				//开通房晨
				var request = new RestRequest("/api/Values/PostData", Method.POST);
				// Both values go in the query string, and the POST is sent with no body.
				request.AddQueryParameter("hotelcode", hotel_code);
				request.AddQueryParameter("add_or_remove", add_or_remove);

				var result = client.Execute(request);
				string LL = result.Content;

			}

		}

		public static void SetBlockData()
        {
            // The file must hold a JSON object. Only its top-level keys are used, each one as a
            // hotel code. If the file holds the literal null, deserialization returns null and the
            // foreach throws NullReferenceException.
            string jsonStr = File.ReadAllText("2.txt", Encoding.UTF8);

            Dictionary<string, object> dataList = JsonConvert.DeserializeObject<Dictionary<string, object>>(jsonStr);



            foreach (KeyValuePair<string, object> kp in dataList)
            {

                var client = new RestClient("https://www.rcu-platform.example");
                var request = new RestRequest($"/api/BlockLWSet", Method.POST);

                Block_NameList block_NameList = new Block_NameList();
                block_NameList.HostNumberList = new List<string>();
                block_NameList.HotelCode = kp.Key;

                // One POST is sent per key, each carrying an empty HostNumberList.
                request.AddJsonBody(block_NameList);
                var response = client.Execute(request);
                var statusCodee = response.StatusCode;
                var ll = response.Content;
            }

        }

        static void Main(string[] args)
        {
            // SetBlockData reads 2.txt before FileRe later replaces 2.txt with 1.txt, so it sees
            // the file as it was before this run.
            SetBlockData();
            Console.ReadLine();

            var lists = Common.CSRedisCacheHelper.redis;

            var cc = "key_Issues457";
            var gg = "group_Issues457";
            var cs = "consumer_Issues457";
            int kk = 9999;

            // Deleting the key first means each run starts with a fresh stream and no consumer
            // group. Otherwise creating a group that already exists would fail with a BUSYGROUP
            // error.
            lists.Del(cc);

            // The "0" start id makes the group see every entry from the start of the stream. The
            // true argument lets the call create the stream that Del just removed.
            lists.XGroupCreate(cc, gg, "0", true);

            lists.XAdd(cc, kk, "*", ("data", "my data1"));

            //######--------------------查看消费组--------------------##############

            var items_apending = lists.XPending(cc, gg);

            //#--------------------消费,如果未从消息队列中取出过值（去重？）

            var da = lists.XReadGroup(gg, cs, 1, 1, (cc, ">"));

            // The only entry was already delivered by the previous read, so this read finds
            // nothing undelivered within its 1 ms block time.
            var dam = lists.XReadGroup(gg, cs, 1, 1, (cc, ">"));


            var mm = da[0].Item1; // 获取队列名称
            //#--------------------消费之后，确认消费之后，为了防止收取消息未确认，可以标记这条消息为已收取已处理
            lists.XAck(cc, gg, da[0].Item2[0].id);



            UDPTTS();
            

            


            Console.ReadLine();

            // 14876 is 0x3A1C and yields SEID 0, PacketType 1, S 3, PG 0, APPID 16 and
            // SequenceDataCount 28. The field comments number bits from the most significant end,
            // while the shifts count from the least significant end.
            ushort value = 14876;

            // 根据位结构体规则解包
            int SEID = value >> 15;                // 0位（1位）
            int PacketType = (value >> 13) & 0x3;  // 1-2位（2位）
            int S = (value >> 11) & 0x3;           // 3-4位（2位）
            int PG = (value >> 10) & 0x1;          // 5位（1位）
            int APPID = (value >> 5) & 0x1F;       // 6-10位（5位）
            int SequenceDataCount = (value) & 0x1F;      // 11-15位（5位）

            byte[] bytes = new byte[] { 28, 58 };
            // The BitArray fills from bytes[0] first, least significant bit first. Indexes 0 to 7
            // therefore hold 28 (true at 2, 3 and 4), and indexes 8 to 15 hold 58 (true at 9, 11,
            // 12 and 13). Together they are bits 0 to 15 of 14876.
            BitArray bits = new BitArray(bytes);
            BitArray firstByteBits = new BitArray(8);
            firstByteBits.SetAll(false);
            for (int i = 0; i < firstByteBits.Length; i++)
            {
                firstByteBits.Set(i, bits[i]);
            }
            int[] intValue = new int[1];
            // CopyTo rebuilds the integer from those eight bits, so 28 is printed.
            firstByteBits.CopyTo(intValue, 0);
            Console.WriteLine(intValue[0]);
            foreach (object bit in firstByteBits)
            {
                Console.WriteLine(bit.ToString());
            }
            Console.WriteLine("*****************");

            bool bit13 = bits[13];
            bool bit12 = bits[12];
            bool bit11 = bits[11];
            bool bit10 = bits[10];

            // highState is bit12 plus twice bit13, which equals (value >> 12) & 3. Here both bits
            // are true, so it is 3.
            int highState = 0;
            if (bit12 && !bit13)
            {
                highState = 1;
            }
            else if (!bit12 && bit13)
            {
                highState = 2;
            }
            else if (bit12 && bit13)
            {
                highState = 3;
            }

            // lowState is bit10 plus twice bit11, which equals (value >> 10) & 3. Here bit11 is
            // true and bit10 is false, so it is 2.
            int lowState = 0;
            if (bit10 && !bit11)
            {
                lowState = 1;
            }
            else if (!bit10 && bit11)
            {
                lowState = 2;
            }
            else if (bit10 && bit11)
            {
                lowState = 3;
            }
            else if (!bit10 && !bit11)
            {
                lowState = 0;
            }

            foreach (bool bit in bits)
            {
                Console.WriteLine(bit.ToString());
            }

            FileRe();
            Console.ReadKey();
            SC();

            #region 1

            DeviceType enumType = DeviceType.Relay;

            // Enum.ToObject on a value that is already a DeviceType returns the same member,
            // Relay.
            var aaa = (DeviceType)Enum.ToObject(typeof(DeviceType), enumType);

            byte abb = Common.CSRedisCacheHelper.Get_Partition<byte>("NNNNNNNNNNN", 5);
            // Negating MaxValue gives MinValue + 1, and adding 5 prints -9223372036854775802 with
            // no overflow.
            long l = -long.MaxValue;
            Console.WriteLine(l += 5L);

            StepInfo stepInfo = new StepInfo();
            stepInfo.Step = 2;
            stepInfo.StepDescription = "你好这是一个测试数据";
            var aaaNow = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff");
            stepInfo.TriggerTime = aaaNow;

            var js = Newtonsoft.Json.JsonConvert.SerializeObject(stepInfo);
            // The step is published as JSON to the "redis-roomstatus-monitor" channel.
            Common.CSRedisCacheHelper.Publish("redis-roomstatus-monitor", js);
            #endregion
        }

        public static bool SmartRobotTest()
        {
            string stratTime = "11:00";
            string endTime = "09:00";

            string[] parts = stratTime.Split(':');
            string[] parts1 = endTime.Split(':');
            int hour = int.Parse(parts[0]);
            int minute = int.Parse(parts[1]);

            int hour_End = int.Parse(parts1[0]);
            int minute_End = int.Parse(parts1[1]);

            int year = DateTime.Now.Year;
            int month = DateTime.Now.Month;
            int day = DateTime.Now.Day;
            int nowhour = DateTime.Now.Hour;
            int nowminute = DateTime.Now.Minute;
            int nowsecond = DateTime.Now.Second;

            // Both bounds are built on today's date and take the current second as their seconds.
            // Each boundary therefore moves by up to 59 seconds depending on when the method runs.
            DateTime now = new DateTime(year, month, day, hour, minute, nowsecond);

            DateTime todayEnd = new DateTime(year, month, day, hour_End, minute_End, nowsecond);

            bool boolFinal = false;
            // With start 11:00 and end 09:00, the end is earlier than the start, so the
            // cross-midnight branch runs. For example, 10:00 gives false, 23:00 gives true and
            // 08:00 gives true.
            if (todayEnd >= now)//查询结束时间大于查询开始，当天
            {
                DateTime current = DateTime.Now;
                //#当前时间>=开始时间&&开始时间<0:00&&<结束时间<=23:00
                if (current >= now && current <= todayEnd)
                {
                    boolFinal = true;
                }
            }
            else//查询结束时间小于查询开始时间，跨天的
            {
                // This branch is the window that crosses midnight: current is in it from today's
                // start time to the end of the day, or from midnight up to today's end time.
                DateTime current = DateTime.Now;
                //#现在时间>= 开始时间&& 开始时间/结束时间<= 明天23:59:59
                if ((current < new DateTime(year, month, day, 23, 59, 59) && current >= now) || current <= todayEnd)
                {
                    return true;
                }
            }



            //实际操作中需将时间类型转化为DateTime类型，并且设定好当前日期再比较会更好.这里为了讲解简便，仅仅使用了时间（时，分）的比较。
            return boolFinal;
        }

        /// <summary>
        /// Reads two hex characters per byte, so "0A1F" gives { 10, 31 }. An odd trailing character
        /// is dropped, an empty string gives an empty array, and any non-hex pair makes
        /// Convert.ToByte throw FormatException.
        /// </summary>
        public static byte[] TG(string hexString)
        {
            char[] hexChars = hexString.ToCharArray();
            byte[] data = new byte[hexChars.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                string byteString = hexChars[i * 2] + "" + hexChars[i * 2 + 1];
                data[i] = Convert.ToByte(byteString, 16);
            }
            return data;
        }

        static SystemHeader? DecodeSystemHeader(byte[] data)
        {
            // The as operator yields null when the converter returns null or an object that is not
            // a boxed SystemHeader.
            return StructConverter.BytesToStruct(data, typeof(SystemHeader)) as SystemHeader?;
        }

        /// <summary>
        /// The @ prefix lets the keyword event be used as a property name. Json.NET serializes it
        /// under the name "event".
        /// </summary>
        public class iotVoiceData
        {
            public string room { get; set; }
            public int @event { get; set; }
        }

        public class EMP
        {
            public virtual void AAA()
            {
                Console.WriteLine("nnnnnnnnnnnn");

            }
        }

        public class BOSS : EMP
        {

            /// <summary>
            /// Calls made through an EMP reference that holds a BOSS run this override.
            /// </summary>
            public override void AAA()
            {
                Console.WriteLine("aaaaaaaaa");
            }
        }

        /// <summary>
        /// The Description attributes hold display text, and the explicit values leave 2
        /// unassigned.
        /// </summary>
        public enum DeviceType
        {
            [Description("主机继电器")]
            Relay = 1,
            [Description("弱电输出")]
            LVout = 3,
            [Description("服务信息")]
            ServiceInfo = 4,
        }
    }

    public static class StreamReaderPool
    {
        /// <summary>
        /// The table matches arrays by reference, not by content, so two arrays with equal bytes
        /// get separate readers. An entry goes away once its array is collected.
        /// </summary>
        private static readonly ConditionalWeakTable<byte[], Lazy<BinaryReader>> _readers =
            new ConditionalWeakTable<byte[], Lazy<BinaryReader>>();

        /// <summary>
        /// Readers are cached by array, for as long as the array lives. Every later call with the
        /// same array gets the same shared reader. Callers must not dispose it.
        /// </summary>
        public static BinaryReader GetReader(byte[] data)
        {
            // The Lazy wrapper makes sure only one reader is ever built per array, even if
            // GetValue runs the factory twice under contention.
            var lazyReader = _readers.GetValue(data, array =>
                new Lazy<BinaryReader>(() =>
                {
                    // The MemoryStream wraps the array without copying it, so later changes to the
                    // array show up in what the reader returns.
                    var stream = new MemoryStream(array, 0, array.Length);
                    return new BinaryReader(stream);
                }, LazyThreadSafetyMode.ExecutionAndPublication));
            var reader = lazyReader.Value;
            // Every call rewinds the shared reader to position 0. A holder of a reader from an
            // earlier call for the same array sees its position move.
            reader.BaseStream.Position = 0;
            return reader;
        }
    }

    public enum FF
    {
        A = 3,
        B = 5,
    }
}
