/*
 * Pages, looks up and deletes HostWordsReport rows, filtering by hotel, by host and module
 * address, or by host alone.
 */
using System.Linq;
using Domain;
using System.Linq.Dynamic;
using NHibernate.Linq;

namespace Dao.Implement
{
    public class HostWordsReportRepository : RepositoryBase<Domain.HostWordsReport>, IHostWordsReportRepository
    {
        //根据酒店ID查找主机文件上报表
        public IQueryable<HostWordsReport> LoadAllByPage(out long total, int page, int rows, string order, string sort, int hotelID)
        {
            var temp = LoadAll().Where(r => r.HotelID == hotelID);
            // The total is counted before Skip and Take, so it spans every row of the hotel, while
            // page 1 with 10 rows returns the first 10 rows in the requested order.
            total = temp.LongCount();
            temp = temp.OrderBy(sort + " " + order);
            temp = temp.Skip((page - 1) * rows).Take(rows);
            return temp;
        }

        //根据HostID和address获取主机文件上报表实体
        public HostWordsReport Get(int hostID, string modalAddress)
        {
            return LoadAll().Where(r => r.HostID == hostID && r.ModalAddress==modalAddress).FirstOrDefault(); 
        }

        //根据Host删除主机文件上报信息
        public void DeteleByHostID(int hostID)
        {
            this.Session.CreateSQLQuery("DELETE FROM tb_HostWordsReport WHERE HostID=?").SetInt32(0, hostID).ExecuteUpdate();
        }
    }
}
