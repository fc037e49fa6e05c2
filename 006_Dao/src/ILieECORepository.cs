/*
 * LieECO rows with only the generic IRepository members.
 */
using Domain;

namespace Dao
{
    public interface ILieECORepository : IRepository<LieECO>
    {
    }
}
