/*
 * Handles upgrade replies from hosts. Process reads an UpdateHostPacketReply after the system
 * header and maps its Status to a ready, completed or failed state. If a pending UpdateHostWorker
 * matches the sender, the result goes into that host's HostUpdateStatus record, and the worker is
 * dropped once the host reports completion or failure. Otherwise the host is found by number, and
 * its own UpgradeStatus and UpgradeTime are set. In both paths a BarData with the status text goes
 * to UploadCurrentVersionReceiver.UP_Grade_Json, and a completed reply is acknowledged through
 * Reply.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dao;
using RCUHost.Protocols;
using Domain;
using Common;
using Common.model.wrapper;

namespace RCUHost.Implement
{
    public class UpdateHostCompletedReceiver : GenericReceiverBase, IUpdateHostReceiver
    {
        #region devices_communication

        /// <summary>
        /// Used only in the fallback path, where no pending worker matches, to find the host by
        /// number and save its upgrade state.
        /// </summary>
        public IHostRepository HostRepository
        {
            get;
            set;
        }

        /// <summary>
        /// Loads and saves the per-host, per-update status record in the worker path.
        /// </summary>
        public IHostUpdateStatusRepository HostUpdateStatusRepository
        {
            get;
            set;
        }

        #endregion

        #region IUpdateHostReceiver Members
        private static log4net.ILog logger = log4net.LogManager.GetLogger(typeof(UpdateHostCompletedReceiver));
        /// <summary>
        /// Pending workers. Process matches a reply to a worker by hotel code and host number,
        /// keeps the worker on status 0, and removes it on any other status.
        /// </summary>
        private IList<UpdateHostWorker> updateHostList = new List<UpdateHostWorker>();
        public void Update(HostUpdate hostUpdate, FileType fileType, string fileHref, string fileMd5, IList<Host> hosts)
        {
        }

        #endregion

        public override void Process(ReceiverContext context)
        {
            // The reply body starts right after the system header, so the size of the header is
            // its offset.
            int index = StructConverter.SizeOf(context.SystemHeader) ;
            var reply = DecodeUpdateHostPacketReply(context.Data, index);
            // The as-cast yields null when the conversion does not produce an
            // UpdateHostPacketReply; in that case the packet is ignored.
            if (reply != null)
            {
                // Both the hotel code derived from the header's HostNumber and the HostNumber text
                // must equal those of the worker's host.
                var task = this.updateHostList.FirstOrDefault(r =>r.Host.SysHotel.Code == context.SystemHeader.Value.HostNumber.ToHotelCode().ToString() && r.Host.HostNumber == context.SystemHeader.Value.HostNumber.ToString());
                if (task != null)
                {
                    string info = "";
                    var updateStatus = HostUpdateStatusRepository.Get(task.Host,task.HostUpdate);
                    // When no record is saved yet, a new one is created at status 0, with its
                    // publish time set to now.
                    if (updateStatus == null)
                    {
                        updateStatus = new HostUpdateStatus();
                        updateStatus.Host = task.Host;
                        updateStatus.HostUpdate = task.HostUpdate;
                        updateStatus.PublishTime = DateTime.Now;
                        updateStatus.Status = 0;
                    }
                    // 0 means ready and keeps the worker. 1 means completed: the host is
                    // acknowledged, the stored status is set to 1 and the worker is removed. Any
                    // other value, such as 2 or 5, counts as failed: the stored status is set to 2
                    // and the worker is removed.
                    switch (reply.Value.Status)
                    {
                        case 0:
                            updateStatus.Status = 0;
                            // The text means "upgrade ready".
                            info = "升级就绪";
                           
                            break;
                        case 1:
                            // The text means "upgrade completed".
                            info = "升级完成";
                            this.Reply(context);
                            updateStatus.Status = 1;
                            updateHostList.Remove(task);
                            break;
                        default:
                            // The text means "upgrade failed".
                            info = "升级失败";
                            updateStatus.Status = 2;
                            updateHostList.Remove(task);
                            break;
                    }
                    BarData barData = new BarData();
                    barData.HostID = task.Host.ID;
                    barData.Upgrade_status = info;
                           
                    UploadCurrentVersionReceiver.UP_Grade_Json(task.Host, barData);
                    updateStatus.UpdatedTime = DateTime.Now;
                    // SaveOrUpdate covers both a loaded record and a freshly created one.
                    HostUpdateStatusRepository.SaveOrUpdate(updateStatus);

                }
                else
                {
                    // Fallback path: the host is looked up by its number alone, with an empty
                    // second argument, and an unknown number does nothing.
                    var host = HostRepository.GetByHostNumber(context.SystemHeader.Value.HostNumber.ToString(), "");
                    if (host != null)
                    {
                        string info = "";
                        // Same mapping as the worker path, but stored on the host: 0 is ready, 1
                        // is completed and sends a reply, and anything else is failed (2).
                        switch (reply.Value.Status)
                        {
                            case 0:
                                host.UpgradeStatus = 0;
                                info = "升级就绪";
                                break;
                            case 1:
                                this.Reply(context);
                                host.UpgradeStatus = 1;
                                info = "升级完成";
                                break;
                            default:
                                host.UpgradeStatus = 2;
                                info = "升级失败";
                                break;

                        }

                        BarData barData = new BarData();
                        barData.HostID = host.ID;
                        barData.Upgrade_status = info;
                        // Formatted as year-month-day and 24-hour hour:minute:second.
                        barData.Upgrade_DateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        UploadCurrentVersionReceiver.UP_Grade_Json(host, barData);
                        host.UpgradeTime = DateTime.Now;
                        HostRepository.Update(host);
                    }
                }

            }
        }

        /// <summary>
        /// Reports UpdateHost as the command this receiver handles.
        /// </summary>
        public override CommandType CommandType
        {
            get
            {
                return CommandType.UpdateHost;
            }
        }

        /// <summary>
        /// Reads the reply struct from data starting at startIndex; it returns null when the
        /// conversion yields another type.
        /// </summary>
        private UpdateHostPacketReply? DecodeUpdateHostPacketReply(byte[] data, int startIndex)
        {
            return StructConverter.BytesToStruct(data, startIndex, typeof(UpdateHostPacketReply)) as UpdateHostPacketReply?;
        }
    }
}
