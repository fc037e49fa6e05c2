/*
 * Runs stored timing tasks that push scenes to hosts. HostTimingControl loads the rows to run on a
 * pool task and selects them by timing type: daily, matching weekday or matching day of the month.
 * ExecHostTiming fires a row when the current time is within six minutes after one of its times of
 * day. Firing sends the row's scene to each listed host through the IDeviceControlReceiver that
 * HostTimingControl stores in a static field, so that call must come before any send. The row is
 * then marked executed. All repositories are static properties set from outside.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using System.Data;
using System.Data.SqlClient;
using Domain;
using Dao;
using RCUHost.Protocols;

namespace RCUHost.TimingHelper
{
    public sealed class HostTimingControlHelper
    {
        private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(HostTimingControlHelper));
        /// <summary>
        /// 设备控制
        /// </summary>
        private static IDeviceControlReceiver _DeviceControlReceiver;

        #region 对象注入
        private static IHostRepository _HostRepository;
        /// <summary>
        /// HostRepository对象
        /// </summary>
        public static IHostRepository HostRepository { get => _HostRepository; set => _HostRepository = value; }
        private static IHostTimingControlRepository _HostTimingControlRepository;
        /// <summary>
        /// HostTimingControlRepository对象
        /// </summary>
        public static IHostTimingControlRepository HostTimingControlRepository { get => _HostTimingControlRepository; set => _HostTimingControlRepository = value; }
        private static IRoomTypeSceneModalRepository _RoomTypeSceneModalRepository;
        /// <summary>
        /// RoomTypeSceneModalRepository对象
        /// </summary>
        public static IRoomTypeSceneModalRepository RoomTypeSceneModalRepository { get => _RoomTypeSceneModalRepository; set => _RoomTypeSceneModalRepository = value; }
        private static IRoomTypeSceneRepository _RoomTypeSceneRepository;
        /// <summary>
        /// RoomTypeSceneRepository对象
        /// </summary>
        public static IRoomTypeSceneRepository RoomTypeSceneRepository { get => _RoomTypeSceneRepository; set => _RoomTypeSceneRepository = value; }
        #endregion
        /// <summary>
        /// 主机定时控制
        /// </summary>
        /// <param name="deviceControlReceiver">设备控制接收</param>
        public static void HostTimingControl(IDeviceControlReceiver deviceControlReceiver)
        {
            // A default CancellationToken can never be cancelled, so the task always runs to the
            // end of the table.
            CancellationToken token = new CancellationToken();
            Task.Factory.StartNew(delegate
            {
                // This is a static field because SendSceneToHost reads it; a later call replaces
                // it for every send.
                _DeviceControlReceiver = deviceControlReceiver;
                using (DataTable dt = HostTimingControlRepository.LoadHostTimingToExec())
                {
                    foreach (var row in dt.Rows.Cast<DataRow>())
                    {
                        try
                        {
                            // The time is read once per row, so a long pass compares later rows
                            // against a later time.
                            DateTime now = DateTime.Now;
                            // Timing types other than the three listed are skipped without any log
                            // entry.
                            switch ((HostTimingControlTimingType)Convert.ToInt16(row["TimingType"]))
                            {
                                case HostTimingControlTimingType.每天:
                                    ExecHostTiming(row, now);
                                    break;
                                case HostTimingControlTimingType.每周重复:
                                    // TimingDay is a comma list of weekday numbers compared with
                                    // DayOfWeek, where Sunday is 0 and Saturday 6; "1,3,5" runs on
                                    // Monday, Wednesday and Friday.
                                    string[] startDayList = row["TimingDay"].ToString().Split(',');
                                    foreach (string startDay in startDayList)
                                    {
                                        if (Convert.ToInt16(startDay) == Convert.ToInt16(now.DayOfWeek))
                                        {
                                            ExecHostTiming(row, now);
                                            // The break stops at the first match, so a day listed
                                            // twice does not run the row twice.
                                            break;
                                        }
                                    }
                                    break;
                                case HostTimingControlTimingType.每月重复:
                                    string[] startDay2List = row["TimingDay"].ToString().Split(',');
                                    foreach (string startDay in startDay2List)
                                    {
                                        // Here TimingDay holds days of the month; "1,15" runs on
                                        // the 1st and the 15th.
                                        if (Convert.ToInt16(startDay) == now.Day)
                                        {
                                            ExecHostTiming(row, now);
                                            break;
                                        }
                                    }
                                    break;
                            }
                        }
                        catch (Exception ex)
                        {
                            // A row that fails is logged, and the pass goes on with the next row.
                            logger.Error("主机定时任务(" + row["ID"] + ")执行出错", ex);
                        }
                    }
                }
            }, token, TaskCreationOptions.None, TaskScheduler.Default);
        }
        /// <summary>
        /// 执行主机定时任务
        /// </summary>
        /// <param name="row">任务行</param>
        /// <param name="now">当前时间</param>
        private static void ExecHostTiming(DataRow row, DateTime now)
        {
            string Timing = row["Timing"].ToString();
            foreach (string timingValue in Timing.Split(','))
            {
                // Each Timing entry is a time of day joined to today's date. An entry that doesn't
                // parse throws, and HostTimingControl logs the error for that row.
                DateTime start = Convert.ToDateTime(now.ToString("yyyy-MM-dd") + " " + timingValue);
                double total = (now - start).TotalMinutes;
                // The window is the six minutes from the start time. For "08:00", a pass at 08:04
                // gives 4 and fires, 08:06 gives 6 and does not, and 07:59 gives -1 and does not.
                if (total >= 0 && total < 6)
                {
                    // HostIDs is a comma list of host IDs; every host gets the same scene, with
                    // the row's room status and card filters.
                    foreach (string hostID in row["HostIDs"].ToString().Split(','))
                    {
                        SendSceneToHost(Convert.ToInt32(hostID), Convert.ToInt32(row["RoomTypeSceneID"]), Convert.ToInt16(row["RoomStatusID"]), Convert.ToInt16(row["RoomCardTypeID"]));
                    }
                    // The row is marked executed once for each matching time entry, after all its
                    // hosts have been sent to.
                    HostTimingControl model = HostTimingControlRepository.Get(Convert.ToInt32(row["ID"]));
                    model.ExecStatus = true;
                    model.ExecTime = now;
                    HostTimingControlRepository.Update(model);
                }
            }
        }
        /// <summary>
        /// 发送场景到主机
        /// </summary>
        /// <param name="hostID">主机ID</param>
        /// <param name="roomTypeSceneID">场景ID</param>
        /// <param name="roomStatusID">房态ID</param>
        /// <param name="roomCardTypeID">房卡ID</param>
        private static void SendSceneToHost(int hostID, int roomTypeSceneID, int roomStatusID, int roomCardTypeID)
        {
            Domain.Host host = HostRepository.Get(hostID);
            if (null == host)
            {
                // Unknown host IDs are skipped without an error.
                return;
            }
            //检验房态
            if (roomStatusID > 0 && host.RoomStatus != null && host.RoomStatus.ID != roomStatusID)
            {
                return;
            }
            //检验房卡
            if (roomCardTypeID > -1 && host.RoomCard != null && host.RoomCard.RoomCardType.ID != roomCardTypeID)
            {
                return;
            }

            RoomTypeScene roomTypeScene = RoomTypeSceneRepository.Get(roomTypeSceneID);
            // Point-control scenes send one device per scene modal. Group scenes send one group
            // address with status 1. Other scene types send nothing.
            if (roomTypeScene.Type == SceneType.点控)
            {
                IList<RoomTypeSceneModal> roomTypeSceneModels = RoomTypeSceneModalRepository.LoadAll(roomTypeScene);
                // An empty modal list sends nothing.
                if (roomTypeSceneModels.Count > 0)
                {
                    List<Device> devices = new List<Device>();
                    foreach (RoomTypeSceneModal rtsm in roomTypeSceneModels)
                    {
                        Device device = new Device();
                        device.Address = rtsm.Modal.ModalAddress;
                        device.AddressType = AddressType.DeviceAddress;
                        device.Type = rtsm.Modal.Type;
                        device.Status = (byte)rtsm.Status;
                        device.Brightness = (byte)rtsm.Brightness;
                        device.Temperature = (byte)rtsm.CurrentTemp;
                        device.FanSpeed = (byte)rtsm.FanSpeed;
                        device.Mode = (byte)rtsm.Mode;
                        device.Valve = (byte)rtsm.Valve;
                        // Packs the air settings into one int: status from bit 14, mode in bits
                        // 12–13, fan speed in 10–11, valve in 8–9, temperature in 0–7. Example:
                        // status 1, mode 2, fan 3, valve 1, temperature 24 give 16384 + 8192 +
                        // 3072 + 256 + 24 = 27928.
                        device.AirExecMode = (rtsm.Status << 14) + (rtsm.Mode << 12) + (rtsm.FanSpeed << 10) + (rtsm.Valve << 8) + (rtsm.CurrentTemp);
                        // Floor-heating layout: status from bit 12, mode from bit 8, valve from
                        // bit 6, temperature in the low bits.
                        device.FloorHotExecMode = (rtsm.Status << 12) + (rtsm.Mode << 8) + (rtsm.Valve << 6) + (rtsm.CurrentTemp);
                        // Music layout: brightness from bit 12, mode from bit 8, status added in
                        // the low bits.
                        device.MusicExecMode = (rtsm.Status) + (rtsm.Brightness << 12) + (rtsm.Mode << 8);
                        devices.Add(device);
                    }
                    // All of the scene's devices go to the host in one Send call.
                    _DeviceControlReceiver.Send(host, devices);
                }
            }
            else if (roomTypeScene.Type == SceneType.组控)
            {
                Device groupDevice = new Device();
                groupDevice.Address = roomTypeScene.GroupAddress;
                groupDevice.AddressType = AddressType.GroupAddress;
                groupDevice.Status = 1;
                _DeviceControlReceiver.Send(host, groupDevice);
            }
        }
    }
}
