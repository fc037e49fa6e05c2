/*
 * Adapts the base save and update calls to return integers: the new record's identifier, or a
 * fixed 1.
 */
using System;
using Domain;
using NHibernate;
using System.Linq.Dynamic;
using System.Linq.Expressions;

namespace Dao.Implement
{
    public class RoomNoBodyHowToRepository : RepositoryBase<RoomNobodyHowTo>, IRoomNoBodyHowToRepository
    {
        public int Add(RoomNobodyHowTo test)
        {
            Object id = Save(test);
            // The identifier returned by Save goes through its string form, so it must be an
            // integer value or int.Parse throws.
            return int.Parse(id.ToString());
        }


        public int Update(RoomNobodyHowTo rh)
        {
            base.Update(rh);
            // Always returns 1 once the base update returns, whether or not any row actually
            // changed.
            return 1;
        }
    }
}
