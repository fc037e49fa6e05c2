/*
 * Extends the generic SysHotel repository with paging, single-hotel lookups by code, associated
 * account or domain URL, a per-group list, and two queries returning CommonEntity types.
 */
using System.Collections.Generic;
using System.Linq;
using Domain;
using CommonEntity;

namespace Dao
{
    public interface ISysHotelRepository : IRepository<SysHotel>
    {
        /// <summary>
        /// Paging also takes a query string and a nullable groupId; total comes back through the
        /// out parameter.
        /// </summary>
        IQueryable<SysHotel> LoadAllByPage(out long total, int page, int rows, string order, string sort, string query, int? groupId);  

        SysHotel GetByCode(string code);

        SysHotel GetByAssociatedAccount(string associatedAccount);
        SysHotel GetByDomainUrl(string domainUrl);

        IList<SysHotel> GetByGroup(SysHotelGroup group);
        /// <summary>
        /// Returns a concrete List of KongQi, not an IList.
        /// </summary>
        List<KongQi> GetNeedData();
        /// <summary>
        /// 获取同时存在的设备
        /// </summary>
        List<SomeDeviceExistsData> IsExistsSomeDeviceRoomModal(int id, string roomnum, string start_address, string end_address);
    }
}
