/*
 * Repository for LieECO that adds nothing to the generic RepositoryBase operations.
 */
using Domain;

namespace Dao.Implement
{
    public class LieECORepository : RepositoryBase<LieECO>, ILieECORepository
    {
    }
}
