using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Dynamic;
using CommonEntity;
using Domain;

namespace Dao.Implement
{
    public class SysHotelRepository : RepositoryBase<SysHotel>, ISysHotelRepository
    {
        /// <summary>
        /// query matches a part of the hotel's code or name; groupId keeps the hotels of that group.
        /// </summary>
        public IQueryable<SysHotel> LoadAllByPage(out long total, int page, int rows, string order, string sort, string query, int? groupId)
        {
            var re = LoadAll();
            if (!string.IsNullOrEmpty(query))
                re = re.Where(r => r.Code.Contains(query) || r.Name.Contains(query));
            if (groupId.HasValue)
                re = re.Where(r => r.SysHotelGroup.ID == groupId.Value);
            total = re.LongCount();
            re = re.OrderBy(sort + " " + order);
            re = re.Skip((page - 1) * rows).Take(rows);
            return re;
        }

        public SysHotel GetByCode(string code)
        {
            return LoadAll().FirstOrDefault(r => r.Code == code);
        }

        public SysHotel GetByAssociatedAccount(string associatedAccount)
        {
            return LoadAll().FirstOrDefault(r => r.AssociatedAccount == associatedAccount);
        }

        public SysHotel GetByDomainUrl(string domainUrl)
        {
            return LoadAll().FirstOrDefault(r => r.DomainUrl == domainUrl);
        }

        public IList<SysHotel> GetByGroup(SysHotelGroup group)
        {
            return LoadAll().Where(r => r.SysHotelGroup == group).ToList();
        }

        /// <summary>
        /// Nothing in this code base calls it or tells what it reads: KongQi has no members.
        /// </summary>
        public List<KongQi> GetNeedData()
        {
            throw new NotSupportedException("GetNeedData: what it reads is not known");
        }

        /// <summary>
        /// Nothing in this code base calls it or tells what it reads.
        /// </summary>
        public List<SomeDeviceExistsData> IsExistsSomeDeviceRoomModal(int id, string roomnum, string start_address, string end_address)
        {
            throw new NotSupportedException("IsExistsSomeDeviceRoomModal: what it reads is not known");
        }
    }
}
